/*
 * Serializable per-level title record; awardGold and awards fill CGameUI's level-up reward
 * message.
 */
using System;
using UnityEngine;

[Serializable]
public class CTitleData{
	public int lv;
	public int distance;
	public int gold;
	public int clown;
	public string titleIcon;
	public string titleName;

	//跳级奖励
	public int awardGold;
	public EGoodsType[] awards;
}
