/*
 * Shows a monthly sign-in calendar with cumulative sign-in rewards and handles signing in through
 * the web service. Start requests the status, and the reply fills totalDayNumber and the per-day
 * flags in signs. RefreshDayList then lays out one mark per day of the current month and sets the
 * reward items. RequestSign's reply grants the day award plus any cumulative award whose condition
 * matches the new total, marks today and refreshes. Update shows the sign button only while
 * todayIsSign is false. awardList must be loaded by RequestAwardList before either refresh path
 * runs, since both index it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// 签到奖励
/// </summary>
public class CASignToRewared : MonoBehaviour
{
    public GameObject dayMark;
    public GameObject qiandaoBtn;

    public string  labelMsg="签到@天";
    public UILabel dayNumbLabel;

    /// <summary>
    /// 领取奖励
    /// </summary>
    public CARewardItem[] rewardItems;
    public List<CANodeAward> awardList;

    /// <summary>
    /// 天数列表
    /// </summary>
    public int[] signs; 
    /// <summary>
    /// 总天数统计
    /// </summary>
    public int totalDayNumber=0;


    private List<GameObject> dayList =null;
    public bool  todayIsSign = true;
    void Start()
    {
        RequestSignsState();
    }
   public void RequestSignsState()
    {
        signs = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("phone_id",CGameData.instance.userData.deviceID);
            CNetWorkWebservice.SendMsg("ASignStatus", param, OnReceiveSignsState,true);
    }
    private void OnReceiveSignsState(string msg,string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            string[] p = msg.Split('|');
            // Replies with 25 or fewer parts are ignored. After the leading total, each part is
            // one day's flag. signs gets one more slot than there are flags, e.g. 32 parts fill
            // signs[0..30] and signs[31] stays 0.
            if (p.Length>25)
            {
                totalDayNumber = int.Parse(p[0]);

                signs = new int[p.Length];
                for (int i = 1; i < p.Length; i++)
                {
                 signs[i-1]=int.Parse(p[i]);
                }
                RefreshDayList();
            }
          

        }
        
    }
    /// <summary>
    /// 请求奖励列表
    /// </summary>
    public void RequestAwardList()
    {
        awardList = null;
        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("config_type", "2");

        CNetWorkWebservice.SendMsg("AGetConfig", param, OnReceiveAwardList,true);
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
    void OnEnable()
    {
    }
    private void RefreshDayList()
    {
        // Starts true and only turns false when today's flag is 0, so after a successful sign-in
        // the button hides.
        todayIsSign = true;

        int day = System.DateTime.Now.Day;
        // The first call reuses dayMark as day 1. Later days are clones under the same parent, and
        // the list only grows.
        if (dayList ==null)
        {
            dayList = new List<GameObject>();
            dayMark.SetActive(true);

            dayList.Add(dayMark);
        }
        int daysCount = System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month);
        for (int i = 0; i < daysCount; i++)
        {

            if (i>=dayList.Count)
            {
              GameObject dm=NGUITools.AddChild(dayMark.transform.parent.gameObject, dayMark) ;

              dayList.Add(dm);
            }



          // A 0 flag on a past day or on today becomes -1; a 0 on a later day stays 0, and any
          // other flag is kept. signs must hold at least as many entries as the month has days.
          int   state= signs[i];

          if (state == 0)
          {
              if (i + 1 < day)
              {
                  state = -1;
              }
              else if (i + 1 == day)
              {
                  state = -1;
                  todayIsSign = false;
              }
              
          }
          // Twelve marks per row, 90 units apart, with rows 70 units down: i = 13 lands at (90,
          // -70).
          dayList[i].transform.localPosition = new Vector3((i % 12) * 90, (-(i / 12)) * 70, 0);


          SetDayMarkState(dayList[i],i+1, state);

        }

        for (int i = 0; i < rewardItems.Length; i++)
        {
            // Item i shows awardList[i+2], and OnReceiveSign also treats entries from index 2 on
            // as cumulative rewards. State is 0 when the condition equals the total and today is
            // unsigned, 1 when the condition is still above the total, and -1 otherwise. A
            // condition of 7 with the default labelMsg shows 签到7天.
            CANodeAward award = awardList[i+2];
            int state = -1;
            if (award.condition == totalDayNumber&&!todayIsSign)
            {
                state = 0;
            }
            else if (award.condition > totalDayNumber)
            {
                state = 1;
            }
            rewardItems[i].SetState(state);
            rewardItems[i].SetItem(CAConfig.GetIconNameByType(award.awards[0].type), labelMsg.Replace("@",award.condition.ToString()));
        }

        dayNumbLabel.text = "您一共累计签到了" + totalDayNumber + "次";

    }

    private void SetDayMarkState(GameObject mark, int num, int state)
    {
        UISprite[] sps= mark.GetComponentsInChildren<UISprite>(true);
        foreach (var s in sps)
        {
            // The mark child shows only for state 1, the bg sprite follows the state, and the
            // first label gets the day number.
            if (s.name=="mark")
            {
                s.gameObject.SetActive(state == 1);
            }
            if (s.name == "bg")
            {
                switch (state)
                {
                    case -1:
                        s.spriteName = "events/day2";
                        break;
                    case 0:
                        s.spriteName = "events/day3";
                        break;
                    case 1:
                        s.spriteName = "events/day1";
                        break;
                    
                }
            }
        }
        UILabel[] labels = mark.GetComponentsInChildren<UILabel>(true);
        if (labels.Length>0)
        {
            labels[0].text = num.ToString();
        }

    }

    public void RequestSign()
    {

        Dictionary<string, string> param = new Dictionary<string, string>();
        param.Add("phone_id",CGameData.instance.userData.deviceID);
        CNetWorkWebservice.SendMsg("ASign", param, OnReceiveSign,true);
    }
    private void OnReceiveSign(string msg, string error)
    {
        if (string.IsNullOrEmpty(error))
        {
            string[] p = msg.Split('|');

            List<CAAward> awards=new List<CAAward>();
            Debug.Log(p.Length+"奖励"+msg);
            // The reply is day|total. p[0] indexes awardList directly for the day award, and the
            // cumulative award is the first entry from index 2 whose condition equals the new
            // total.
            if (p.Length==2)
            {
                int day=int.Parse(p[0]);
                Debug.Log("jiou" + day);
                Debug.Log("jiedian" + p[1]);
           awards.AddRange(  awardList[ day].awards);
           int odd = int.Parse(p[1]);
            for (int i = 2; i < awardList.Count; i++)
            {
                if (odd == awardList[i].condition)
                {
                    awards.AddRange(awardList[i].awards);
                    break;
                }
	        }
            // Marks today as signed locally, so RefreshDayList hides the sign button without
            // another status request.
            signs[System.DateTime.Now.Day - 1] = 1;
            totalDayNumber = odd;
            RefreshDayList();

            CActivityManage.instance.Rewarded(awards.ToArray(), true);
            
            }
        }
    }
    void Update()
    {
        qiandaoBtn.gameObject.SetActive(!todayIsSign);
    }
}
