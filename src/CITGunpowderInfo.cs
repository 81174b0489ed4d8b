using UnityEngine;

/// <summary>
/// The top bar: the player's gold, diamonds and fuel, and the tab that it shows.
/// </summary>
public class CITGunpowderInfo : MonoBehaviour
{
	public enum ETopTag
	{
		TT_Main,
		TT_Shop,
		TT_Voucher
	}

	public static CITGunpowderInfo instance;

	public ETopTag currentTag;

	/// <summary>
	/// One label per ELabelType.
	/// </summary>
	public UILabel[] labels;

	/// <summary>
	/// The current values every frame, after the answers of the frame, so a purchase, an award or
	/// a draw shows at once.
	/// </summary>
	void LateUpdate()
	{
		for (int i = 0; i < labels.Length; i++)
		{
			labels[i].text = CGameUI.instance.GetDataLabel((ELabelType)i);
		}
	}
}
