/*
 * Drives the in-game HUD by polling CGameManage's play state every frame and refreshing labels,
 * the energy bar, the head-start icon and the dash button from it. The same switch also handles
 * death and game end. On death it either opens the revive box or ends the game. At game end it
 * settles the result through CGameData, requests the online ranking and opens the level-up or
 * result panel, then sets the state to PS_Wait so that branch runs once. Revival spends item slot
 * 1 and falls back to CPay, whose callback retries the revival.
 */
using UnityEngine;

/// <summary>
/// CGameplay Input Panel - Game play 输入面板
/// </summary>
public class CIPGamePlay : MonoBehaviour 
{
	public CIPTutorial tutorial;                //舞台教学
	public UILabel distanceLabel;               //距离
	public UILabel scoreLabel;                  //分数
	public CIWCoin coinWidget;    //当前金币值
	public UILabel heartNumLabel;               //用户心复活数量
	public GameObject heartBox;                 //用户心复活按钮区
    public CIWCoin heartPrice;

    public GameObject userMe;
    public GameObject userHeadStartIcon;        //用户开头按钮图标
    public UISprite dashButton;                 //用户冲刺按钮图片
    public Animation dashDoneAnim;              //冲刺完成动作
    public float heartBoxDuration;              //心跳框始化时间
    /// <summary>
    /// Working countdown, copied from startIconDuration in Init and reduced each running frame; the
    /// head-start icon is hidden once it reaches zero, and using the head start sets it to zero at
    /// once.
    /// </summary>
    private float _heartBoxDuration;
	public float startIconDuration;             //始化时间
	private float _startIconDuration;

    public UILabel bonusScore;                          //奖励分数
    public CIWEnergyBar energyBar;                      //能量槽

    /// <summary>
    /// Blocks a second head-start use; PS_Launch clears it, so it allows one use per run.
    /// </summary>
    private bool isUserHeadStart = false;
    /// <summary>
    /// Revivals used this run; once it reaches 3 the death branch ends the game instead of offering
    /// the revive box. PS_Launch resets it.
    /// </summary>
    public float heartCount = 0;
    /// <summary>
    /// Dash cooling time from the previous running frame; a change from nonzero to zero plays the
    /// dash-done animation once. Because it starts at 3, a first running frame with no cooling also
    /// plays it.
    /// </summary>
    private float dashTime = 3.0f;

    void Start()
    {
        // SetDistance is called on the linked tutorial only when no CIPTutorial instance exists
        // yet.
        if (CIPTutorial.instance == null)
        {
            tutorial.SetDistance();
        }
		Init();
		// Plain assignment, so it replaces any handler already set on the scene manager.
		CSceneObjManage.instance.onBonusScore = BonusScore;
    }

    public void Init()
    {
        _startIconDuration = startIconDuration;

		userHeadStartIcon.SetActive(true);

        // Value 0 and state 0 put the bar in the normal state that the running branch of Update
        // moves out of.
        energyBar.SetValue(0);
        energyBar.SetState(0);

    }

