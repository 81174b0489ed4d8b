/*
 * Holds the player's saved data: currencies, items, counters, unlocks, rankings and pet growth.
 * Currencies, item and profile slots and pet values are kept offset by CSecretKey's key and read
 * back through properties or Get/Set methods that add or subtract it. Every property write also
 * calls CSecretKey.Chanage to re-key, unless a change is already in progress. CreateInit builds a
 * new player whose offset values read as zero, with defaults for equipment, buddies and pets.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 培养数据
/// </summary>
[Serializable]
public class CCultivateData
{
    /// <summary>
    /// One pet: exp, hunger and output countdown are offset values, and level-derived stats are
    /// computed from lv.
    /// </summary>
    [Serializable]
    public class CCPet
    {
        private float _exp;
        public float exp
        {
            // Returns stored + key; writing stores value - key, then re-keys every offset value
            // unless a change is already running.
            get { return _exp + CSecretKey.secretkey; }
            set { _exp = value - CSecretKey.secretkey;

            if (!CSecretKey.isChange)
            {
                CSecretKey.Chanage(0);
            }
            }
        }

        private float _hunger;

        public float hunger
        {
            get { return _hunger + CSecretKey.secretkey; }
            set { _hunger = value - CSecretKey.secretkey;

            if (!CSecretKey.isChange)
            {
                CSecretKey.Chanage(0);
            }
            }
        }

        private float _outputCountDown;

        public float outputCountDown
        {
            get { return _outputCountDown + CSecretKey.secretkey; }
            set { _outputCountDown = value - CSecretKey.secretkey;

            if (!CSecretKey.isChange)
            {
                CSecretKey.Chanage(0);
            }
            }
        }


        public float hungerFalloffRate;     //饥饿值下降率
        public float[] expGrowthRate;      //经验成长率

        /// <summary>
        /// CCL_NoBuild (-1) marks a pet not yet built; the formulas below still apply to it.
        /// </summary>
        public int lv;                      //当前等级
        
        public int expMax                   //经验最大值
        {
            // Level 3 gives 3 * 200 + 400 = 1000; level -1 gives 200.
            get { return lv * 200 + 400; }
        }

        public int outputDiamond            //钻石产出数
        {
            // Level 2 produces 3 diamonds and scores at 0.02 with 0.2 added duration; level -1
            // gives 0 diamonds.
            get { return 1 + lv; }
        }

        public float scoreScale             //加分倍率
        {
            get { return lv * 0.01f; }
        }

        public float addDuration            //加分时间增长
        {
            get { return 0.1f * lv; }
        }

        public float expGrowthCurrent            //当前经验成长率
        {
            get
            {
                // Hunger 100 uses expGrowthRate[0], 50 uses [1], 31 uses [2], and 30 or less gives
                // no growth; with the default {3,2,1}, hunger 50 gives 2.
                if (hunger > 99f)
                    return expGrowthRate[0];
                else if (hunger > 49f)
                    return expGrowthRate[1];
                else if (hunger > 30f)
                    return expGrowthRate[2];
                else
                    return 0;
            }
        }
    }
    public CCPet[] pets;
}

/// <summary>
/// 游戏结果
/// </summary>
[Serializable]
public class CDGameResult
{
    public int score;   //分数
    public int distance;    //距离
}

/// <summary>
/// 用户数据
/// </summary>
[Serializable]
public class CUserData
{
    public string deviceID;
    public string nickname;     //昵称
    public int rankLv;          //等级
    public int currentStarNum;  //当前总星数
    /// <summary>
    /// Key the offset values were last shifted to; Chanage keeps it equal to CSecretKey.secretkey.
    /// </summary>
    public int secretkey;       //密钥

    //一键充值礼包领取次数
    public int[] giftBagCount;

    [SerializeField]
    private int _coin_Gold;     //金币
    public int coin_Gold
    {
        // Returns stored + key; writing stores value - key and then re-keys unless a change is in
        // progress, so each write triggers a full re-key.
        get { return _coin_Gold + CSecretKey.secretkey; }
        set { _coin_Gold = value - CSecretKey.secretkey;

        if (!CSecretKey.isChange)
        {
            CSecretKey.Chanage(0);
        }
        }
    }

    [SerializeField]
    private int _coin_LuckyDraw;//福币
    public int coin_LuckyDraw
    { 
        get { return _coin_LuckyDraw + CSecretKey.secretkey; }
        set { _coin_LuckyDraw = value - CSecretKey.secretkey;


        if (!CSecretKey.isChange)
        {
            CSecretKey.Chanage(0);
        }
        }
        
    }

    [SerializeField]
    private int _coin_Diamond;  //钻石
    public int coin_Diamond 
    {
        get { return _coin_Diamond + CSecretKey.secretkey; }
        set { _coin_Diamond = value - CSecretKey.secretkey;

        if (!CSecretKey.isChange)
        {
            CSecretKey.Chanage(0);
        }
        }
    }

    [SerializeField]
    private float _fuel;        //能量
    public float fuel 
    {
        get { return _fuel + CSecretKey.secretkey; }
        set { _fuel = value - CSecretKey.secretkey;

        if (!CSecretKey.isChange)
        {
            CSecretKey.Chanage(0);
        }
        }
    }

     /// <summary>
	 /// 排行榜信息
	 /// </summary>
	 public CDGameResult[] rankingList;

     /// <summary>
    /// 培养信息
    /// </summary>
    public CCultivateData cultivateData;

    /// <summary>
    /// 驯兽师等级
    /// </summary>
    public int[] buddiesLv;

    /// <summary>
    /// 激活升级条目 （）
    /// </summary>
    public int[] upgradeItem;

    /// <summary>
    /// 道具信息
    /// </summary>
    [SerializeField]
    private int[] _items;
    /// <summary>
    /// 记录时间
    /// </summary>
    public string recordTime;

    public int GetItemCount(int index)
    {
        // Slot indices 0 to 4; the head-start item is slot 0 and revival slot 1.
        return _items[index] + CSecretKey.secretkey;
    }

    public void SetItemCount(int index,int count)
    {
        // Sets the slot so that GetItemCount returns count under the current key.
        _items[index] = count - CSecretKey.secretkey;
    }

    public void AddItemCount(int index, int count)
    {
        // Adds count to the raw value; the key is the same before and after, so the read value
        // also changes by count. No re-key happens here.
        _items[index] = count + _items[index];
    }

    /// <summary>
    /// 服装状态
    /// </summary>
    public EGoodsState[] clothing;

    /// <summary>
    /// 服装状态
    /// </summary>
    public EGoodsState[] missiles;

    /// <summary>
    /// 选择的外观
    /// </summary>
    [XmlIgnore]
    public EClothingType selectClothing
    {
        get
        {
            // Returns the index of the first equipped costume; if none is equipped, equips slot 0
            // and returns the default.
            for (int i = 0; i < clothing.Length; i++)
            {
                if (clothing[i] == EGoodsState.GS_Equit)
                {
                    return (EClothingType)i;
                }
            }

            clothing[0] = EGoodsState.GS_Equit;

            return EClothingType.CT_Clothing_Default;
        }

        set
        {
            // Reading the getter first unequips the current costume; choosing the same costume
            // ends up equipped again.
            clothing[(int)selectClothing] = EGoodsState.GS_UnEquit;
            clothing[(int)value] = EGoodsState.GS_Equit;
        }
    }

    [XmlIgnore]
    public EClothingType selectMissiles
    {
        get
        {
            // Same rule as selectClothing, applied to the missiles array.
            for (int i = 0; i < missiles.Length; i++)
            {
                if (missiles[i] == EGoodsState.GS_Equit)
                {
                    return (EClothingType)i;
                }
            }

            missiles[0] = EGoodsState.GS_Equit;

            return EClothingType.CT_Clothing_Default;
        }

        set
        {
            missiles[(int)selectMissiles] = EGoodsState.GS_UnEquit;
            missiles[(int)value] = EGoodsState.GS_Equit;
        }
    }

    /// <summary>
    /// Like selectClothing's getter but returns 0 without equipping anything when none is equipped.
    /// </summary>
    public int GetIndexForClothing()
    {
        for (int i = 0; i < clothing.Length; i++)
        {
            if (clothing[i] == EGoodsState.GS_Equit)
            {
                return i;
            }
        }

        return 0;
    }

    public int GetIndexForMissiles()
    {
        for (int i = 0; i < missiles.Length; i++)
        {
            if (missiles[i] == EGoodsState.GS_Equit)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// 记录
    /// </summary>
    /// <param name="result"></param>
    /// <returns></returns>
    public int AddScore(CDGameResult result)
    {
        // Places the result in the 10-slot list, sorted high to low, pushing lower entries down
        // and dropping the last. Returns the index of the first entry beaten, or 10 if none.
        // Scores 50, 30, 10 with a new 40: 40 goes to index 1, 30 moves to 2, 10 to 3, and 1 is
        // returned.
        int ranking = 10;

        CDGameResult carried = result;
        for (int i = 0; i < rankingList.Length; i++)
        {
            // Ties do not displace an entry, so an equal score ranks below the existing one.
            if (carried.score > rankingList[i].score)
            {
                if (ranking == 10)
                    ranking = i;
                CDGameResult temp = rankingList[i];
                rankingList[i] = carried;
                carried = temp;
            }
            else
                continue;
            
           
        }

        return ranking;


    }

    public static CUserData CreateInit()
    {
        // Raw values of minus the key make every currency read as 0 under the current key.
        int key = CSecretKey.secretkey;
        CUserData data = new CUserData();
        data.secretkey = key;
        data.rankLv = 1;
        data._coin_Gold = -key;
        data._coin_LuckyDraw = -key;
        data._coin_Diamond = -key;
        data._fuel = -key;
        data._items = new int[5];
        data._profiles = new int[13];
        // Each item and profile slot is set to read as 0.
        for (int i = 0; i < data._items.Length; i++)
            data.SetItemCount(i, 0);
        for (int i = 0; i < data._profiles.Length; i++)
            data.SetProfile(i, 0);
        data.giftBagCount = new int[5];
        data.missionIsDone = new bool[3];
        data.rankingList = new CDGameResult[10];
        for (int i = 0; i < data.rankingList.Length; i++)
            data.rankingList[i] = new CDGameResult();

        // Both arrays have one entry per EClothingType, with slot 0 equipped.
        int costumes = Enum.GetValues(typeof(EClothingType)).Length;
        data.clothing = new EGoodsState[costumes];
        data.missiles = new EGoodsState[costumes];
        data.clothing[0] = EGoodsState.GS_Equit;
        data.missiles[0] = EGoodsState.GS_Equit;

        int buddies = Enum.GetValues(typeof(EBuddiesType)).Length;
        data.buddiesLv = new int[buddies];
        data.buddiesSelectType = new int[buddies];
        // Only the rocket buddy starts owned, at level 1 with appearance 1, and it is selected.
        data.buddiesLv[(int)EBuddiesType.BT_Rocket] = 1;
        data.buddiesSelectType[(int)EBuddiesType.BT_Rocket] = 1;
        data.selectBuddie = EBuddiesType.BT_Rocket;
        data.upgradeItem = new int[Enum.GetValues(typeof(EUpgradeItemType)).Length];

        data.cultivateData = new CCultivateData();
        data.cultivateData.pets = new CCultivateData.CCPet[4];
        // The keyed pet values are set under the current key without re-keying: the player being
        // made is not CGameData's yet.
        CSecretKey.isChange = true;
        for (int i = 0; i < data.cultivateData.pets.Length; i++)
        {
            CCultivateData.CCPet pet = new CCultivateData.CCPet();
            pet.lv = E_CCPetLv.CCL_NoBuild;
            pet.hungerFalloffRate = 1;
            pet.expGrowthRate = new float[] { 3, 2, 1 };
            pet.exp = 0;
            pet.hunger = 0;
            pet.outputCountDown = 0;
            data.cultivateData.pets[i] = pet;
        }
        CSecretKey.isChange = false;

        data.deathPoint = new List<float>();
        data.SetRecordTime(DateTime.Now.Ticks);
        data.soundOnoff = true;
        data.musicOnoff = true;
        // Needs CPay.Instance to exist, so CPay's Awake must have run before a new player is
        // created.
        data.deviceID = CPay.GetDeviceID();
        return data;
    }

    /// <summary>
    /// 设置离线时间
    /// </summary>
    /// <param name="ticks"></param>
    public void SetRecordTime(long ticks)
    {
        // Stored as decimal text of DateTime ticks; GetRecordTime parses it back and throws if it
        // is null or not a number.
        recordTime = ticks.ToString();
    }

    /// <summary>
    /// 获取离线时间
    /// </summary>
    /// <returns></returns>
    public long GetRecordTime()
    {
        return Int64.Parse(recordTime);
    }

    /// <summary>
    /// 音效开启
    /// </summary>
    public bool soundOnoff;

    /// <summary>
    /// 音乐开启
    /// </summary>
    public bool musicOnoff;

    /// <summary>
    /// 战斗死亡点
    /// </summary>
    public List<float> deathPoint;

    /// <summary>
    /// 已选择的动物
    /// </summary>
    public EBuddiesType selectBuddie;

    /// <summary>
    /// 动物选择的外观
    /// </summary>
    public int[] buddiesSelectType;


    /// <summary>
    /// 计数数据
    /// </summary>
    [SerializeField]
    private int[] _profiles;

    public int GetProfile(int index)
    {
        // Profile counters use the same offset as items: stored as count minus key, read back plus
        // key, while AddProfile changes the raw value directly.
        return _profiles[index] + CSecretKey.secretkey;
    }

    public void SetProfile(int index, int count)
    {
        _profiles[index] = count - CSecretKey.secretkey;
    }

    public void AddProfile(int index, int count)
    {
        _profiles[index] = count + _profiles[index];
    }



    public bool[] missionIsDone;
    public bool tutoral_food;

}

/// <summary>
/// Pet levels; pet.lv is an int.
/// </summary>
public static class E_CCPetLv
{
    /// <summary>
    /// Value for a pet that is not built yet, as set in CreateInit.
    /// </summary>
    public const int CCL_NoBuild = -1;
}
