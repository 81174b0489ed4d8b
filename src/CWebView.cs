using UnityEngine;

/// <summary>
/// The web page view over the menu; the back key hides it first.
/// </summary>
public class CWebView : MonoBehaviour
{
	public static CWebView instance;

	public bool isShow;

	void Awake()
	{
		instance = this;
	}

	public void HidWeb()
	{
		isShow = false;
	}
}
