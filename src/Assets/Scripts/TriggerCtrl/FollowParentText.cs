/*
 * Copies the parent's UILabel text into this object's UILabel at Start and every frame, keeping
 * them identical.
 */
using UnityEngine;
[System.Serializable]
public class FollowParentText : MonoBehaviour
{
    private UILabel text;
    private UILabel parentText;
    public virtual void  Start (){
		text = (UILabel) GetComponent(typeof(UILabel));
		parentText = (UILabel) transform.parent.GetComponent(typeof(UILabel));
		text.text = parentText.text;
	}
    public virtual void  Update (){
		text.text = parentText.text;
	}
}
