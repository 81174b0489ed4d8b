/*
 * Holds the five activity components wired by the scene and shares them through a static instance
 * set in Awake. Login asks each activity for its award list, with the top-up activity also asked
 * for its gift bags and the login reward asked last. CreateAwardNodeList turns the '|'-joined
 * award text into CANodeAward steps. Rewarded adds granted awards to the shared CGameData user
 * record, saves it, and can show a summary built by GetAwardMsg in the message box.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The online activities: asks each for its awards at login, and grants what they give.
/// </summary>
public class CActivityManage : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last one to wake wins; CGameData.GameClearing reaches the distance
	/// activity through this field.
	/// </summary>
	public static CActivityManage instance;

	public CALoginToReward loginToReward;
	public CASignToRewared signToRewared;
	public CAFlyToRewared flyToRewared;
	public CALuckyDraw luckyDraw;
	public CATopUpToRewared topUpToRewared;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Award lists of every activity, then the login reward.
	/// </summary>
	public void Login()
	{
		// Requests go out in this order, the login reward last.
		signToRewared.RequestAwardList();
		flyToRewared.RequestAwardList();
		luckyDraw.RequestAwardList();
		topUpToRewared.RequestAwardList();
		topUpToRewared.RequestGiftBagList();
		loginToReward.RequestAwardList();
	}

	public void OpenActivityPanel()
	{
		CGameUI.instance.activityPage.SetActive(true);
	}

	/// <summary>
	/// Applies each award to the shared user record, saves once after the whole array, then shows
	/// the summary only when showMsg is true.
	/// </summary>
	public void Rewarded(CAAward[] awards, bool showMsg)
	{
		CUserData user = CGameData.instance.userData;
		foreach (CAAward award in awards)
		{
			switch (award.type)
			{
			case CAConfig.AT_Gold: user.coin_Gold += award.value; break;
			case CAConfig.AT_Diamond: user.coin_Diamond += award.value; break;
			case CAConfig.AT_Fuel: user.fuel += award.value; break;
			case CAConfig.AT_LuckyCoin: user.coin_LuckyDraw += award.value; break;
			// Award types 5 to 9 add to item slots 0 to 4, in the same order.
			case CAConfig.AT_HeadDash: user.AddItemCount(0, award.value); break;
			case CAConfig.AT_HeartReviver: user.AddItemCount(1, award.value); break;
			case CAConfig.AT_Food_1: user.AddItemCount(2, award.value); break;
			case CAConfig.AT_Food_2: user.AddItemCount(3, award.value); break;
			case CAConfig.AT_Food_3: user.AddItemCount(4, award.value); break;
			default:
				// Types of 400 and above go to missiles at type - 400, the rest to clothing at
				// type - 300: 402 marks missiles[2] owned, 301 marks clothing[1]. An equipped item
				// stays equipped and any other state becomes owned but unequipped, so a repeated
				// award changes nothing further.
				EGoodsState[] goods = award.type >= CAConfig.AT_Missiles ? user.missiles : user.clothing;
				int index = award.type >= CAConfig.AT_Missiles ? award.type - CAConfig.AT_Missiles : award.type - CAConfig.AT_Clothing;
				if (goods[index] != EGoodsState.GS_Equit)
				{
					goods[index] = EGoodsState.GS_UnEquit;
				}
				break;
			}
		}
		CGameData.instance.SaveUser();

		if (showMsg)
		{
			// One line per award, with a single confirm button labelled by the localized "sure"
			// text.
			CGameUI.instance.pTooltip.ShowBox(GetAwardMsg(awards), null, Localization.instance.Get("sure"));
		}
	}

	/// <summary>
	/// Nodes "condition#type,value&amp;type,value#name" joined by '|'.
	/// </summary>
	public static List<CANodeAward> CreateAwardNodeList(string msg)
	{
		// For "100#1,500&2,10#Day" the node gets condition 100, gold 500 and diamond 10, and the
		// name "Day". A node without '#' throws IndexOutOfRangeException and a non-number throws
		// FormatException; an empty msg still yields one empty node, which fails at int.Parse.
		List<CANodeAward> list = new List<CANodeAward>();
		foreach (string node in msg.Split('|'))
		{
			string[] args = node.Split('#');
			CANodeAward award = new CANodeAward();
			award.condition = int.Parse(args[0]);
			foreach (string s in args[1].Split('&'))
			{
				award.awards.Add(new CAAward(s));
			}
			// The name part is optional and defaults to an empty string.
			award.nameMsg = args.Length > 2 ? args[2] : string.Empty;
			list.Add(award);
		}
		return list;
	}

	public static string GetAwardMsg(CAAward[] awards)
	{
		List<string> lines = new List<string>();
		foreach (CAAward award in awards)
		{
			// Each line is the localized award name plus the count, so a gold award of 500 ends in
			// " x500".
			lines.Add(CAConfig.GetPropNameByType(award.type) + " x" + award.value);
		}
		return string.Join("\n", lines);
	}
}
