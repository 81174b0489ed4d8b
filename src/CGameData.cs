using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using LitJson;

/// <summary>
/// Goods ids by range: props below 300, missiles 300-399, clothing 400-499, companions
/// 500 + type*10 + level-1.
/// </summary>
public enum EGoodsType
{
	GT_SIG_HeadDash = 1,
	GT_SIG_HeadDask5,
	GT_SIG_HeartReviver,
	GT_SIG_HeartReviver5,
	GT_SIG_Fuel,
	GT_SIG_Fuel5,
	GT_SIG_Fuel12,
	GT_SIG_Fuel28,
	GT_SIG_Fuel60,
	GT_SIG_Diamond20,
	GT_SIG_Diamond100,
	GT_SIG_Diamond220,
	GT_SIG_Diamond460,
	GT_SIG_Diamond960,
	GT_SIG_Diamond2000,
	GT_SIG_Gold2W,
	GT_SIG_Gold5W,
	GT_SIG_Gold12W,
	GT_SIG_Gold25W,
	GT_SIG_Gold60W,
	GT_SIG_Food_1,
	GT_SIG_Food_2,
	GT_SIG_Food_3,
	GT_SIG_Food_1_5,
	GT_SIG_Food_2_5,
	GT_SIG_Food_3_5,

	GT_Missiles_Default = 300,
	GT_Missiles_Pirate,
	GT_Missiles_Moto,
	GT_Missiles_MIB,
	GT_Missiles_Doctor,
	GT_Missiles_Ninja,
	GT_Missiles_WuKong,

	GT_Clothing_Default = 400,
	GT_Clothing_Pirate,
	GT_Clothing_Moto,
	GT_Clothing_MIB,
	GT_Clothing_Doctor,
	GT_Clothing_Ninja,
	GT_Clothing_WuKong,
}

public enum EGoodsState
{
	GS_Lock,
	GS_NoBuy,
	GS_UnEquit,
	GS_Equit
}

public enum EItemTypeForGoods
{
	ITF_Prop,
	ITF_Missiles,
	ITF_Clothing,
	ITF_Buddies
}

/// <summary>
/// One member per costume; missiles use the same indexes.
/// </summary>
public enum EClothingType
{
	CT_Clothing_Default,
	CT_Clothing_Pirate,
	CT_Clothing_Moto,
	CT_Clothing_MIB,
	CT_Clothing_Doctor,
	CT_Clothing_Ninja,
	CT_Clothing_WuKong
}

public enum EBuddiesType
{
	BT_Rocket,
	BT_Lion,
	BT_Monkey,
	BT_Dog
}

/// <summary>
/// The player's data and the rules that work on it.
/// </summary>
public class CGameData
{
	public static CGameData instance = new CGameData();

	public CUserData userData;

	public bool isNetWork = true;

	public JsonData netWorkConfig;

	private CTitleData[] _titles;

	// What the last run reached, for the missions.
	private float _runDistance;
	private int _runGold;
	private int _runClowns;

