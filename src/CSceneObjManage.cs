/*
 * Runs one game on a level read from XML resources. InitGame spawns the role and resets the chunk
 * cursor. Each running frame, Update turns the growth of CGameManage.distance into a leftward
 * shift of every tracked item, places chunks as the cursor nears the view's edge, and rolls for
 * special objects. Items report touches through SceneItemTriggerEvent, which updates the run's
 * counters, energy and skills. InitGame calls ClearGame itself, so the previous role, items and
 * child objects are destroyed first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// The scene manager of a run: the role, the level's chunks and items, the special objects, what
/// the role touches, and the controls.
/// </summary>
public class CSceneObjManage : MonoBehaviour
{
	public delegate void OnBonusScore(int score);

	public static CSceneObjManage instance;

	public CSRole roleTemplate;
	public CSceneItem[] itemTemplates;
	public CSSpecialObj[] specialTemplates;
	public CSSLadder ladderTemplate;
	public CIWUpgradeItem[] upgradeItems;

	public float roleX = 2;
	public float launchTime = 1;
	public float energyPerHit = 10;
	public int clownScore = 50;
	public int fireRingScore = 100;
	public float hoorayDrain = 20;
	public float dashDuration = 1;

	[HideInInspector]
	public CSRole role;
	public List<GameObject> itemList = new List<GameObject>();
	public OnBonusScore onBonusScore;
	public bool disableControl;

	private CDLevelData _level;
	private int _nodeIndex;
	private int _chunkCount;
	private float _nextChunkX;
	private float _lastDistance;
	private float _launch;
	private float _chalengeTime;
	private bool _hooray;
	private bool _held;
	private float[] _specialNext;

	void Awake()
	{
		instance = this;
		_level = Load<CDLevelData>("LevelData");
		List<CDLevelChunk> chunks = Load<List<CDLevelChunk>>("LevelChunks");
		// List.Find gives null for a name with no matching chunk, so such a name leaves null in
		// the list.
		_level.hoorayChunks = _level.hoorayChunksName.ConvertAll(n => chunks.Find(c => c.name == n));
		foreach (CDLevelNode node in _level.nodes)
		{
			node.chunks = node.chunksName.ConvertAll(n => chunks.Find(c => c.name == n));
		}
	}

	static T Load<T>(string name)
	{
		TextAsset asset = Resources.Load(name) as TextAsset;
		return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(asset.text));
	}

	float sceneRight
	{
		// The visible width of the orthographic camera in world units. orthographicSize is half
		// the view's height, so width = aspect × size × 2; 1280×720 with size 5 gives about 17.8.
		get { return Screen.width * (Camera.main.orthographicSize / Screen.height) * 2; }
	}

	public void InitGame()
	{
		ClearGame();
		CGameManage.instance.ResetRun();
		CGameManage.instance.gameState = EPlayState.PS_Launch;

		role = Instantiate(roleTemplate) as CSRole;
		role.gameObject.SetActive(true);
		role.transform.position = new Vector3(roleX, 0, 0);
		role.mVelocityScale = 1;

		_nodeIndex = 0;
		_chunkCount = 0;
		// The first chunk starts at the view's right edge, so the screen starts empty and fills
		// ahead from there.
		_nextChunkX = sceneRight;
		_lastDistance = 0;
		_launch = launchTime;
		_hooray = false;
		disableControl = false;
		// Each special kind is first rolled once the run passes its own distance, then again at
		// every further multiple of it.
		_specialNext = new float[specialTemplates.Length];
		for (int i = 0; i < specialTemplates.Length; i++)
		{
			_specialNext[i] = specialTemplates[i].distance;
		}
	}

	public void ClearGame()
	{
		if (role != null)
		{
			Destroy(role.gameObject);
		}
		role = null;
		foreach (GameObject item in itemList)
		{
			if (item != null)
			{
				Destroy(item);
			}
		}
		itemList.Clear();
		// The special objects and what they made beside them, such as the fly dog's warning icon.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
		CGameManage.instance.gameState = EPlayState.PS_Wait;
	}

	void Update()
	{
		CGameManage game = CGameManage.instance;
		if (role == null)
		{
			return;
		}
		// The launch lasts launchTime seconds. Only after it does CGameManage start adding
		// distance, since it counts only while running.
		if (game.gameState == EPlayState.PS_Launch)
		{
			_launch -= Time.deltaTime;
			if (_launch <= 0)
			{
				game.gameState = EPlayState.PS_Running;
			}
		}
		if (game.gameState != EPlayState.PS_Running)
		{
			return;
		}

		if (!disableControl)
		{
			// Holding the button calls InputTouchBegin every frame. Its release sends
			// InputTouchEnd once, tracked by _held.
			if (Input.GetMouseButton(0))
			{
				role.Mount.InputTouchBegin();
				_held = true;
			}
			else if (_held)
			{
				_held = false;
				role.Mount.InputTouchEnd(0, 0);
			}
		}

		// The world scrolls instead of the role, so every item moves left by the distance gained
		// since the last running frame.
		float dx = game.distance - _lastDistance;
		_lastDistance = game.distance;
		for (int i = itemList.Count - 1; i >= 0; i--)
		{
			GameObject item = itemList[i];
			if (item != null)
			{
				item.transform.position -= new Vector3(dx, 0, 0);
			}
			// Items destroyed elsewhere or past x = -1 leave the list. The backward loop keeps
			// RemoveAt from skipping entries.
			if (item == null || item.transform.position.x < -1)
			{
				Destroy(item);
				itemList.RemoveAt(i);
			}
		}

		_nextChunkX -= dx;
		// Chunks are placed until the cursor lies 2 units past the visible width, so content is
		// built just before it scrolls in.
		while (_nextChunkX < sceneRight + 2)
		{
			PlaceChunk(NextChunk());
		}

		for (int i = 0; i < specialTemplates.Length; i++)
		{
			CSSpecialObj template = specialTemplates[i];
			// The threshold advances only while the current node is within the template's district
			// range. Outside that range the kind waits, and is rolled as soon as the range is
			// reached.
			if (game.distance >= _specialNext[i] && _nodeIndex >= template.districtMin && _nodeIndex <= template.districtMax)
			{
				_specialNext[i] += template.distance;
				// rota is the chance per threshold; with 0.3, about three thresholds in ten spawn
				// one.
				if (Random.Range(0f, 1f) <= template.rota)
				{
					CSSpecialObj obj = Instantiate(template) as CSSpecialObj;
					obj.role = role;
					obj.lastDistrict = _nodeIndex;
					obj.transform.parent = transform;
					obj.gameObject.SetActive(true);
				}
			}
		}

		if (_hooray)
		{
			// Energy drains at hoorayDrain per second: a full 100 at 20 lasts 5 seconds, and then
			// hooray time ends.
			game.energy = Mathf.Max(0, game.energy - hoorayDrain * Time.deltaTime);
			_hooray = game.energy > 0;
		}
		if (game.isChalenge)
		{
			// When the ladder's time runs out, isChalenge turns false and NextChunk returns to the
			// node's plain random pick.
			_chalengeTime -= Time.deltaTime;
			game.isChalenge = _chalengeTime > 0;
		}
	}

	/// <summary>
	/// The next chunk of the current node; the node changes after its extractCount chunks.
	/// </summary>
	CDLevelChunk NextChunk()
	{
		CDLevelNode node = _level.nodes[_nodeIndex];
		CDLevelChunk chunk = CGameManage.instance.isChalenge ? node.GetNoTypeRandomChunk(EChunkType.Challenge) : node.chunks[Random.Range(0, node.chunks.Count)];
		// The last node never advances, so it repeats to the end of the run. With extractCount 3,
		// chunks 1 to 3 come from node 0 and the fourth from node 1.
		if (++_chunkCount >= node.extractCount && _nodeIndex < _level.nodes.Count - 1)
		{
			_nodeIndex++;
			_chunkCount = 0;
		}
		return chunk;
	}

	void PlaceChunk(CDLevelChunk chunk)
	{
		foreach (CDLeveItem data in chunk.items)
		{
			CSceneItem template = System.Array.Find(itemTemplates, t => t.itemType == data.type);
			CSceneItem item = Instantiate(template) as CSceneItem;
			// Item positions are relative to the chunk's start at the cursor.
			item.transform.position = CDVector3.vector3(data.position) + new Vector3(_nextChunkX, 0, 0);
			if (data.scale != null)
			{
				item.transform.localScale = CDVector3.vector3(data.scale);
			}
			item.triggerEvent = SceneItemTriggerEvent;
			item.gameObject.SetActive(true);
			itemList.Add(item.gameObject);
		}
		if (chunk.type == EChunkType.Challenge)
		{
			CSSLadder ladder = Instantiate(ladderTemplate) as CSSLadder;
			ladder.role = role;
			// InitLadder's result is the challenge time, counted down in Update.
			_chalengeTime = ladder.InitLadder(chunk.ladderNode);
			CGameManage.instance.isChalenge = true;
			ladder.transform.parent = transform;
			ladder.gameObject.SetActive(true);
		}
		// The cursor moves by chunk.param to where the next chunk starts.
		_nextChunkX += chunk.param;
	}

	/// <summary>
	/// Hooray time: a hooray chunk ahead, and the energy drains back to 0.
	/// </summary>
	public void EnterHoorayTime()
	{
		// The hooray chunk goes after any chunk already queued, and never nearer than the view's
		// right edge.
		_nextChunkX = Mathf.Max(_nextChunkX, sceneRight);
		PlaceChunk(_level.hoorayChunks[Random.Range(0, _level.hoorayChunks.Count)]);
		_hooray = true;
	}

	public void StartSpurt()
	{
		Upgrade(role.gameObject.AddComponent<CSSpurt>(), EUpgradeItemType.UT_Spurt);
	}

	public void UserShortDash()
	{
		// The cooldown is counted down by CGameManage.Update; a dash during it is ignored.
		if (CGameManage.instance.dashCoolingTime > 0)
		{
			return;
		}
		role.gameObject.AddComponent<CSSpurt>().SetDuration(dashDuration);
		CGameManage.instance.dashCoolingTime = CGameManage.instance.dashCoolingTimeMax;
	}

	public void RoleRevival()
	{
		CGameManage.instance.gameState = EPlayState.PS_Running;
		// The invincibility skill is added without Upgrade, so no bought level changes its
		// duration.
		role.gameObject.AddComponent<CSInvincible>();
	}

	/// <summary>
	/// What the role touched; nothing else counts.
	/// </summary>
	public void SceneItemTriggerEvent(CSceneItem item, Collider other)
	{
		if (role == null || other.gameObject != role.gameObject)
		{
			return;
		}
		CGameManage game = CGameManage.instance;
		switch (item.itemType)
		{
		case SceneItemType.Coin:
			// The increments go through the keyed properties: the get adds the key, and the set
			// subtracts it and re-keys.
			game.goldNum++;
			break;
		case SceneItemType.Clown:
			game.crashClowns++;
			Hit(clownScore);
			break;
		case SceneItemType.FireRing:
			game.crashFireRing++;
			Hit(fireRingScore);
			break;
		case SceneItemType.Magnet:
			AddSkill<CSAbsorbGold>(EEffectType.ET_AbsorbGold, EUpgradeItemType.UT_AbsorbGold);
			break;
		case SceneItemType.Invincible:
			AddSkill<CSInvincible>(EEffectType.ET_Invincible, EUpgradeItemType.UT_Invincible);
			break;
		case SceneItemType.Slow:
			AddSkill<CSSlow>(EEffectType.ET_Slow, EUpgradeItemType.UT_Slow);
			break;
		case SceneItemType.Enemy:
			if (!role.mIsInvincible)
			{
				game.gameState = EPlayState.PS_Death;
			}
			break;
		}

		CMusicManage.PlayOneShot(item.sound);
		if (item.effect != null)
		{
			GameObject effect = Instantiate(item.effect) as GameObject;
			effect.SetActive(true);
			effect.transform.position = item.transform.position;
			if (item.effectType == ESceneItemEffectType.SET_AtRole)
			{
				effect.transform.parent = role.transform;
				effect.transform.localPosition = Vector3.zero;
			}
		}
		item.isValid = false;
	}

	void Hit(int score)
	{
		CGameManage game = CGameManage.instance;
		// Energy is capped at energyMax: 95 + 10 with a max of 100 gives 100.
		game.energy = Mathf.Min(game.energyMax, game.energy + energyPerHit);
		game.bonusScore += score;
		if (onBonusScore != null)
		{
			onBonusScore(score);
		}
	}

	void AddSkill<T>(EEffectType type, EUpgradeItemType upgrade) where T : CSSkill
	{
		// A second pickup of the same skill replaces the running one, so its time restarts instead
		// of stacking.
		T skill = role.GetComponent<T>();
		if (skill != null)
		{
			skill.DestroyThis();
		}
		skill = role.gameObject.AddComponent<T>();
		skill.setHidDelegate(type, HidEffect);
		Upgrade(skill, upgrade);
		// The role needs a child named exactly as the effect type, such as ET_Slow. Without one,
		// FindChild gives null.
		role.transform.FindChild(type.ToString()).gameObject.SetActive(true);
	}

	/// <summary>
	/// A bought level sets the skill's duration from that level's first effect; level 0 keeps the
	/// skill's default.
	/// </summary>
	void Upgrade(CSSkill skill, EUpgradeItemType type)
	{
		int level = CGameData.instance.userData.upgradeItem[(int)type];
		foreach (CIWUpgradeItem item in upgradeItems)
		{
			if (item.type == type && level > 0)
			{
				// Level n reads itemData[n - 1], so level 2 uses itemData[1].effects[0]. Every
				// slot of that type applies, so the last one wins.
				skill.SetDuration(item.itemData[level - 1].effects[0]);
			}
		}
	}

	/// <summary>
	/// The role's child named for the effect type shows while its skill lasts.
	/// </summary>
	void HidEffect(EEffectType type)
	{
		role.transform.FindChild(type.ToString()).gameObject.SetActive(false);
	}
}
