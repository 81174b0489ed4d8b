using UnityEngine;

/// <summary>
/// The runner.
/// </summary>
public class CSRole : MonoBehaviour
{
	public CSMount Mount;
	public bool mIsInvincible;
	public float mVelocityScale = 1;
}