	static string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, "user.bin"); }
	}

	public CGameData()
	{
		if (File.Exists(SavePath))
		{
			using (FileStream stream = File.OpenRead(SavePath))
			{
				userData = (CUserData)new BinaryFormatter().Deserialize(stream);
			}
			CSecretKey.secretkey = userData.secretkey;
		}
		else
		{
			userData = CUserData.CreateInit();
		}

		TextAsset titles = Resources.Load("Titles") as TextAsset;
		_titles = (CTitleData[])new XmlSerializer(typeof(CTitleData[])).Deserialize(new StringReader(titles.text));
	}

	public void SaveUser()
	{
		using (FileStream stream = File.Create(SavePath))
		{
			new BinaryFormatter().Serialize(stream, userData);
		}
	}

	/// <summary>
	/// Takes gold or diamonds when there are enough; otherwise takes nothing.
	/// </summary>
	public bool Payed(ECoin type, int number)
	{
		if (type == ECoin.CT_Gold && userData.coin_Gold >= number)
		{
			userData.coin_Gold -= number;
			return true;
		}
		if (type == ECoin.CT_Diamond && userData.coin_Diamond >= number)
		{
			userData.coin_Diamond -= number;
			return true;
		}
		return false;
	}

	/// <summary>
	/// A coin purchase answered through the payment callback, as goods for EPayType.None.
	/// </summary>
	public void PayedRMB(ECoin type, int price, CPay.OnPayResult onPayResult)
	{
		onPayResult(Payed(type, price), EPayType.None, string.Empty);
	}

	public static EItemTypeForGoods GetTypeForGoods(EGoodsType type)
	{
		if ((int)type >= 500)
			return EItemTypeForGoods.ITF_Buddies;
		if ((int)type >= 400)
			return EItemTypeForGoods.ITF_Clothing;
		if ((int)type >= 300)
			return EItemTypeForGoods.ITF_Missiles;
		return EItemTypeForGoods.ITF_Prop;
	}

	/// <summary>
	/// The first companion still at level 0, or -1 when all are unlocked.
	/// </summary>
	public int GetBuddieNextUnLock()
	{
		for (int i = 0; i < userData.buddiesLv.Length; i++)
		{
			if (userData.buddiesLv[i] == 0)
				return i;
		}
		return -1;
	}

	public static string GetBuddieName(EBuddiesType type)
	{
		return Localization.instance.Get(type.ToString());
	}

	public CTitleData GetCurrentTitleData()
	{
		return Array.Find(_titles, t => t.lv == userData.rankLv);
	}

	/// <summary>
	/// Grants the current title's awards, then moves to the next title with its missions undone.
	/// </summary>
	public void LevelUP()
	{
		CTitleData title = GetCurrentTitleData();
		userData.coin_Gold += title.awardGold;
		foreach (EGoodsType award in title.awards)
		{
			if (award == EGoodsType.GT_SIG_Diamond20)
			{
				userData.coin_Diamond += 20;
			}
			else if (GetTypeForGoods(award) == EItemTypeForGoods.ITF_Clothing)
			{
				Own(userData.clothing, (int)award - 400);
			}
			else if (GetTypeForGoods(award) == EItemTypeForGoods.ITF_Missiles)
			{
				Own(userData.missiles, (int)award - 300);
			}
		}
		if (userData.rankLv < _titles[_titles.Length - 1].lv)
		{
			userData.rankLv++;
		}
		for (int i = 0; i < userData.missionIsDone.Length; i++)
		{
			userData.missionIsDone[i] = false;
		}
		SaveUser();
	}

	static void Own(EGoodsState[] goods, int index)
	{
		if (goods[index] != EGoodsState.GS_Equit)
			goods[index] = EGoodsState.GS_UnEquit;
	}

	/// <summary>
	/// Ends a run: its gold is kept, its result ranked and saved. Returns the rank, 10 when unranked.
	/// </summary>
	public int GameClearing()
	{
		CGameManage game = CGameManage.instance;
		_runDistance = GetShowDistance(game.distance);
		_runGold = game.goldNum;
		_runClowns = game.crashClowns;

		userData.coin_Gold += game.goldNum;

		CDGameResult result = new CDGameResult();
		result.score = game.GetScore();
		result.distance = (int)_runDistance;
		int rank = userData.AddScore(result);

		if (isNetWork)
		{
			CActivityManage.instance.flyToRewared.UpdateDistance(result.distance);
		}
		SaveUser();
		return rank;
	}

	/// <summary>
	/// Mission i of the current title met by the last run: 0 distance, 1 gold, 2 clowns.
	/// </summary>
	public bool CheckIsMissionIsDone(int index)
	{
		CTitleData title = GetCurrentTitleData();
		switch (index)
		{
		case 0:
			return _runDistance >= title.distance;
		case 1:
			return _runGold >= title.gold;
		default:
			return _runClowns >= title.clown;
		}
	}

	/// <summary>
	/// Metres shown for a distance in world units.
	/// </summary>
	public static float GetShowDistance(float distance)
	{
		return distance * 10f;
	}
}
