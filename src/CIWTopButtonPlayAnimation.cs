public class CIWTopButtonPlayAnimation : UIButtonPlayAnimation
{
	
	
	public CITGunpowderInfo.ETopTag topTag;
	

	

	/// <summary>
	/// Skips the animation when the top bar already shows this button's tab, so it does not replay.
	/// Otherwise the top bar records the tab.
	/// </summary>
	public override void Play (bool forward)
	{
		
		if (topTag != CITGunpowderInfo.instance.currentTag) {
			base.Play (forward);
			CITGunpowderInfo.instance.currentTag = topTag;
		}
		
	}
}
