// Stand-in for CFX_SpawnSystem (the effect pool of Jean Moreno's Cartoon FX plug-in for Unity):
// GetNextObject reuses an inactive instance of the prefab or instantiates one.
using System.Collections.Generic;
using UnityEngine;

public static class CFX_SpawnSystem
{
    static readonly Dictionary<GameObject, List<GameObject>> instances = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject GetNextObject(GameObject prefab, bool activate = true)
    {
        List<GameObject> list;
        if (!instances.TryGetValue(prefab, out list)) instances[prefab] = list = new List<GameObject>();
        list.RemoveAll(g => g == null);   // destroyed ones are dropped
        GameObject inst = list.Find(g => !g.activeSelf);
        if (inst == null)
        {
            inst = (GameObject)Object.Instantiate(prefab);
            list.Add(inst);
        }
        if (activate) inst.SetActive(true);
        return inst;
    }
}
