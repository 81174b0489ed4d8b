using UnityEngine;

/// <summary>
/// The runner: its mount, and the flags that the skills set.
/// </summary>
public class CSRole : MonoBehaviour
{
	public CSMount Mount;
	public bool mIsInvincible;
	public float mVelocityScale = 1;
}
