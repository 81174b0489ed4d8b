using UnityEngine;

/// <summary>
/// What the role rides: held, it rises; let go, gravity brings it down, within the screen.
/// </summary>
public class CSMount : MonoBehaviour
{
	public float lift = 20;
	public float gravity = 15;
	public float bound = 3;

	private bool _touching;

	public void InputTouchBegin()
	{
		_touching = true;
	}

	public void InputTouchEnd(float x, float y)
	{
		_touching = false;
	}

	void Update()
	{
		if (!rigidbody.useGravity || CGameManage.instance.gameState != EPlayState.PS_Running)
		{
			return;
		}
		Vector3 v = rigidbody.velocity;
		v.y += (_touching ? lift : -gravity) * Time.deltaTime;
		Vector3 p = transform.position + v * Time.deltaTime;
		if (Mathf.Abs(p.y) > bound)
		{
			p.y = p.y > 0 ? bound : -bound;
			v.y = 0;
		}
		rigidbody.velocity = v;
		transform.position = p;
	}
}
