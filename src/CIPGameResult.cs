using UnityEngine;

/// <summary>
/// Game over panel: the run's rank, with a busy indicator while the server ranks it.
/// </summary>
public class CIPGameResult : CUIPanel
{
	public UILabel rankLabel;
	public GameObject rankJuhua;
}
