using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Calls a method of the game's web service: the params posted as a form to address/method.
/// </summary>
public static class CNetWorkWebservice
{
	public delegate void OnResult(string msg, string error);

	/// <summary>
	/// With showBusy the busy indicator shows until the answer comes.
	/// </summary>
	public static void SendMsg(string method, Dictionary<string, string> param, OnResult callback, bool showBusy)
	{
		CNetWorkManage.instance.StartCoroutine(Send(method, param, callback, showBusy));
	}

	static IEnumerator Send(string method, Dictionary<string, string> param, OnResult callback, bool showBusy)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> p in param)
		{
			form.AddField(p.Key, p.Value);
		}
		if (showBusy)
		{
			CGameUI.instance.mJuhua.SetActive(true);
		}

		WWW www = new WWW(CNetWorkManage.instance.address + "/" + method, form);
		yield return www;

		if (showBusy)
		{
			CGameUI.instance.mJuhua.SetActive(false);
		}
		callback(www.text, www.error);
	}
}
