/*
 * Chooses and spawns level modules as the player moves, mostly through the "Mod" pool. Start
 * counts runs in PlayerPrefs and places the first module. Triggers tagged EnemyModSpawner carry a
 * DestroyCreateCtrl whose moduleName tells OnTriggerEnter what comes next: a fixed tutorial chain
 * in the first runs, and later a randomized mix of enemies, rivers and cliffs. Most spawns store
 * an index in the shared modNum and then call a Spawn helper that reads it. Reaching a forest end
 * also shows the sea and records the distance, and Update stops the foreground loop once the
 * player is 80 units past that point.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;
[System.Serializable]
public class SpawnManagerCtrl : MonoBehaviour
{
	public GameObject[] modules;
	public GameObject[] realModules;
	public GameObject[] randomRiver;
	public GameObject[] randomEnemy;
	public GameObject island;
	public GameObject cliffs;
	public GameObject sea;
	float modNum;
	GameObject player;
	bool stoppedFgdLooping;
	float currentDist;
	GameObject GameCtrller;
	GameCtrl GameCtrl;
	int riverCount;
	int randomEnemyCount;
	/// <summary>
	/// Run count read in Start before it is increased, so it is 0 on the first run. It decides
	/// between the tutorial chain and the later module chain.
	/// </summary>
	int easyModeCount;
	public virtual void Awake()
	{
	}

	public virtual void Start()
	{
		GameCtrller = GameObject.FindGameObjectWithTag("GameController");
		this.GameCtrl = (GameCtrl) GameCtrller.GetComponent("GameCtrl");
		player = GameObject.FindGameObjectWithTag("Player");
		easyModeCount = PlayerPrefs.GetInt("easyModeCount");
		PlayerPrefs.SetInt("easyModeCount", easyModeCount + 1);
		float randomChance = Random.Range(0f, 1f);
		// Runs whose stored count is 8 or less start with module 0, and so do other runs on a 20%
		// chance. The rest start with a random module from 19 to 22, because the int Random.Range
		// excludes its upper bound.
		if (easyModeCount <= 8 || randomChance > 0.8f)
		{
			modNum = 0;
			PoolManager.Pools["Mod"].Spawn(modules[(int)modNum].transform, new Vector3(10, 0, 0), Quaternion.identity);
		}
		else if (easyModeCount > 8 || randomChance < 0.8f)
		{
			modNum = Random.Range(19, 23);
			SpawnTut(new Vector3(10, 0, 0));
		}
		else
		{
			modNum = 0;
			PoolManager.Pools["Mod"].Spawn(modules[(int)modNum].transform, new Vector3(10, 0, 0), Quaternion.identity);
		}

	}

	public virtual void Update()
	{
		// Waits until the distance is more than 80 past the value stored at the last forest end.
		// It then turns off looping once and clears the flag.
		if (stoppedFgdLooping && !(this.GameCtrl.dist <= currentDist+ 80))
		{
			StopLoop();
			stoppedFgdLooping = false;
		}

	}


	/// <summary>
	/// Returning IEnumerator lets Unity run this as a coroutine, so the yield steps below can put
	/// one frame between two spawns.
	/// </summary>
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		// A stored count of 3 or less follows the tutorial chain below, where each moduleName
		// selects the next module index.
		if (other.gameObject.tag == "EnemyModSpawner" && easyModeCount <= 3)
		{
			System.String detectedMod = ((DestroyCreateCtrl) other.gameObject.GetComponent(typeof(DestroyCreateCtrl))).moduleName;
			if (detectedMod == "TutMonkey")
			{
				modNum = 1;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutCoin")
			{
				modNum = 2;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutAxe")
			{
				modNum = 3;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutMushroom" || detectedMod == "TutCombined03" || detectedMod == "TutFinal")
			{
				modNum = 16;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "ForestEnd")
			{
				riverCount++;
				sea.SetActive(true);
				// In the tutorial chain the first three rivers are the fixed modules 4, 9 and 13.
				// From the fourth river on, a random river prefab is used.
				if (riverCount == 1)
				{
					modNum = 4;
					SpawnTut(new Vector3(55, 0, 0));
				}
				else if (riverCount == 2)
				{
					modNum = 9;
					SpawnTut(new Vector3(55, 0, 0));
				}
				else if (riverCount == 3)
				{
					modNum = 13;
					SpawnTut(new Vector3(55, 0, 0));
				}
				else if (riverCount > 3)
				{
					modNum = Random.Range(0, randomRiver.Length);
					SpawnRandomRiver(new Vector3(55, 0, 0));
				}

				SpawnIsland(new Vector3(20, 2.2f, 0));
				if (!stoppedFgdLooping)
					stoppedFgdLooping = true;
				// Update compares the distance against this value to decide when to stop the
				// foreground loop.
				currentDist = this.GameCtrl.dist;
			}
			else if (detectedMod == "TutSpike")
			{
				modNum = 5;
				// The coroutine reads modNum before its first yield, so it instantiates module 5
				// before modNum is changed below. The yield then delays the next module by one
				// frame.
				StartCoroutine(SpawnConnectingForest(new Vector3(-20, 0, 0)));
				yield return null;
				modNum = 7;
				SpawnTut(new Vector3(10, 0, 0));
			}
			else if (detectedMod == "TutCombined01")
			{
				modNum = 8;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutNative" || detectedMod == "MonkeyNormal")
			{
				modNum = 6;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutSlpingCroc")
			{
				modNum = 5;
				StartCoroutine(SpawnConnectingForest(new Vector3(-20, 0, 0)));
				yield return null;
				modNum = 10;
				SpawnTut(new Vector3(10, 0, 0));
			}
			else if (detectedMod == "TutCombined02")
			{
				modNum = 11;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutPoisonMonkey")
			{
				modNum = 12;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutAwakeCroc")
			{
				modNum = 5;
				StartCoroutine(SpawnConnectingForest(new Vector3(-20, 0, 0)));
				yield return null;
				modNum = 14;
				SpawnTut(new Vector3(10, 0, 0));
			}
			else if (detectedMod == "TutBigMushroom")
			{
				modNum = 15;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "TutElephant")
			{
				modNum = 17;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "RandomEnemy")
			{if (randomEnemyCount < 3)
				{
					modNum = Random.Range(0, randomEnemy.Length);
					SpawnRandomEnemy(Vector3.zero);
					randomEnemyCount++;
				}
				else
				{
					modNum = 16;
					SpawnTut(Vector3.zero);
					randomEnemyCount = 0;
				}
			}
			else if (detectedMod == "RandomRiver")
			{
				modNum = 5;
				StartCoroutine(SpawnConnectingForest(new Vector3(-20, 0, 0)));
				yield return null;
				// The index is drawn from randomEnemy's length because SpawnRandomEnemy reads that
				// array.
				modNum = Random.Range(0, randomEnemy.Length);
				SpawnRandomEnemy(Vector3.zero);
				randomEnemyCount++;
			}

		}
		else if (other.gameObject.tag == "EnemyModSpawner" && easyModeCount > 3)
		{
			System.String detectedMod = ((DestroyCreateCtrl) other.gameObject.GetComponent(typeof(DestroyCreateCtrl))).moduleName;
			if (detectedMod == "MonkeyNormal" || detectedMod == "TutMonkey")
			{
				modNum = Random.Range(23, 26);
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "AxeShield")
			{
				modNum = Random.Range(26, 29);
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "MushroomAS")
			{
				modNum = 3;
				SpawnTut(Vector3.zero);
			}
			else if (detectedMod == "ForestEnd")
			{
				riverCount++;
				sea.SetActive(true);
				// Outside the tutorial, the first forest end always leads to a river with an
				// island. Later forest ends pick either a river with an island or the cliff front,
				// with equal chance.
				if (riverCount > 1)
				{
					float randCliffOrRiver = Random.Range(0f, 1f);
					if (randCliffOrRiver > 0.5f)
					{
						modNum = Random.Range(0, randomRiver.Length);
						SpawnRandomRiver(new Vector3(55, 0, 0));
						SpawnIsland(new Vector3(20, 2.2f, 0));
					}
					else
						SpawnCliffFront(new Vector3(55, 0, 0));
				}
				else
				{
					modNum = Random.Range(0, randomRiver.Length);
					SpawnRandomRiver(new Vector3(55, 0, 0));
					SpawnIsland(new Vector3(20, 2.2f, 0));
				}
				if (!stoppedFgdLooping)
					stoppedFgdLooping = true;
				currentDist = this.GameCtrl.dist;
			}
			else if (detectedMod == "RandomRiver")
			{
				modNum = 5;
				StartCoroutine(SpawnConnectingForest(new Vector3(-20, 0, 0)));
				yield return null;
				modNum = Random.Range(0, randomEnemy.Length);
				SpawnRandomEnemy(Vector3.zero);
			}
			else if (detectedMod == "CliffFront")
			{
				modNum = 30;
				SpawnTut(new Vector3(23, 0, 0));
			}
			else if (detectedMod == "CliffMid")
			{
				modNum = 31;
				SpawnTut(new Vector3(25, 0, 0));
			}
			else if (detectedMod == "CliffEnd")
			{
				modNum = 29;
				// Module 29 is instantiated as the connecting forest before modNum is replaced by
				// the random enemy index.
				StartCoroutine(SpawnConnectingForest(new Vector3(-10, 0, 0)));
				yield return null;
				modNum = Random.Range(0, randomEnemy.Length);
				SpawnRandomEnemy(new Vector3(10, 0, 0));
			}
			else if (detectedMod == "RandomEnemy")
			{
				// After three random enemies, module 16 is spawned and the count is reset. With
				// counts 0, 1 and 2 an enemy spawns, and the fourth trigger gives module 16.
				if (randomEnemyCount < 3)
				{
					modNum = Random.Range(0, randomEnemy.Length);
					SpawnRandomEnemy(Vector3.zero);
					randomEnemyCount++;
				}
				else
				{
					modNum = 16;
					SpawnTut(Vector3.zero);
					randomEnemyCount = 0;
				}
			}

		}

	}

	/// <summary>
	/// Instantiates the module at modNum directly instead of through the pool. It then counts 5
	/// seconds of frame time, pausing the count while the player's BartyCtrl reports game over, and
	/// finally hides the sea.
	/// </summary>
	public virtual IEnumerator SpawnConnectingForest(Vector3 location)
	{
		Object.Instantiate(modules[(int)modNum], location, Quaternion.identity);
		float elapsed = 0;
		while (elapsed < 5)
		{
			while (!((BartyCtrl) player.GetComponent(typeof(BartyCtrl))).isGameOver && elapsed < 5)
			{
				elapsed += 1 * Time.deltaTime;
				yield return null;
			}
			yield return null;
		}

		sea.SetActive(false);
	}

	/// <summary>
	/// SpawnTut, SpawnRandomRiver and SpawnRandomEnemy each index a different array with the
	/// truncated modNum. Callers must first set it to a valid index for that array.
	/// </summary>
	public virtual void SpawnTut(Vector3 location)
	{
		PoolManager.Pools["Mod"].Spawn(modules[(int)modNum].transform, location, Quaternion.identity);
	}

	public virtual void SpawnRandomRiver(Vector3 location)
	{
		PoolManager.Pools["Mod"].Spawn(randomRiver[(int)modNum].transform, location, Quaternion.identity);
	}

	public virtual void SpawnRandomEnemy(Vector3 location)
	{
		PoolManager.Pools["Mod"].Spawn(randomEnemy[(int)modNum].transform, location, Quaternion.identity);
	}

	public virtual void SpawnIsland(Vector3 location)
	{
		PoolManager.Pools["Mod"].Spawn(island.transform, location, Quaternion.identity);
	}

	public virtual void SpawnCliffFront(Vector3 location)
	{
		PoolManager.Pools["Mod"].Spawn(cliffs.transform, location, Quaternion.identity);
	}

	public virtual void StopLoop()
	{
		// Only tagged objects that have a Barty2DEnvMove_Ctrl are changed, and all others are
		// skipped.
		GameObject[] fgdElements = GameObject.FindGameObjectsWithTag("foregroundElements");
		GameObject fgdElement;
		for (int i = 0; i < fgdElements.Length; i++)
		{
			fgdElement = fgdElements[i];
			Barty2DEnvMove_Ctrl moveScript = (Barty2DEnvMove_Ctrl) fgdElement.GetComponent(typeof(Barty2DEnvMove_Ctrl));
			if (moveScript)
				moveScript.doLoop = false;
		}

	}

}
