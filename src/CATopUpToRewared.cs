/*
 * Tracks the player's cumulative recharge toward tiered rewards and sells one-time gift bags.
 * Start sends UpdateValue(0) and wires each gift bag item to BuyGiftBagByIndex. The ARecharge
 * reply sets _totalValue and passes the remaining flags to disposeState, which derives the item
 * states and refreshes rewardItems. A claim goes from ReceiveAward to OnReceiveAward, which
 * refreshes and grants. A purchase maps a bag index onto a pay type offset from FirstTopUpPacks,
 * and TopUpSucceed maps it back to count the purchase and grant giftBagList's awards. Both lists
 * must be loaded by their request methods before replies that index them arrive.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CATopUpToRewared : MonoBehaviour
{
    /// <summary>
    /// The @ is replaced by each node's condition, e.g. 30 gives 充值30元.
    /// </summary>
    public string labelMsg = "充值@元";
    public CARewardItem[] giftBagItems;
    public CARewardItem[] rewardItems;
    public List<CANodeAward> giftBagList;
    public List<CANodeAward> awardList;


    /// <summary>
    /// 累计充值
    /// </summary>
    [SerializeField]
    private int _totalValue = 0;
    private int[] _receiveStates;


    void Start()
    {
        UpdateValue(0);

        for (int i = 0; i < giftBagItems.Length; i++)
        {
            // Each item passes its own index field, which must match its position in giftBagList
            // and giftBagCount.
            giftBagItems[i].onReceiveAward = BuyGiftBagByIndex;
        }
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
            rewardItems[i].onReceiveAward = ReceiveAward;


            rewardItems[i].SetLabel(labelMsg.Replace("@", award.condition.ToString()));
        }
    }
    private void SetGiftBagList()
    {
        for (int i = 0; i < giftBagList.Count; i++)
        {
            CANodeAward award = giftBagList[i];
            giftBagItems[i].onReceiveAward = BuyGiftBagByIndex;

            giftBagItems[i].SetLabel(award.nameMsg);
        }
    }
    public void BuyGiftBagByIndex(int index)
    {
        int offSet = (int)EPayType.FirstTopUpPacks;
        // A bag with a nonzero purchase count is refused with a tooltip instead of starting a
        // payment.
        if (CGameData.instance.userData.giftBagCount[index] > 0)
        {

            CGameUI.instance.pTooltip.ShowBox("该礼包已经购买过了！避免重复购买，请购买选择其他礼包!", null, new string[] { Localization.instance.Get("sure") });
            return;
        }
        // Relies on the bag pay types following FirstTopUpPacks in index order: index 2 requests
        // FirstTopUpPacks + 2.
        CPay.Instance.Pay((EPayType)(offSet + index), TopUpSucceed);
        Debug.Log(offSet + "fff" + (EPayType)(offSet + index));

    }

    private void TopUpSucceed(bool isOK, EPayType type, string mark)
    {
        if (isOK)
        {
            // Inverts the mapping in BuyGiftBagByIndex, so FirstTopUpPacks + 2 gives bag 2; its
            // count is raised before the awards are granted.
            int giftIndex = (int)type - (int)EPayType.FirstTopUpPacks;
            CGameData.instance.userData.giftBagCount[giftIndex]++;
            Debug.Log(giftIndex + "|" + type);
            CActivityManage.instance.Rewarded(giftBagList[giftIndex].awards.ToArray(), true);
        }
    }

    public void RequestGiftBagList()
    {
        giftBagList = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("config_type", "7");

        CNetWorkWebservice.SendMsg("AGetConfig", param, OnReceiveGiftBagList, false);
    }
    private void OnReceiveGiftBagList(string msg, string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            Debug.Log("sssss:" + msg);
            giftBagList = CActivityManage.CreateAwardNodeList(msg);
            SetGiftBagList();
        }
        else
        {
            Debug.Log("OnReceiveAwardList:" + error);
        }
    }

    public void RequestAwardList()
    {
        // Null until the reply arrives, and disposeState and SetAwardItems both index it.
        awardList = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("config_type", "5");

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
    public void UpdateValue(int value)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("phone_id", CGameData.instance.userData.deviceID);
        param.Add("recharge", value.ToString());
        CNetWorkWebservice.SendMsg("ARecharge", param, OnReceiveState, false);
    }
    private void SetTotalValue(int value)
    {
        _totalValue = value;
    }
    void disposeState(string msg)
    {
        Debug.Log("disposeState:" + msg);
        string[] args = msg.Split('|');
        _receiveStates = new int[args.Length];
        // A "0" flag becomes 0 if _totalValue has reached the node's condition and 1 otherwise;
        // any other flag becomes -1. E.g. total 100, conditions 50 and 200, and flags "0|0" give 0
        // and 1.
        for (int i = 0; i < _receiveStates.Length; i++)
        {
            if (args[i] == "0")
            {

                if (_totalValue >= awardList[i].condition)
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
            Debug.Log("OnReceiveAwardList:" + msg);

            string[] args = msg.Split('|');
            SetTotalValue(int.Parse(args[0]));

            // The reply is the total followed by one flag per node; if it has no '|', the whole
            // message goes to disposeState.
            disposeState(msg.Substring(msg.IndexOf('|') + 1));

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
        CNetWorkWebservice.SendMsg("ARechargeReward", param, OnReceiveAward,true);
    }
    private void OnReceiveAward(string msg, string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            string[] args = msg.Split('|');
            if (args.Length > 1)
            {
                disposeState(msg.Substring(msg.IndexOf('|') + 1));


                // The first field is the claimed index into awardList; states are refreshed before
                // that entry's awards are granted.
                CActivityManage.instance.Rewarded(awardList[int.Parse(args[0])].awards.ToArray(), true);

            }
        }
        else
        {

            Debug.Log("OnReceiveAwardList:" + error);
        }
    }
}