    //测试计分器
    void Update()
    {
        // Nothing is updated until a CGameManage instance exists.
        if (CGameManage.instance != null)
        {
            switch (CGameManage.instance.gameState)
            {
                // Shows the final launch-time numbers and resets the per-run dash, revival and
                // head-start state before running begins.
                case EPlayState.PS_Launch:             //启动
                    distanceLabel.text = CGameData.GetShowDistance(CGameManage.instance.distance).ToString("0");
                    scoreLabel.text = CGameManage.instance.GetScore().ToString();
                    coinWidget.SetNumber(CGameManage.instance.goldNum);
				    userHeadStartIcon.SetActive(false);
                    dashButton.fillAmount = 0;
                    heartCount = 0;
                    isUserHeadStart = false;
                    break;
                case EPlayState.PS_Running:            //运行
                    if (energyBar != null)
                    {
                        // Bar value is the fraction of full energy, e.g. energy 30 of max 120
                        // gives 0.25.
                        energyBar.SetValue(CGameManage.instance.energy / CGameManage.instance.energyMax);
                        // State 1 is entered only on the frame energy is exactly full, and
                        // entering it starts hooray time, so that call happens once per fill.
                        if (CGameManage.instance.energy == CGameManage.instance.energyMax && energyBar.barState != 1)
                        {
                            CSceneObjManage.instance.EnterHoorayTime();
                            energyBar.SetState(1);
                        }

                        // Leaves state 1 when the bar has drained to 0.1 or less, and leaves state
                        // -1 once the challenge has ended.
                        if ((energyBar.barState == 1 && energyBar.barValue <= 0.1f) ||
                            (energyBar.barState == -1 && !CGameManage.instance.isChalenge))
                        {
                            energyBar.SetState(0);
                        }

                        // A challenge always forces state -1; this check runs after the reset
                        // above, so the challenge state wins within a frame.
                        if (energyBar.barState != -1 && CGameManage.instance.isChalenge)
                        {
                            energyBar.SetState(-1);
                        }
                        

                    }
                    scoreLabel.text = CGameManage.instance.GetScore().ToString();  
                    distanceLabel.text = CGameData.GetShowDistance(CGameManage.instance.distance).ToString("0");
                    coinWidget.SetNumber(CGameManage.instance.goldNum);

                    _startIconDuration -= Time.deltaTime;
                    
                    // The icon stays visible only while the countdown is positive and at least one
                    // slot-0 item remains.
                    if(_startIconDuration <= 0 || CGameData.instance.userData.GetItemCount(0) <= 0)
                    {
                        userHeadStartIcon.SetActive(false);
                    }
                    else
                    {
                        userHeadStartIcon.SetActive(true);
                    }

                    // Cooling 1 of max 4 gives fill 0.75; at cooling 0 the fill would be 1, which
                    // is shown as 0 (empty).
                    float current = 1 - CGameManage.instance.dashCoolingTime/CGameManage.instance.dashCoolingTimeMax;
                    dashButton.fillAmount = (current == 1) ? 0 : current;

                    // Detects the moment cooling finishes by comparing with the previous frame's
                    // value stored in dashTime below.
                    if (dashTime != 0 && CGameManage.instance.dashCoolingTime == 0)
                    {
                        dashDoneAnim.Rewind();
                        dashDoneAnim.Play();
                        dashButton.fillAmount = 0;
                    }

                    dashTime = CGameManage.instance.dashCoolingTime;

                    //*************** test
                    if (Input.GetKeyDown(KeyCode.Space))
                    {
                        OnUserShortDash();
                    }


                    break;
                case EPlayState.PS_Pause:               //暂停
                    // Resumes as soon as the pause panel has been hidden by something else.
                    if (!CGameUI.instance.FindPanelByType(EPanel.PT_Game_Pause).gameObject.activeSelf)
                    {
                        OnRecover();
                    }
                    break;
                case EPlayState.PS_Death:               //死亡
                    // The decision is made only while the revive box is hidden, so once it is
                    // shown it waits for the player's choice.
                    if (!heartBox.activeSelf)
                    {
                        int count = CGameData.instance.userData.GetItemCount(1);
                        // Game over without offer when there are no revive items and fewer than 25
                        // diamonds, or after 3 revivals this run.
                        if ((count == 0 && CGameData.instance.userData.coin_Diamond < 25) || heartCount >= 3)
                        {
                            OnNotUseRevival();
                        }
                        else
                        {
                            heartBox.SetActive(true);
                            heartBox.animation.Rewind();
                            heartBox.animation.Play();
                            heartNumLabel.text = "X" + count.ToString();
                        }

                    }
                    break;
                case EPlayState.PS_UpgradeAnim:         //升级动画
                // PS_UpgradeAnim falls through into PS_Over, so both run the same settlement.
                case EPlayState.PS_Over:                //结束 - 断了，继续往下走
                    // Settles the run and returns a 0-based rank, shown as rank + 1.
                    int rank = CGameData.instance.GameClearing();

                    //提交网络数据
                    if (CGameData.instance.isNetWork)
                    {
                        // The reply comes back later in OnRequestResult, which fills or clears the
                        // rank shown on the result panel.
                        CNetWorkManage.instance.RequestRanking(OnRequestResult, -1);
                    }

                    //是否要显示升级动画
					
                    if (CheckIsShowUpgradeAnim())
                    {
                        // The result panel is not opened here, but its rank label is set so it is
                        // ready after the level-up panel.
                        CIPGameResult gameResult = CGameUI.instance.FindPanelByType(EPanel.PT_Game_Over) as CIPGameResult;
                        if (gameResult != null)
                        {
                            gameResult.rankLabel.text = (rank + 1).ToString();
                        }
                        
                        CGameUI.instance.GoToPanelFromGame(EPanel.PT_Game_LevelUP);
                    }
                    else
                    {
                        //游戏结果
                        CIPGameResult result = CGameUI.instance.GoToPanelFromGame(EPanel.PT_Game_Over) as CIPGameResult;
                        if (result != null)
                        {
                            // Offline the local rank is shown at once; online the label is emptied
                            // and the spinner shown until OnRequestResult replies.
                            if(!CGameData.instance.isNetWork)
                            {
                                result.rankLabel.text = (rank + 1).ToString();
                            }
                            else
                            {
                                result.rankLabel.text = string.Empty;
                                result.rankJuhua.SetActive(true);
                            }
                        }
                        
                        // Starts the entry animation of whichever panel is current after the
                        // switch.
                        ActiveAnimation animation = CUIPanel.currentPanel.GetComponent<ActiveAnimation>();

                        if (animation != null)
                        {
                            animation.enabled = true;
                        }
                    }

                    // Moving to PS_Wait stops this branch from settling the game again on the next
                    // frame.
                    CGameManage.instance.gameState = EPlayState.PS_Wait;
                    break;
            }
        }
    }

