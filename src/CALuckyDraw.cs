/*
 * Runs a lucky draw: the player spends gold on one draw or diamonds on five, the web service
 * returns the drawn entries, and the results are shown and granted. RequestAwardList fills
 * awardList, and the draw reply refers to its positions, so it must finish first. Lottery and
 * Lottery5 go through RequestLottery for the balance check. OnReceiveResult parses the reply,
 * deducts the cost, keeps the awards in _awards and calls ShowResult. OnClickInit switches back to
 * the start page and shows a message for the last awards.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 幸运转盘
/// </summary>
public class CALuckyDraw : MonoBehaviour
{
    public List<CAAward> awardList;
    public CIWCoin oncePrice;
    public CIWCoin fivePrice;

    public GameObject initPage;
    public GameObject resultPage;

    /// <summary>
    /// Awards from the last draw, kept for the message OnClickInit shows; null until a draw goes
    /// through.
    /// </summary>
    private CAAward[] _awards;

    public GameObject effect;
    public GameObject[] resultItems;

	void Start () {
        
	}

    void Update()
    {
	
	}

    private void ShowResult(CAAward[] awards)
    {
        initPage.SetActive(false);
        resultPage.SetActive(true);
        foreach (var obj in resultItems)
        {
            obj.SetActive(false);
        }
        for (int index = 0; index < awards.Length; index++)
        {
            // A single award goes into slot 2 instead of slot 0. Several awards fill the slots in
            // order, so resultItems needs at least as many entries as there are awards.
            int p = index;
            if (awards.Length==1)
            {
                p = 2;
            }
            GameObject item = NGUITools.AddChild(resultItems[p], effect);
            item.transform.localScale = Vector3.one * 70;
            item.transform.localPosition = new Vector3(0,0,-10);
            // Only the first label and the first sprite named icon in the slot are filled.
            UILabel[] labels = resultItems[p].GetComponentsInChildren<UILabel>(true);
            labels[0].text = "x" + awards[index].value;

            UISprite[] sps = resultItems[p].GetComponentsInChildren<UISprite>(true);
            foreach (var s in sps)
            {
                if (s.name=="icon")
	            {
                    s.spriteName = CAConfig.GetIconNameByType( awards[index].type);
                    s.MakePixelPerfect();
                    break;
	            }
            }
            resultItems[p].SetActive(true);
        }
        
    }
    void OnClickInit()
    {
        initPage.SetActive(true);
        resultPage.SetActive(false);

        if (_awards!=null)
        {
            CGameUI.instance.pTooltip.ShowBox(CActivityManage.GetAwardMsg(_awards), null, new string[] { Localization.instance.Get("sure") });
        }
    }

    public void Lottery()
    {
      
        RequestLottery(1);
    }
    public void Lottery5()
    {

        RequestLottery(5);
    }

   public  void RequestAwardList()
   {
       awardList = null;
       Dictionary<string, string> param = new Dictionary<string, string>();
       param.Add("config_type", "6");

       CNetWorkWebservice.SendMsg("AGetConfig", param, OnReceiveAwardList, false);
   }
   private void OnReceiveAwardList(string msg, string error)
   {
       if (string.IsNullOrEmpty(error))
       {
           awardList = new List<CAAward>();
           string[] args = msg.Split('|');
           for (int i = 0; i < args.Length; i++)
           {
               // An award's position in this list is the index that draw replies use.
               awardList.Add(new CAAward(args[i]));

           }
       }
       else
       {
           Debug.Log("OnReceiveAwardList:" + error);
       }
   }



   private bool RequestLottery(int count)
   {
       // Only counts 1 and 5 are checked. One draw needs 5000 gold; five draws need 200 diamonds,
       // and if they are short a purchase starts whose callback retries the five-draw request.
       // Returns false when blocked.
       if (count == 1 && CGameData.instance.userData.coin_Gold < 5000)
       {

           CGameUI.instance.OnOutOfMoney(ECoin.CT_Gold);
           return false;
       }
       if (count == 5 && CGameData.instance.userData.coin_Diamond < 200)
       {
           CPay.Instance.Pay(EPayType.Diamond_2, OnPayResult);
           return false;
       }
       Dictionary<string, string> param = new Dictionary<string, string>();
       param.Add("phone_id", CGameData.instance.userData.deviceID);
       param.Add("num", count.ToString());
       
       CNetWorkWebservice.SendMsg("ALucky", param, OnReceiveResult, false);

       return true;
   }

   private void OnPayResult(bool isOK, EPayType type, string mark)
   {
       if (isOK)
       {
           CGameUI.instance.OnPayResult(isOK, type, mark);
        // Retries only after a successful payment, and the balance check runs again.
        RequestLottery(5);
       }
   }


   private void OnReceiveResult(string msg, string error)
   {
       List<CAAward> awards = null;
       if (string.IsNullOrEmpty(error))
       {
           Debug.Log(msg);
           string[] args = msg.Split('|');
           awards = new List<CAAward>();

             
           for (int i = 0; i < args.Length; i++)
           {
               // Each segment is index#count into awardList. Entries are repeated count times and
               // collection stops at five. E.g. "3#2|7#4" adds index 3 twice and index 7 three
               // times, then i += 100 ends the outer loop.
               string[] re=args[i].Split('#');
               int m=int.Parse(re[1]);
               for (int j = 0; j < m; j++)
               {
                   awards.Add(awardList[int.Parse(re[0])]);
                   if (awards.Count>=5)
                   {
                       i += 100;
                       break;
                   }
               }
            
           }
           // The cost depends on how many awards the reply held, not on the requested count: fewer
           // than five costs 5000 gold, five costs 200 diamonds. If the balance is short at this
           // point, nothing is shown or granted.
           if (awards.Count<5)
           {
               if (CGameData.instance.userData.coin_Gold >= 5000)
               {
                   CGameData.instance.userData.coin_Gold -= 5000;
               }
               else
               {
                   return;
               }

           }
           else
           {
               if (CGameData.instance.userData.coin_Diamond >= 200)
               {
                   CGameData.instance.userData.coin_Diamond -= 200;

               }
               else
               {
                   return;
               }
           }
        
           // Each ToArray builds a separate array: one to store, one to display and one to grant.
           _awards = awards.ToArray();
           ShowResult(awards.ToArray());
           CActivityManage.instance.Rewarded(awards.ToArray(), false);
       }
       else
       {
           Debug.Log("error:"+error);
       }

   }

}
