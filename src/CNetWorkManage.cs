using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// The network config and the ranking, from the game's web service at address.
/// </summary>
public class CNetWorkManage : MonoBehaviour
{
	public delegate void OnConfig(JsonData jsonData, string error);
	public delegate void OnRanking(CDPlayerInfo[] infos, int ranking);

	public static CNetWorkManage instance;

	/// <summary>
	/// The web service's address, a setting of the scene.
	/// </summary>
	public string address;

	void Awake()
	{
		instance = this;
	}

	public void GetNetWorkConfig(OnConfig callback)
	{
		CNetWorkWebservice.SendMsg("GetConfig", new Dictionary<string, string>(), delegate(string msg, string error)
		{
			JsonData json = null;
			if (string.IsNullOrEmpty(error))
			{
				try
				{
					json = JsonMapper.ToObject(msg);
				}
				catch (JsonException e)
				{
					error = e.Message;
				}
			}
			callback(json, error);
		}, false);
	}

	/// <summary>
	/// Sends the player's best result; the answer's rows come back, the player's own first when
	/// index is -1.
	/// </summary>
	public void RequestRanking(OnRanking callback, int index)
	{
		CUserData user = CGameData.instance.userData;
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("phone_id", user.deviceID);
		param.Add("nickname", user.nickname ?? string.Empty);
		param.Add("score", user.rankingList[0].score.ToString());
		param.Add("distance", user.rankingList[0].distance.ToString());
		param.Add("index", index.ToString());

		CNetWorkWebservice.SendMsg("ARanking", param, delegate(string msg, string error)
		{
			List<CDPlayerInfo> infos = new List<CDPlayerInfo>();
			int ranking = -1;
			if (string.IsNullOrEmpty(error))
			{
				try
				{
					JsonData json = JsonMapper.ToObject(msg);
					ranking = (int)json["ranking"];
					foreach (JsonData row in json["rows"])
					{
						CDPlayerInfo info = new CDPlayerInfo();
						info.ranking = (int)row["ranking"];
						info.nickname = (string)row["nickname"];
						info.score = (int)row["score"];
						info.distance = (int)row["distance"];
						infos.Add(info);
					}
				}
				catch (System.Exception e)
				{
					Debug.Log("RequestRanking:" + e.Message);
					infos.Clear();
				}
			}
			callback(infos.ToArray(), ranking);
		}, false);
	}
}