    /// <summary>
    /// Handles the ranking reply: an empty array is treated as failure, with a tooltip and a "-"
    /// rank; otherwise the first entry's ranking is shown and the spinner hidden.
    /// </summary>
    void OnRequestResult(CDPlayerInfo[] infos, int ranking)
    {
        CIPGameResult result = CGameUI.instance.FindPanelByType(EPanel.PT_Game_Over) as CIPGameResult;
        
        if (infos.Length == 0)
        {
            CGameUI.instance.pTooltip.ShowBox("更新排名失败，请确认网络是否连接!", null, "确定");
            if (result != null)
            {
                result.rankLabel.text = "-";
                result.rankJuhua.SetActive(false);
            }
            return;
        }

        if (result != null)
        {
            result.rankLabel.text = infos[0].ranking.ToString();
            result.rankJuhua.SetActive(false);
        }
    }

    /// <summary>
    /// 奖励分数
    /// </summary>
    /// <param name="score"></param>
    void BonusScore(int score)
    {
        // Concatenating string.Empty turns the int into its text.
        bonusScore.text = score + string.Empty;
		
		// Replays the animation on the label's parent, so the label must sit under an object that
		// has an Animation.
		GameObject target = bonusScore.transform.parent.gameObject;
		target.animation.Rewind();
		target.animation.Play();
    }

    /// <summary>
    /// 根据得到的任务数量，判断是否需要弹升级动画
    /// </summary>
    /// <returns></returns>
    bool CheckIsShowUpgradeAnim()
    {
        // True when any of the three missions is done now but not yet recorded as done in the user
        // data.
        for (int i = 0; i < 3; i++)
        {
            if (CGameData.instance.CheckIsMissionIsDone(i) && !CGameData.instance.userData.missionIsDone[i])
            {
                return true;
            }
        }
        return false;
    }

    public void OnRecover()
    {
        // Resumes play and clears the UI panel stack target with PT_NONE.
        CGameManage.instance.gameState = EPlayState.PS_Running;
        CGameUI.instance.GoToPanel(EPanel.PT_NONE);
    }

    void OnPause()
    {
        // Only a running game can be paused; other states leave the pause panel alone.
        if (CGameManage.instance.gameState != EPlayState.PS_Running)
            return;

        if (CGameManage.instance != null)
            CGameManage.instance.gameState = EPlayState.PS_Pause;
		
        CUIPanel panel = CGameUI.instance.FindPanelByType(EPanel.PT_Game_Pause);
        panel.ShowPanel();
		// Moves the shown pause panel to the parent's origin so it is on screen.
		panel.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 玩家瞬间开头，只能使用一次
    /// </summary>
    void OnUserHeadStart()
    {
		// Requires a slot-0 item and no earlier use this run.
		if (CGameData.instance.userData.GetItemCount(0) <= 0 || isUserHeadStart)
			return;
		
        // Zeroing the countdown makes Update hide the icon from the next frame on.
        _startIconDuration = 0;

        isUserHeadStart = true;

		CGameData.instance.userData.AddItemCount(0,-1);
        Umeng.Analytics.Event("useItem", "GT_SIG_HeadDash");

		userHeadStartIcon.SetActive(false);
		CSceneObjManage.instance.StartSpurt();
    }

    /// <summary>
    /// 不使用道具复活
    /// </summary>
    void OnNotUseRevival()
    {
        // Hides the box before ending the game so the death branch does not reopen it.
        heartBox.SetActive(false);
        CGameManage.instance.GameOver();
    }

    void PayRevive()
    {
        CPay.Instance.Pay(EPayType.RevivePacks,OnPayResult);
    }
    void OnPayResult(bool isOK, EPayType type, string mark)
    {
        // Only a successful revive-pack purchase continues; a failure or other type leaves the
        // revive box open.
        if (type == EPayType.RevivePacks && isOK)
        {

            CGameUI.instance.AddPropItem(EGoodsType.GT_SIG_HeartReviver5);
            // Retries the revival, which spends one item only if the slot-1 count is now above
            // zero.
            OnUserResurgence();
        }
    }

    void OnUserResurgence()
    {
        bool useSucceed = false;
        // Spends a slot-1 item if one exists; otherwise starts a purchase and leaves the box open
        // until the purchase callback runs.
        if ( CGameData.instance.userData.GetItemCount(1) > 0)
        {
            useSucceed = true;
			CGameData.instance.userData.AddItemCount(1,-1);
            Umeng.Analytics.Event("useItem", "GT_SIG_HeartReviver");
        }
        else
        {
            PayRevive();
        }

        if (useSucceed)
        {
            // Counts toward the limit of 3 revivals checked in the death branch.
            heartCount ++;
            heartBox.SetActive(false);
            CSceneObjManage.instance.RoleRevival();
        }

    }


    void OnApplicationPause(bool ispause)
    {
        if (ispause)
        {
            // Only the pausing side is handled; resuming is left to the pause panel.
            OnPause();
        }
    }


	/// <summary>
	/// 用户短冲
	/// </summary>
	void OnUserShortDash()
	{
		CSceneObjManage.instance.UserShortDash();
	}
}
