using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 登录奖励界面
/// </summary>
public class CALoginToReward :CUIPopBox
{
  public   List<CANodeAward> awardList;
  public CARewardItem[] rewardItems;
   private int dayNumb = -1;
   public bool isLogin=false;

    void Start()
    {
    }
    private void SetAwardItems()
    {
       
        for (int i = 0; i < awardList.Count; i++)
        {
            CANodeAward award = awardList[i];
            int state = -1;
            if (award.condition == dayNumb)
            {
                state = 0;
            }
                else if( award.condition>dayNumb)
            {
                state = 1;
            }
            rewardItems[i].SetState(state);
            rewardItems[i].SetItem(CAConfig.GetIconNameByType(award.awards[0].type), award.awards[0].value.ToString());
        }
    }

   public void RequestAwardList()
    {
      awardList = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("config_type", "1");

        CNetWorkWebservice.SendMsg("AGetConfig", param, OnReceiveAwardList, false);
    }
   private void OnReceiveAwardList(string msg, string error)
   {
       if (string.IsNullOrEmpty(error))
       {
        awardList=   CActivityManage.CreateAwardNodeList(msg);
        RequestLogin();
       }
       else
       {
           CGameUI.instance.pTooltip.ShowBox("登录失败，您可以继续进行单机游戏。或者确认网络开启后重新进入游戏！", null, new string[] { "确定" });

       }
   }

   public void RequestLogin()
   {

       Dictionary<string, string> param = new Dictionary<string, string>();
       param.Add("phone_id", CGameData.instance.userData.deviceID);
       string number=string.Empty;
#if UNITY_ANDROID
       using (AndroidJavaClass androidInstance = new AndroidJavaClass("com.branenor.helper.CHelper"))
       {

           number=androidInstance.CallStatic<string>("getNativePhoneNumber");
       }
#endif
       param.Add("mobile", number);

       CNetWorkWebservice.SendMsg("ALogin", param, OnReceiveLogin, false);

   }


   private void OnReceiveLogin(string msg, string error)
   {
       if (string.IsNullOrEmpty(error))
       {
           isLogin = true;

        
           int state= int.Parse(msg);
           if (state!=0)
           {
               this.gameObject.SetActive(true);
               dayNumb = state;
            CActivityManage.instance.Rewarded(awardList[dayNumb - 1].awards.ToArray(), false);

             
               SetAwardItems();
           }
           else
           {
               CActivityManage.instance.OpenActivityPanel();
           }
       }

   }


    void Update()
    {
    }
    private void ClickAward()
    {
        this.gameObject.SetActive(false);
        CActivityManage.instance.OpenActivityPanel();
        Destroy(this.gameObject);
    }
}
