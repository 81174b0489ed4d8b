/*
 * Each of the three public openers fills the same popup through Show, which keeps one pending
 * callback. OnSure and OnCancel both go through Answer, which hides the box and runs that callback
 * at most once.
 */
using UnityEngine;

/// <summary>
/// Shop popup: an icon, a text and a price, answered 0 for sure and 1 for cancel.
/// </summary>
public class CIWTooltipBox : MonoBehaviour
{
	public delegate void OnClickButton(int index);

	public UISprite icon;
	public UILabel textLabel;
	public UILabel priceLabel;
	public UISprite coinIcon;

	private OnClickButton _callback;

	public void UnlockTooltip(string describe, string spriteName, ECoin coinType, int number, OnClickButton callback)
	{
		Show(describe, spriteName, coinType, number, callback);
	}

	public void BuyGoodsTooltip(string spriteName, ECoin coinType, int price, OnClickButton callback)
	{
		Show(string.Empty, spriteName, coinType, price, callback);
	}

	public void GoodsTooltip(string key, string iconName, ECoin coinType, int number, OnClickButton callback)
	{
		Show(Localization.instance.Get(key), iconName, coinType, number, callback);
	}

	void Show(string text, string spriteName, ECoin coinType, int number, OnClickButton callback)
	{
		gameObject.SetActive(true);
		icon.spriteName = spriteName;
		textLabel.text = text;
		priceLabel.text = number.ToString();
		coinIcon.spriteName = coinType.ToString();
		_callback = callback;
	}

	void OnSure()
	{
		Answer(0);
	}

	void OnCancel()
	{
		Answer(1);
	}

	void Answer(int index)
	{
		gameObject.SetActive(false);
		// The callback is taken and cleared before it runs. A callback that opens another tooltip
		// keeps its new callback, and a later press with none pending does nothing.
		OnClickButton callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback(index);
		}
	}
}
