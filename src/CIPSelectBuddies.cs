using UnityEngine;

/// <summary>
/// The companion popup that CGameUI.ShowSelectBuddies opens.
/// </summary>
public class CIPSelectBuddies : MonoBehaviour
{
}
