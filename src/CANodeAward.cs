using System.Collections.Generic;

/// <summary>
/// One step of an activity: the condition that reaches it, its awards and its name.
/// </summary>
public class CANodeAward
{
	public int condition;
	public List<CAAward> awards = new List<CAAward>();
	public string nameMsg;
}
