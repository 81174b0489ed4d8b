using UnityEngine;

/// <summary>
/// An upgrade slot; itemData holds each level's price and effects.
/// </summary>
public class CIWUpgradeItem : MonoBehaviour
{
	public EUpgradeItemType type;
	public CUpgradeItemData[] itemData;

	void OnClick()
	{
		if (CGameData.instance.userData.upgradeItem[(int)type] < itemData.Length)
		{
			CGameUI.instance.OnBuyUpgrade(this);
		}
	}
}

/// <summary>
/// Upgrade kinds; each indexes userData.upgradeItem.
/// </summary>
public enum EUpgradeItemType
{
	UT_AbsorbGold,
	UT_Invincible,
	UT_Slow,
	UT_Spurt
}
