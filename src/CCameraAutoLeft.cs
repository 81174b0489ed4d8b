using UnityEngine;

/// <summary>
/// Places an orthographic camera so world x = 0 lies on the screen's left edge.
/// </summary>
public class CCameraAutoLeft : MonoBehaviour
{
    private Camera _camera;
	// Use this for initialization
	void Start () {
        _camera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Half the visible width is Screen.width * size / Screen.height, e.g. 960 * 5 / 640 = 7.5.
        float a = _camera.orthographicSize / Screen.height;
        transform.position =  new Vector3(Screen.width * a, 0, transform.position.z);
	}
}
