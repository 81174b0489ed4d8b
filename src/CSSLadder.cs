/*
 * Monkey ladder that slides in from above, then runs its CLadderNode rows one after another.
 * Monkeys in enabled slots wind up and throw frisbees that fly left, and the ladder slides back
 * out after the last row. InitLadder must run before the show tween finishes, since it creates the
 * six monkeys and stores the rows that ReadyAttack and Update index. The tween calls StartAttack
 * when it finishes, and BaseDestroyThis after Back reverses it. Frisbees spawn from monkey
 * animation frame events and are tracked so OnDestroy can remove them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 猴梯
/// </summary>
public class CSSLadder : CSSpecialObj 
{
	/// <summary>
	/// 飞碟模板
	/// </summary>
	public Uni2DSprite frisbeeTemplate;

	/// <summary>
	/// 飞碟移动速度
	/// </summary>
	public float frisbeeVelocity;

	/// <summary>
	/// 猴子模板
	/// </summary>
	public Uni2DSprite monkeyTemplate;

	/// <summary>
	/// 猴子位置标记
	/// </summary>
	public Transform[] nodes;

	/// <summary>
	/// 扔飞碟声音
	/// </summary>
	public AudioClip throwSound;

	/// <summary>
	/// 猴子警告声音
	/// </summary>
	public AudioClip monkeyalertSound;

	/// <summary>
	/// 猴子准备特效
	/// </summary>
	public GameObject effectMonkey;

	/// <summary>
	/// 飞碟列表
	/// </summary>
	private List<CSceneItem> frisbees;


	void Start () 
	{
		_deltime = 0;

		// The same value as sceneRight; the ladder rests one unit in from it.
		float position = Screen.width*(Camera.main.orthographicSize/Screen.height)*2;

		Vector3 p = new Vector3(position-1,this.transform.localPosition.y,0);


		// Starts 7.11 units above its resting point p so the tween drops it into place.
		this.transform.localPosition = p+new Vector3(0,7.11f,0);

		_tweenShow = this.gameObject.AddComponent<TweenPosition>();
		_tweenShow.to = p;
		_tweenShow.from = this.transform.localPosition;
		_tweenShow.eventReceiver = this.gameObject;
		_tweenShow.callWhenFinished = "StartAttack";
		_tweenShow.Play(true);
		_tweenShow.duration = 0.7f;

	}

	private float _deltime;

	void Update () 
	{
		if(CGameManage.instance.isPause)
		{
			return;
		}

		if(_tweenShow.enabled==true)
		{
			return;
		}

		// After 1.5 s in a row, enabled monkeys switch to clip 1, once per row through _isFly.
		if(_deltime>1.5f&&_isFly==false)
		{
			_isFly=true;

			// Fixed at six slots, matching the monkeys InitLadder creates, so each row's isEnabels
			// needs at least six entries.
			for(int i=0;i<6;i++)
			{
				if(_ladderNodes[_currentIndex].isEnabels[i])
				{
					monkeys[i].spriteAnimation.Play(1);
				}
			}

		}

		_deltime+=Time.deltaTime;


		if(frisbees!=null)
		{

			for(int i=frisbees.Count-1;i>=0;i--)
			{
				CSceneItem item = frisbees[i];

				if(item!=null)
				{
					if(item.transform.position.x>-10)
					{
						// Frisbees stop moving once past world x -10 but stay in the list until
						// OnDestroy.
						item.transform.localPosition+=new Vector3(-frisbeeVelocity*Time.deltaTime,0,0);
					}
				}
			}


			// Rows advance every 1.8 s, but only after a frisbee has been thrown, since this check
			// sits inside the frisbees null test.
			if(_deltime>=1.8f)
			{

				_currentIndex++;

				// Past the last row no ReadyAttack resets _deltime, so Back is called once 3.6 s
				// have passed since the last row began.
				if(_currentIndex>=_ladderNodes.Length)
				{
					if(_deltime>=1.8f*2)
					{
						this.Back();
					}
				}
				else
				{
					this.ReadyAttack(_currentIndex);
				}
			}
		}
	}

	private TweenPosition _tweenShow;
	public void Back()
	{
		_tweenShow.Play(false);
		_tweenShow.callWhenFinished = "BaseDestroyThis";
	}

	void OnDestroy()
	{
		if(frisbees!=null)
		{
			for(int i=frisbees.Count-1;i>=0;i--)
			{
				CSceneItem item = frisbees[i];
				
				Destroy(item.gameObject);

			}
		}
	}

	/// <summary>
	/// 猴子保存列表
	/// </summary>
	private List<Uni2DSprite> monkeys = new List<Uni2DSprite>();

	/// <summary>
	/// 节点列表
	/// </summary>
	private CLadderNode[] _ladderNodes;


	private int _currentIndex;

	/// <summary>
	/// 初始化梯子
	/// </summary>
	/// <param name="nodes">Nodes.</param>
	public float InitLadder(CLadderNode[] nodes)
	{
		_ladderNodes = nodes;

		for(int i=0;i<6;i++)
		{
			CreateMonkey(i);
		}

		// Returns 1.6 plus 2 per row; 3 rows give 7.6.
		return 1.6f+2f*_ladderNodes.Length;
	}

	private void StartAttack()
	{
		ReadyAttack(0);
	}

	private bool _isFly;

	/// <summary>
	/// 准备攻击
	/// </summary>
	/// <param name="index">Index.</param>
	private void ReadyAttack(int index)
	{
		_currentIndex = index;
		
		_deltime = 0;

		if(index==0)
		{
			// The first row gets 0.7 s more before its throw, so it waits 2.2 s.
			_deltime -= 0.7f;
		}

		_isFly = false;

		// Enabled monkeys play clip 0 and get a marker effect named effect, which animationEvent
		// later finds and destroys; other slots play clip 2.
		for(int i=0;i<_ladderNodes[_currentIndex].isEnabels.Length;i++)
		{
			if(_ladderNodes[_currentIndex].isEnabels[i])
			{
				monkeys[i].spriteAnimation.Play(0);

				GameObject effect = Instantiate(effectMonkey) as GameObject;
				effect.transform.parent = monkeys[i].transform;
				effect.transform.localPosition = new Vector3(0.4f,-0.1f,0);
				effect.name = "effect";
			}
			else
			{
				monkeys[i].spriteAnimation.Play(2);
			}
		}

		CMusicManage.PlayOneShot(monkeyalertSound);

	}
	
	public void CreateMonkey(int index)
	{
		Uni2DSprite monkey = Instantiate(monkeyTemplate) as Uni2DSprite;
		
		monkey.spriteAnimation.onAnimationFrameEvent = animationEvent;
		monkey.spriteAnimation.onAnimationEndEvent = animationEndEvent;

		monkey.transform.parent = this.transform;
		monkey.transform.position = nodes[index].position;
		
		monkeys.Add(monkey);
	}

	private void animationEndEvent(Uni2DAnimationEvent a_rSpriteAnimation)
	{
		// After clip 1 ends the monkey goes to clip 2.
		if(a_rSpriteAnimation.clipIndex == 1)
		{
			a_rSpriteAnimation.spriteAnimation.Play(2);
		}
	}

	private void animationEvent (Uni2DAnimationFrameEvent a_rAnimationFrameEvent)
	{

		if(frisbees==null)
		{
			frisbees = new List<CSceneItem>();
		}

		// Each frame event throws one frisbee from the sprite that raised it.
		Uni2DSprite frisbee = Instantiate(frisbeeTemplate) as Uni2DSprite;
		frisbee.spriteAnimation.onAnimationFrameEvent = animationEvent;
		frisbee.transform.parent = this.transform.parent;
		frisbee.transform.position = a_rAnimationFrameEvent.spriteAnimation.Sprite.transform.position;
		CSceneItem item = frisbee.GetComponent<CSceneItem>();

		frisbees.Add(item);

		item.triggerEvent = CSceneObjManage.instance.SceneItemTriggerEvent;

		CMusicManage.PlayOneShot(throwSound);

		// Removes the marker ReadyAttack attached, so the wind-up effect ends when the throw frame
		// fires.
		Destroy(a_rAnimationFrameEvent.spriteAnimation.Sprite.transform.FindChild("effect").gameObject);
	}
}
