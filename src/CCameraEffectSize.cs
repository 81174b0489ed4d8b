using UnityEngine;

/// <summary>
/// Eases the camera's orthographicSize to `to`.
/// </summary>
public class CCameraEffectSize : MonoBehaviour
{
	public float to;
	public float speed = 3;

	private Camera _camera;

	void Awake()
	{
		_camera = GetComponent<Camera>();
		to = _camera.orthographicSize;
	}

	void Update()
	{
		_camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, to, Time.deltaTime * speed);
	}
}
