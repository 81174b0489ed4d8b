using UnityEngine;

/// <summary>
/// What the role rides: a held touch lifts it, gravity brings it down.
/// </summary>
public class CSMount : MonoBehaviour
{
	public void InputTouchEnd(float x, float y)
	{
	}
}
