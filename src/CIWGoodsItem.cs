using UnityEngine;

/// <summary>
/// A shop slot; a click unlocks, buys or equips it by its state.
/// </summary>
public class CIWGoodsItem : MonoBehaviour
{
	public EGoodsType type;
	public string lockDescribe;
	public UISprite itemSprite;
	public CDCoin unLockprice;
	public CDPrice price;

	void OnClick()
	{
		switch (CGameUI.instance.GetState(type))
		{
		case EGoodsState.GS_Lock:
			CGameUI.instance.OnUnLockGoods(this);
			break;
		case EGoodsState.GS_NoBuy:
			CGameUI.instance.OnBuyGoods(this);
			break;
		default:
			CGameUI.instance.OnEquitGoods(this);
			break;
		}
	}
}
