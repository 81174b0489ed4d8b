/*
 * Shows a confirmation for a product, sends the confirmed purchase to the Android activity through
 * JNI, and reports the outcome to the caller's callback. Pay stores the product type and callback.
 * OnSurePay sends the product's numeric coding and type name to Java. PayResult receives the reply
 * text, invokes and clears the stored callback, and records analytics and top-up progress. The
 * static helpers reach the product table through the Instance set in Awake, so Awake must run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPay : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; the static helpers GetDeviceID and GetDescribeByType depend on it.
	/// </summary>
	public static CPay Instance;

	public string testID;
	
	//回调
	public delegate void OnPayResult(bool isOK,EPayType type,string mark);
	/// <summary>
	/// Callback for the purchase in progress; PayResult clears it after invoking it, so each Pay
	/// call reports at most once.
	/// </summary>
	private OnPayResult _onPayResult;
	
	//类型个数据地图
	private Dictionary<EPayType,ItemInfo> _typeDic;
	
	/// <summary>
	/// Product type chosen in Pay and read by OnSurePay when the player confirms.
	/// </summary>
	private EPayType _currentType;
	
	private OnPayResult _currentResult;
	
	/// <summary>
	/// Text log that ComeOnBaby appends to.
	/// </summary>
	public string logMsg = string.Empty;

	public Dictionary<EPayType,ItemInfo> itemInfos
	{
		get{ return _typeDic; }
	}
	
	private void InitTypeDic()
	{
		_typeDic = new Dictionary<EPayType, ItemInfo>();
		// Arguments are type, coding sent to Java as an int, extra description, price in yuan used
		// in the confirmation text and analytics, and display name.
		_typeDic.Add(EPayType.Diamond_1,new ItemInfo(EPayType.Diamond_1,"1",string.Empty,4,"钻石100个"));
		_typeDic.Add(EPayType.Diamond_2,new ItemInfo(EPayType.Diamond_2,"2",string.Empty,8,"钻石200送20个"));
		_typeDic.Add(EPayType.Diamond_3,new ItemInfo(EPayType.Diamond_3,"3",string.Empty,16,"钻石400送50个"));
		_typeDic.Add(EPayType.Diamond_4,new ItemInfo(EPayType.Diamond_4,"4",string.Empty,30,"钻石800送200个"));
		
		_typeDic.Add(EPayType.UpLevel_1,new ItemInfo(EPayType.UpLevel_1,"1","不超过6级",4,"一键升级1"));
        // Codings repeat across products ("1" is used by Diamond_1, UpLevel_1, UpLevel_2 and
        // SpurtPacks), so a coding alone does not identify one product.
        _typeDic.Add(EPayType.UpLevel_2, new ItemInfo(EPayType.UpLevel_2, "1", "不超过12级", 4, "一键升级2"));
        _typeDic.Add(EPayType.UpLevel_3, new ItemInfo(EPayType.UpLevel_3, "2", "不超过18级", 8, "一键升级3"));
        _typeDic.Add(EPayType.UpLevel_4, new ItemInfo(EPayType.UpLevel_4, "2", "不超过24级", 8, "一键升级4"));
        _typeDic.Add(EPayType.UpLevel_5, new ItemInfo(EPayType.UpLevel_5, "3", "不超过30级", 16, "一键升级5"));
		
		_typeDic.Add(EPayType.SupperSnacks,new ItemInfo(EPayType.SupperSnacks,"2","一次喂饱所有动物",8,"超级零食"));
		_typeDic.Add(EPayType.SpurtPacks,new ItemInfo(EPayType.SpurtPacks,"1","5个冲刺",4,"冲刺道具包"));
		_typeDic.Add(EPayType.RevivePacks,new ItemInfo(EPayType.RevivePacks,"2","5个复活",8,"复活道具包"));
		_typeDic.Add(EPayType.FirstTopUpPacks,new ItemInfo(EPayType.FirstTopUpPacks,"2","220个钻石，50000金币，5个冲刺，5个复活",8,"首充礼包"));
		_typeDic.Add(EPayType.SkinPacks1,new ItemInfo(EPayType.SkinPacks1,"2","海盗与幽灵号，机车之王及飞行哈雷",8,"狂野系列皮肤礼包"));
		_typeDic.Add(EPayType.SkinPacks2,new ItemInfo(EPayType.SkinPacks2,"2","黑衣人及X-52，怪诞博士及诡异试管",8,"科幻系列皮肤礼包"));
		_typeDic.Add(EPayType.SkinPacks3,new ItemInfo(EPayType.SkinPacks3,"3","小小忍者及风之密卷",16,"忍者皮肤礼包"));
		_typeDic.Add(EPayType.SkinPacks4,new ItemInfo(EPayType.SkinPacks4,"4","孙悟空及筋斗云",30,"孙悟空皮肤礼包"));
	}
	
	public static EPayType GetTypeByString(string type)
	{
		// Enum.Parse throws ArgumentException for a name that is not an EPayType member.
		return (EPayType)System.Enum.Parse(typeof(EPayType),type);
	}
	
	public EPayType GetTypeByAlia(string alis)
	{
		// Returns the type of the first entry found with a matching coding, and Diamond_1 when
		// none matches.
		foreach(ItemInfo info in _typeDic.Values)
		{
			if(info.coding == alis)
			{
				return info.type;
			}
		}
		return EPayType.Diamond_1;
	}
	
	public string GetEGamesAlias(EPayType type)
	{
		// Throws KeyNotFoundException for a type not in the table, such as None.
		return _typeDic[type].coding;
	}
	
	public void  Pay(EPayType type,OnPayResult onPayResult)
	{
		_currentType = type;
		_onPayResult = onPayResult;
		// Nothing is charged here; the purchase goes ahead only when the confirm button reaches
		// OnSurePay.
		CGameUI.instance.pTooltip.ShowBox(GetDescribeByType(type),OnSurePay,Localization.instance.Get("sure"));
	}

    void Awake()
    {
        Debug.Log(CPlugTool.ToUTF8("skljdskljsdfklljk老师肯德基") + "sssssssssssssssssssssssssssssssss");
        Instance = this;
        InitTypeDic();

        // Asks the Android activity to run its InitTencent method once at startup.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("InitTencent");
            }
        }
    }

	// Use this for initialization
	void Start () 
    {	
	}

    void ComeOnBaby(string msg)
    {
        logMsg += "\n come:" + msg;
    }
	
	public static string GetDeviceID()
	{
		
		// Starts from testID plus a fixed suffix, then replaces it with the activity's GetDeviceID
		// result.
		string id = CPay.Instance.testID + "dsxds24d";
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
			   	 id = jo.Call<string>("GetDeviceID");
			}
		}
        return id;
	}
	
	void OnSurePay(int btIndex)
	{
		// Acts only for button index 0; any other button leaves the stored callback set and sends
		// nothing.
		if(btIndex == 0 )
		{
			CGameUI.instance.mJuhua.SetActive(true);
            string typeS = GetEGamesAlias(_currentType);
            string type = _currentType.ToString();
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // int.Parse throws FormatException if a coding is not numeric.
                    int tS = int.Parse(typeS);
                    jo.Call<string>("ConfirmPay", tS);
                    jo.Call<string>("Pay", tS, type);
                }
            }


		}
	}
	
	 public static string GetDescribeByType(EPayType type)
    {
        // Builds the confirmation text from name and price, with the description added in
        // parentheses when present; the price appears both as the total and as the cost per
        // message.
        if (string.IsNullOrEmpty(CPay.Instance.itemInfos[type].describe))
            return "购买" + CPay.Instance.itemInfos[type].name + "，需支付信息费" + CPay.Instance.itemInfos[type].price + "元，" +
                "需发送1条短信，" + CPay.Instance.itemInfos[type].price + "元/条（不含通信费）";
        else
            return "购买" + CPay.Instance.itemInfos[type].name + "(" + CPay.Instance.itemInfos[type].describe + ")，需支付" + 
                "信息费" + CPay.Instance.itemInfos[type].price + "元，需发送1条短信，" + CPay.Instance.itemInfos[type].price + "元/条（不含通信费）";
    }
	
	/// <summary>
	/// One product's table entry.
	/// </summary>
	public class ItemInfo
	{
		public EPayType type;
		public string coding;
		public string describe; 
		public int price;
		public string name;
		public ItemInfo(){}

		public ItemInfo(EPayType _type,string _coding,string _de,int _pri,string _name)
		{
			type = _type;
			coding = _coding;
			describe = _de;
			price = _pri;
			name = _name;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	//button UI
	void PayRMBByBtn(GameObject go)
	{
        // The button's GameObject name must be an EPayType member name.
        EPayType type =  (EPayType)System.Enum.Parse(typeof(EPayType),go.name);
        
        bool isGetBun = true;

        if (type == EPayType.RevivePacks )
        {
            // Revive packs are offered only at 25 diamonds or fewer, and spurt packs only at 1200
            // gold or fewer; above that the click does nothing.
            if (CGameData.instance.userData.coin_Diamond > 25)
            {
                isGetBun = false;
            }
        }
        else if (type == EPayType.SpurtPacks)
        {
            if (CGameData.instance.userData.coin_Gold > 1200)
                isGetBun = false;
        }
        else if (type == EPayType.UpLevel_1) 
        {
            // The UpLevel_1 button is mapped by player level: level 5 gives UpLevel_1, 10 gives
            // UpLevel_2, and 24 or more gives UpLevel_5.
            int rank = CGameData.instance.userData.rankLv;
            if (rank < 6)
                type = EPayType.UpLevel_1;
            else if (rank < 12)
                type = EPayType.UpLevel_2;
            else if (rank < 18)
                type = EPayType.UpLevel_3;
            else if (rank < 24)
                type = EPayType.UpLevel_4;
            else
                type = EPayType.UpLevel_5;


        }

        if(isGetBun)
		    CPay.Instance.Pay(type,CGameUI.instance.OnPayResult);
	}
	
	
	public void PayResult(string msg)
	{
		CGameUI.instance.mJuhua.SetActive(false);
        // Expected reply is "status|coding,typeName", e.g. "true|1,SpurtPacks".
        string[] strs = msg.Split('|');

        string[] type_Mark = strs[1].Split(',');

        Debug.Log(msg);
        // Success needs exactly "true"; any other status takes the failure branch.
        if (strs[0].Equals("true"))
        {
            if (_onPayResult != null)
            {
                // The analytics product is looked up by coding, while the callback is given the
                // type parsed from the type name.
                EPayType type = GetTypeByAlia(type_Mark[0]);
                _onPayResult.Invoke(true, GetTypeByString(type_Mark[1]), type_Mark[1]);

                // Because codings repeat, this is the first table entry with that coding, and its
                // price and name are what analytics and top-up progress record.
                ItemInfo itemInfo = CPay.Instance.itemInfos[type];

                // Cleared before the analytics calls, so a later reply for the same purchase does
                // not reach the caller again.
                _onPayResult = null;

                Umeng.GA.Pay(itemInfo.price, Umeng.GA.PaySource.Source9, itemInfo.price);

                Dictionary<string, string> payDic = new Dictionary<string, string>();

                payDic.Add("type", itemInfo.name);

                Umeng.Analytics.Event("pay", payDic, itemInfo.price);

                // Adds the price to the top-up reward progress.
                CActivityManage.instance.topUpToRewared.UpdateValue(itemInfo.price);

            }
        }
        else
        {
            // Failure reports the type by coding and passes the raw type name as the mark, then
            // shows the reply text in a tooltip.
            _onPayResult.Invoke(false, GetTypeByAlia(type_Mark[0]), type_Mark[1]);

            _onPayResult = null;
            CGameUI.instance.pTooltip.ShowBox("发送失败:" + strs[1], null, Localization.instance.Get("close"));
        }
		
	}

}

/// <summary>
/// Pay products in the order of CPay.InitTypeDic after None; CATopUpToRewared counts the gift bags
/// from FirstTopUpPacks at 13.
/// </summary>
public enum EPayType
{
	None,
	Diamond_1,
	Diamond_2,
	Diamond_3,
	Diamond_4,
	UpLevel_1,
	UpLevel_2,
	UpLevel_3,
	UpLevel_4,
	UpLevel_5,
	SupperSnacks,
	SpurtPacks,
	RevivePacks,
	FirstTopUpPacks,
	SkinPacks1,
	SkinPacks2,
	SkinPacks3,
	SkinPacks4
}
