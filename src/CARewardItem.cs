/*
 * Displays one reward slot and forwards clicks on it to its owner through the onReceiveAward
 * delegate, passing the stored index.
 */
using UnityEngine;

public class CARewardItem : MonoBehaviour {

    //状态
    public GameObject[] haveToReceiveObjs;  //已经完成没有领取
    public GameObject[] receiveObjs; //已经领取
    public GameObject[] unReceiveObjs;//没有完成
    public UISprite itemIcon;
    public UILabel itemNumber;
    /// <summary>
    /// Set by the owning panel and passed back unchanged on click.
    /// </summary>
    public int index;

    public delegate void OnReceiveAward(int index);
    public OnReceiveAward onReceiveAward;

	void Start () {
	
    }
    public void SetLabel(string label)
    {
        if (itemNumber != null)
        {
            itemNumber.text=label;
            
        }
    }
    public void SetItem(string iconName,string label)
    {
        // Icon and label are optional; a missing one is skipped.
        if(itemIcon!=null)
        {
            itemIcon.spriteName = iconName;
            itemIcon.MakePixelPerfect();
        }
        if (itemNumber!=null)
        {
            itemNumber.text=label;
            
        }
    }
    /// <summary>
    /// 设置状态 -1:需要领取; 0:已经领取（不会显示）;1:未完成（不能领取显示） 
    /// </summary>
    /// <param name="state"></param>
     public void  SetState(int state)
     {

         // -1 shows the haveToReceiveObjs, 0 the receiveObjs and 1 the unReceiveObjs; any other
         // value hides all three groups.
         foreach (var obj in haveToReceiveObjs)
         {
             obj.SetActive(state == -1);
         }
         foreach (var obj in receiveObjs)
         {
             obj.SetActive(state == 0);
         }
         foreach (var obj in unReceiveObjs)
         {
             obj.SetActive(state == 1);
         }
     }
    
	void OnClickReceiveAward()
    {
        if (onReceiveAward != null) 
        {
            onReceiveAward(index);
        }
    }
	void Update () {
	
    }
}
