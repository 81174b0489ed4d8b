/*
 * Shows progress toward distance rewards along a path and lets the player claim them through the
 * web service. Start calls UpdateDistance, and the reply goes through OnReceiveState. There the
 * leading total sets _totalDistance, lights point marks and moves the role marker, and the rest
 * goes to disposeState, which turns per-node flags into item states and refreshes the items. A
 * claim goes from ReceiveAward to OnReceiveAward, which refreshes the states and grants the node's
 * awards. awardList must already be filled by RequestAwardList before any state reply is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 飞机飞行距离奖励
/// </summary>
public class CAFlyToRewared : MonoBehaviour
{
    /// <summary>
    /// Each mark's GameObject name must parse as an integer distance; OnReceiveState activates it
    /// once the total reaches that number, and marks already active stay active.
    /// </summary>
    public GameObject[] pointMarks;
    public CARewardItem[] rewardItems;
    public Transform rolePoint;
    public Transform pathIdentify;
    public List<CANodeAward> awardList;

    [SerializeField]
    private int _totalDistance=0;
    private int[] _receiveStates;

    void Start()
    {
        UpdateDistance(0);
    }


    void Update()
    {

    }
    private void SetAwardItems()
    {
        for (int i = 0; i < awardList.Count; i++)
        {
            CANodeAward award = awardList[i];
            rewardItems[i].SetState(_receiveStates[i]);
            rewardItems[i].index = i;
            // Clicking an item calls ReceiveAward with the index set just above.
            rewardItems[i].onReceiveAward = ReceiveAward;


            rewardItems[i].SetLabel(award.condition+"米");


        }
    }
    [ContextMenu("UpdateRolePoint")]
    private void UpdateRolePoint()
    {
        // Position scales over 0 to 10000 of the path's x scale, but the distance is capped at
        // 9000; e.g. scale.x 500 and total 4000 give x = 0.05 * 4000 = 200, while total 12000
        // gives 450.
        float x= (pathIdentify.localScale.x / 10000) * (_totalDistance > 9000 ? 9000 : _totalDistance);
        rolePoint.localPosition = pathIdentify.localPosition +new Vector3(x, 0, 0);


    }

    public void RequestAwardList()
    {
        // Stays null until the reply arrives, so disposeState and SetAwardItems must not run
        // before then.
        awardList = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("config_type", "3");

        CNetWorkWebservice.SendMsg("AGetConfig", param, OnReceiveAwardList, false);
    }
   private void OnReceiveAwardList(string msg, string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            awardList = CActivityManage.CreateAwardNodeList(msg);
        }
        else
        {
            Debug.Log("OnReceiveAwardList:" + error);
        }
    }
   public void UpdateDistance(int distance)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("phone_id", CGameData.instance.userData.deviceID);
        param.Add("distance",distance.ToString());
        CNetWorkWebservice.SendMsg("ADistance", param, OnReceiveState, false);
    }

   void disposeState(string msg)
   {
       // Input is the flags after the total. A "0" flag becomes 0 if the total has reached the
       // node's condition and 1 otherwise; any other flag becomes -1. E.g. total 3000, conditions
       // 1000 and 5000, and flags "0|0" give states 0 and 1.
       string[] args = msg.Split('|');
       _receiveStates = new int[args.Length];
       for (int i = 0; i < _receiveStates.Length; i++)
       {
           if (args[i] == "0")
           {

               if (_totalDistance >= awardList[i].condition)
               {

                   _receiveStates[i] = 0;
               }
               else
               {
                   _receiveStates[i] = 1;
               }
           }
           else
           {
               _receiveStates[i] = -1;

           }
       }
       SetAwardItems();
   }
   private void OnReceiveState(string msg, string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            string[] args =msg.Split('|');
            // The reply is the total followed by one flag per node, all separated by '|'.
            _totalDistance = int.Parse(args[0]);
            foreach (var m in pointMarks)
            {
                int dis=int.Parse(m.name);
                if (_totalDistance >= dis)
                {
                      m.SetActive(true);
                }
            }
            // If the reply has no '|', IndexOf returns -1 and the whole message is passed on.
            disposeState(msg.Substring(msg.IndexOf('|') + 1));
            UpdateRolePoint();

        }
        else
        {

            Debug.Log("OnReceiveAwardList:" + error);
        }
    }
   public void ReceiveAward(int index)
   {
       Dictionary<string, string> param = new Dictionary<string, string>();
       param.Add("phone_id", CGameData.instance.userData.deviceID);
       param.Add("index", index.ToString());
       CNetWorkWebservice.SendMsg("ADistanceReward", param, OnReceiveAward,true);
   }
   private void OnReceiveAward(string msg, string error)
   {
       if (string.IsNullOrEmpty(error))
       {
           string[] args = msg.Split('|');
           if (args.Length>1)
           {
               disposeState(msg.Substring(msg.IndexOf('|') + 1));


               // States are refreshed first; the first field is the claimed index into awardList,
               // and that entry's awards are granted.
               CActivityManage.instance.Rewarded(awardList[int.Parse(args[0])].awards.ToArray(), true);

           }
       }
       else
       {

           Debug.Log("OnReceiveAwardList:" + error);
       }
   }

}
