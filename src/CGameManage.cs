using UnityEngine;

/// <summary>
/// The run's state. distance, crashClowns, crashFireRing, goldNum and energy are keyed values, which
/// CSecretKey re-keys.
/// </summary>
public class CGameManage : MonoBehaviour
{
	public static CGameManage instance;

	/// <summary>
	/// Real time of the last frame.
	/// </summary>
	public static float realDelTime;

	public EPlayState gameState = EPlayState.PS_Wait;

	public float energyMax = 100;
	public float dashCoolingTime;
	public float dashCoolingTimeMax = 5;
	public bool isChalenge;

	/// <summary>
	/// Run speed in world units a second, times the role's mVelocityScale.
	/// </summary>
	public float velocity = 5;

	public bool isPause
	{
		get { return gameState == EPlayState.PS_Pause; }
	}

	private float _distance;
	public float distance
	{
		get { return _distance + CSecretKey.secretkey; }
		set { _distance = value - CSecretKey.secretkey;

		if (!CSecretKey.isChange)
		{
			CSecretKey.Chanage(0);
		}
		}
	}

	private int _crashClowns;
	public int crashClowns
	{
		get { return _crashClowns + CSecretKey.secretkey; }
		set { _crashClowns = value - CSecretKey.secretkey;

		if (!CSecretKey.isChange)
		{
			CSecretKey.Chanage(0);
		}
		}
	}

	private int _crashFireRing;
	public int crashFireRing
	{
		get { return _crashFireRing + CSecretKey.secretkey; }
		set { _crashFireRing = value - CSecretKey.secretkey;

		if (!CSecretKey.isChange)
		{
			CSecretKey.Chanage(0);
		}
		}
	}

	private int _goldNum;
	public int goldNum
	{
		get { return _goldNum + CSecretKey.secretkey; }
		set { _goldNum = value - CSecretKey.secretkey;

		if (!CSecretKey.isChange)
		{
			CSecretKey.Chanage(0);
		}
		}
	}

	private float _energy;
	public float energy
	{
		get { return _energy + CSecretKey.secretkey; }
		set { _energy = value - CSecretKey.secretkey;

		if (!CSecretKey.isChange)
		{
			CSecretKey.Chanage(0);
		}
		}
	}

	void Awake()
	{
		instance = this;
		ResetRun();
	}

	/// <summary>
	/// Zeroes the run's keyed values under the current key.
	/// </summary>
	public void ResetRun()
	{
		int key = CSecretKey.secretkey;
		_distance = -key;
		_crashClowns = -key;
		_crashFireRing = -key;
		_goldNum = -key;
		_energy = -key;
		bonusScore = 0;
		dashCoolingTime = 0;
		isChalenge = false;
	}

	void Update()
	{
		realDelTime = Time.deltaTime;
		if (gameState != EPlayState.PS_Running || CSceneObjManage.instance.role == null)
		{
			return;
		}
		distance += velocity * CSceneObjManage.instance.role.mVelocityScale * Time.deltaTime;
		dashCoolingTime = Mathf.Max(0, dashCoolingTime - Time.deltaTime);
	}

	/// <summary>
	/// Bonus points of the run, from clowns and fire rings.
	/// </summary>
	public int bonusScore;

	public int GetScore()
	{
		return (int)CGameData.GetShowDistance(distance) + bonusScore;
	}

	public void GameOver()
	{
		gameState = EPlayState.PS_Over;
	}
}

public enum EPlayState
{
	PS_Wait,
	PS_Launch,
	PS_Running,
	PS_Pause,
	PS_Death,
	PS_UpgradeAnim,
	PS_Over
}
