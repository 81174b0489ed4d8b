/*
 * Drives the menu UI from one scene object: it switches panels, keeps the top bar and sound
 * setting in step each frame, and runs the shop flows. A purchase stores its item in
 * _currentGoodsItem and opens a confirmation box or a payment call. A callback then finishes it by
 * writing CGameData.instance.userData, playing effects and saving. GetState decodes goods codes by
 * numeric range (300s missiles, 400s clothing, 500–999 buddies), and the unlock, pay and equip
 * methods use the same arithmetic. StartGame and GoToPanelFromGame switch between the menu and a
 * run by swapping the HUD, music and camera size.
 */
using UnityEngine;
using System;
using LitJson;
[AddComponentMenu("Script/CGameUI")]
public class CGameUI : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so the last instance to wake is the one other scripts reach through it.
	/// </summary>
	public static CGameUI instance;
	public UICamera uiCamera;

	[SerializeField]
	public CUIPanel[] panels;

	public CITGunpowderInfo pTopInfo;
	public CIPGamePlay gamePlayUI;
	public GameObject mJuhua;

	public CIPSelectBuddies pPopSelectBuddies;
	public CIWTooltipBox pPopBox;
	public CUIMessageBox pTooltip;

	public string[] buddiesSpriteName;

	public EPanel defaultPanel;

	public CUISwitch soundSwitch;

	public AnimationClip buyItemAnim;
	public GameObject unlockEffect;

	public GameObject inputName;

	public GameObject activityPage;
	public GameObject[] goVoucherCenter;


	public AudioClip backgroundMusic;
	public AudioClip gameBackgroundMusic;

	public AudioClip audioClip_Buy;
	public AudioClip audioClip_Unlock;
	public AudioClip audioClip_Equip;

	public float musicfadeTime = 0.5f;

	/// <summary>
	/// The goods item a pending box or payment acts on; set before the box opens and read later by
	/// OnUnlockCallBack, OnPayResult and PlayBuyAnimation.
	/// </summary>
	private CIWGoodsItem _currentGoodsItem;

	/// <summary>
	/// Index into goVoucherCenter chosen by the last prompt: 0 for fuel, 1 for gold, 2 for diamond;
	/// static, so shared across instances.
	/// </summary>
	static int gotoVoucherCenter = 0;
	void Awake()
	{
		instance = this;

        // The screen stays on while the menu is open.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.targetFrameRate = 60;
	}

	void Start () {
		Resources.UnloadUnusedAssets ();

		GoToPanel(defaultPanel);
		CITGunpowderInfo.instance = pTopInfo;

		CMusicManage.instance.PlayMusic (backgroundMusic, 0);

		soundSwitch.isOn = CGameData.instance.userData.soundOnoff;
		// The stored value is inverted right after it is copied to the switch, so the first Update
		// sees a mismatch and applies the setting through CMusicManage.SoundSwitch.
		CGameData.instance.userData.soundOnoff = !soundSwitch.isOn;

		// With network on and no nickname yet, the name box opens and the config fetch waits for
		// OnSubmitName; otherwise the config is fetched now.
		if (string.IsNullOrEmpty (CGameData.instance.userData.nickname) && CGameData.instance.isNetWork) {
			inputName.SetActive(true);
		} 
		else if (CGameData.instance.isNetWork) {
			CNetWorkManage.instance.GetNetWorkConfig (OnNetWorkConfig);
		}

	}

	public  void OnNetWorkConfig( JsonData jsonData , string error)
	{
		// The whole config is kept in CGameData; a request error turns network mode off.
		if (string.IsNullOrEmpty (error)) {
			string isNet = (string)jsonData["isNet"];
			CGameData.instance.netWorkConfig = jsonData;

			// Only a leading "1" turns network mode on and starts the activity login; "1" or "10"
			// do, "0" does not.
			if(isNet.Substring(0,1) == "1"){
				CGameData.instance.isNetWork = true;
				CActivityManage.instance.Login();
			}else{
				CGameData.instance.isNetWork = false;
			}
		} else {
			CGameData.instance.isNetWork = false;
		}
	}

	public void OnSubmitName(string inputString)
	{
		// Empty input leaves the name box open and saves nothing.
		if (string.IsNullOrEmpty (inputString)) {
			return;
		}

		CGameData.instance.userData.nickname = inputString;
		inputName.SetActive (false);

		CGameData.instance.SaveUser ();

		if (CGameData.instance.isNetWork) {
			CNetWorkManage.instance.GetNetWorkConfig (OnNetWorkConfig);
		}
	}
	public void OpenMoreGame()
	{
		// Calls OpenURL on the current Android activity through the Java bridge; the using blocks
		// dispose both Java references.
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
				jo.Call("OpenURL", "http://wapgame.189.cn");
			}
		}
	}

	public void ShowMianZe()
	{
		// Shows a fixed disclaimer text with one close button and no callback.
		pTooltip.ShowBox ("    在中国大陆本游戏的版权归示例软件工作室和样例游戏工作室所有，游戏中的文字、图片等内容均为游戏版权所有者的个人态度立场，中国电信对此不承担任何法律责任。",null, "关闭" );
	}

	void Update(){

		// The first active panel in array order becomes current, which also catches panels turned
		// on without GoToPanel.
		foreach (CUIPanel panel in panels) {
			if(panel.gameObject.activeSelf){
				if(CUIPanel.currentPanel != panel){
					SetCurrentPanel(panel);
				}
				break;
			}
		}

		// Applies a switch change once: the stored value is updated first, then sound is toggled
		// to match it.
		if (soundSwitch.isOn != CGameData.instance.userData.soundOnoff) {
			CGameData.instance.userData.soundOnoff = soundSwitch.isOn;
			CMusicManage.SoundSwitch(CGameData.instance.userData.soundOnoff);
		}

		// An open web view is closed first and nothing else happens that frame; no quit box opens
		// while mJuhua is active.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if(CWebView.instance.isShow){
				CWebView.instance.HidWeb();
				return;
			}
			if(!mJuhua.activeSelf){
				int nextUnlock = CGameData.instance.GetBuddieNextUnLock();
				// A result of -1 picks the quit2 text with confirm and close buttons; any other
				// value puts that buddy's name in place of XXX, with only a confirm button.
				if(nextUnlock == -1){
				    pTooltip.ShowBox(Localization.instance.Get("quit2"),OnQuitCallBack,Localization.instance.Get("sure"),Localization.instance.Get("close"));
				} else {
					string msg = Localization.instance.Get("quit");
					msg = msg.Replace("XXX",CGameData.GetBuddieName((EBuddiesType)nextUnlock));
					pTooltip.ShowBox(msg, OnQuitCallBack, Localization.instance.Get("sure"));
				}
			}
		}
	}

	void SetCurrentPanel(CUIPanel panel){
		CUIPanel.currentPanel = panel;

		RefreshTop ();
	}

	public string GetBuddiesSpriteName(EBuddiesType type){
		// BT_Rocket has no sprite; other types index buddiesSpriteName by enum value, so the array
		// must follow EBuddiesType order.
		if (type == EBuddiesType.BT_Rocket) {
			return string.Empty;
		}
		return buddiesSpriteName[(int)type];
	}

	public CUIPanel FindPanelByType(EPanel type){
		foreach (CUIPanel panel in panels) {
			if(panel.panelType == type){
				return panel;
			}
		}
		return null;
	}

	public CUIPanel GoToPanel(EPanel type){

		CUIPanel panel = null;

		// PT_NONE only hides the current panel, if there is one, and returns null.
		if (type == EPanel.PT_NONE && CUIPanel.currentPanel != null) {
			Debug.Log(CUIPanel.currentPanel.panelType);
			CUIPanel.currentPanel.HidPanel();
		} else if (type != EPanel.PT_NONE) {
			// HidPanel records the old panel in CUIPanel.oldPanels and clears currentPanel, so the
			// ShowPanel call below has nothing left to hide; an unknown type shows nothing and
			// returns null.
			if(CUIPanel.currentPanel != null){
				CUIPanel.currentPanel.HidPanel();
			}
			
			panel = FindPanelByType(type);
			if(panel != null){
				panel.ShowPanel();
			}
		}

		// Runs on every path, including PT_NONE, so the top bar follows the HUD state.
		RefreshTop ();
		return panel;
	}

	public void RefreshTop()
	{
		// The top bar shows on every panel but those of a run, while its HUD is on.
		pTopInfo.gameObject.SetActive (!gamePlayUI.gameObject.activeSelf);
	}

	/// <summary>
	/// Fuel is cast to int for display, so a fractional value such as 12.7 shows as 12; any type
	/// but gold or diamond falls through to fuel.
	/// </summary>
	public string GetDataLabel(ELabelType type){
		switch (type) {
		case ELabelType.LT_Gold:
			return CGameData.instance.userData.coin_Gold.ToString();
		case ELabelType.LT_Diamond:
			return CGameData.instance.userData.coin_Diamond.ToString();
		default:
			return ((int)CGameData.instance.userData.fuel).ToString();
		}
	}

	public void ShowSelectBuddies()
	{
		pPopSelectBuddies.gameObject.SetActive (true);
	}

	public EGoodsState GetState(EGoodsType item)
	{
		// Codes above 999 or below 300 report GS_NoBuy.
		if ((int)item > 999) {
			return EGoodsState.GS_NoBuy;
		}

		if ((int)item >= 500) {
			// Code 523 gives type 23/10 = 2 and level 23%10+1 = 4; it counts as unlocked once
			// buddy 2's stored level is 4 or more.
			int type = ((int)item - 500) / 10;
			int level = ((int)item - 500) % 10 + 1;
			EGoodsState state = EGoodsState.GS_Lock;
			if (CGameData.instance.userData.buddiesLv[type] >= level ) {
				state = EGoodsState.GS_UnEquit;
			}

			// Equipped needs all three: unlocked, this level selected for the buddy, and that
			// buddy selected.
			if(state == EGoodsState.GS_UnEquit && CGameData.instance.userData.buddiesSelectType[type] == level && ((int)CGameData.instance.userData.selectBuddie == type)){
				state = EGoodsState.GS_Equit;
			}
			return state;
		} else if ((int)item >= 400) {

			// Clothing and missiles keep a stored state per item, indexed by code minus 400 or
			// minus 300.
			return CGameData.instance.userData.clothing[(int)item - 400];
			
		} else if ((int)item >= 300) {
			
			return CGameData.instance.userData.missiles[(int)item - 300];
			
		}
		
		return EGoodsState.GS_NoBuy;
		
	}

	public void OnBuyUpgrade(CIWUpgradeItem item)
	{
		// The current level is read before paying and indexes itemData for the next step's price;
		// it rises only when the gold payment succeeds.
		int level = CGameData.instance.userData.upgradeItem[(int)item.type];
		
		CMusicManage.PlayOneShot (audioClip_Buy);
		if (CGameData.instance.Payed (ECoin.CT_Gold, item.itemData[level].price)) {
			CGameData.instance.userData.upgradeItem[(int)item.type]++;
			Debug.Log("Upgrade:" + item.type +"succeed!");
		} else {
			OnOutOfMoney(ECoin.CT_Gold);
			Debug.Log("Upgrade:" + item.type +"fail!");
		}
	}

	public void OnUnLockGoods(CIWGoodsItem item)
	{
		CMusicManage.PlayOneShot (audioClip_Unlock);

		// The unlock box uses the item's own price and coin; its answer arrives in
		// OnUnlockCallBack, which reads _currentGoodsItem.
		pPopBox.UnlockTooltip (item.lockDescribe, item.itemSprite.spriteName, item.unLockprice.type, item.unLockprice.number, OnUnlockCallBack);
		_currentGoodsItem = item;
	}

	private void OnUnlockCallBack(int btnIndex)
	{
		// Button 0 confirms; any other button closes the box with no change.
		if (btnIndex == 0) {

			if (CGameData.instance.Payed (_currentGoodsItem.unLockprice.type, _currentGoodsItem.unLockprice.number)) {

				// A buddy only gets its stored level raised; clothing and missiles are marked
				// owned and then equipped at once.
				switch (CGameData.GetTypeForGoods (_currentGoodsItem.type)) {
				case EItemTypeForGoods.ITF_Buddies:
					int type = ((int)_currentGoodsItem.type - 500) / 10;
					int level = ((int)_currentGoodsItem.type - 500) % 10 + 1;
					CGameData.instance.userData.buddiesLv [type] = level;
					break;
				case EItemTypeForGoods.ITF_Clothing:
					CGameData.instance.userData.clothing [(int)_currentGoodsItem.type - 400] = EGoodsState.GS_UnEquit;
					OnEquitGoods (_currentGoodsItem);
					break;
				case EItemTypeForGoods.ITF_Missiles:
					CGameData.instance.userData.missiles [(int)_currentGoodsItem.type - 300] = EGoodsState.GS_UnEquit;
					OnEquitGoods (_currentGoodsItem);
					break;
				}

				Umeng.GA.Buy (_currentGoodsItem.type.ToString (), 1, _currentGoodsItem.unLockprice.number);


				Debug.Log ("unlock succeed!!" + _currentGoodsItem.type);


				// The effect is parented to the sprite's parent, then the item plays the buy
				// animation.
				NGUITools.AddChild (_currentGoodsItem.itemSprite.transform.parent.gameObject, unlockEffect);
				PlayBuyAnimation ();
			} else {
				OnOutOfMoney (_currentGoodsItem.unLockprice.type);
				Debug.Log ("unlock fail!!" + _currentGoodsItem.type);
			}
		} else {
						
		}
	}

	public void OnBuyGoods(CIWGoodsItem item)
	{
		CMusicManage.PlayOneShot(audioClip_Buy);

		_currentGoodsItem = item;

		// RMB-priced goods go to CPay with a pay type mapped from the diamond pack, and unmapped
		// codes keep Diamond_1; other coins get a confirmation box first.
		if (_currentGoodsItem.price.coinType == ECoin.CT_RMB) {
			Debug.Log(_currentGoodsItem.type);
			EPayType type = EPayType.Diamond_1;
			switch(_currentGoodsItem.type)
			{
			case EGoodsType.GT_SIG_Diamond100 :
				type = EPayType.Diamond_1;
				break;
			case EGoodsType.GT_SIG_Diamond220 :
				type = EPayType.Diamond_2;
				break;
			case EGoodsType.GT_SIG_Diamond460 :
				type = EPayType.Diamond_3;
				break;
			case EGoodsType.GT_SIG_Diamond960 :
				type = EPayType.Diamond_4;
				break;
			}
			CPay.Instance.Pay(type,OnPayResult);
		} else {
			pPopBox.BuyGoodsTooltip (item.itemSprite.spriteName,item.price.coinType, item.price.price, OnBuyCallBack);
		}
	}

	/// <summary>
	/// A pay type other than None grants the matching package; None grants _currentGoodsItem by its
	/// goods type. Both success paths play the buy animation and save.
	/// </summary>
	public void OnPayResult(bool isOK,EPayType type , string mark){

		// mJuhua, which OnSureBuyRMB shows while a payment runs, is hidden on every result.
		mJuhua.SetActive(false);

		if(isOK){

			if(type != EPayType.None){
				switch(type){
				case EPayType.Diamond_1:	AddPropItem(EGoodsType.GT_SIG_Diamond100);break;
				case EPayType.Diamond_2:	AddPropItem(EGoodsType.GT_SIG_Diamond220);break;
				case EPayType.Diamond_3:	AddPropItem(EGoodsType.GT_SIG_Diamond460);break;
				case EPayType.Diamond_4:	AddPropItem(EGoodsType.GT_SIG_Diamond960);break;
				case EPayType.SupperSnacks:
					// Sets hunger to 120 on each of the first four pets that have been built;
					// unbuilt pets are skipped.
					for(int i = 0 ; i < 4 ; i++){
						CCultivateData.CCPet pet = CGameData.instance.userData.cultivateData.pets[i];
						if(pet.lv != E_CCPetLv.CCL_NoBuild){
							pet.hunger = 120;
						}
					}
					break;
				case EPayType.SpurtPacks:
					AddPropItem(EGoodsType.GT_SIG_HeadDask5);
					break;
				case EPayType.RevivePacks:
					AddPropItem(EGoodsType.GT_SIG_HeartReviver5);
					break;
				case EPayType.UpLevel_1:
				case EPayType.UpLevel_2:
				case EPayType.UpLevel_3:
				case EPayType.UpLevel_4:
				case EPayType.UpLevel_5:
					// The title is read before LevelUP, so lv + 1 is the level being reached; lv 3
					// shows level 4.
					CTitleData title = CGameData.instance.GetCurrentTitleData();
					string msg = "[fff6c0]恭喜您升到"+(title.lv + 1)+"级，并领取以下奖励:[-]";
					msg += "\n获得: [ff9f2c]金币[-] x"+title.awardGold;
					for(int i = 0 ; i < title.awards.Length;i++){
						// A 20-diamond award gets its own line; any other award is listed by name
						// as an unlock.
						if(title.awards[i] == EGoodsType.GT_SIG_Diamond20){
							msg += "\n获得: [ff9f2c]钻石[-] x20";
							continue;
						} 
						msg += "\n解锁: [ff9f2c]";
						switch(CGameData.GetTypeForGoods(title.awards[i])){
						case EItemTypeForGoods.ITF_Clothing:
							msg += CAConfig.GetPropNameByType(300 + ((int)title.awards[i] - 400));
							break;
						case EItemTypeForGoods.ITF_Missiles:
							msg += CAConfig.GetPropNameByType(400 + ((int)title.awards[i] - 300));
							break;
						}
						msg += "[-]";
					}

					CGameData.instance.LevelUP();
				
					pTooltip.ShowBox(msg ,null,Localization.instance.Get("sure"));
					break;
				}
			} else {
				switch(CGameData.GetTypeForGoods(_currentGoodsItem.type)){
				case EItemTypeForGoods.ITF_Buddies:
					int buddie = ((int)_currentGoodsItem.type - 500) / 10;
					int level = ((int)_currentGoodsItem.type - 500) % 10 + 1;
					CGameData.instance.userData.buddiesLv[buddie] = level;
					break;
				case EItemTypeForGoods.ITF_Clothing:
					CGameData.instance.userData.clothing[(int)_currentGoodsItem.type - 400] = EGoodsState.GS_UnEquit;
					OnEquitGoods(_currentGoodsItem);
					break;
				case EItemTypeForGoods.ITF_Missiles:
					CGameData.instance.userData.missiles[(int)_currentGoodsItem.type - 300] = EGoodsState.GS_UnEquit;
					OnEquitGoods(_currentGoodsItem);
					break;
				case EItemTypeForGoods.ITF_Prop:
					AddPropItem(_currentGoodsItem.type);
					break;
				}

				Umeng.GA.Buy(_currentGoodsItem.type.ToString(),1,_currentGoodsItem.price.price);
			}

			PlayBuyAnimation ();
			CGameData.instance.SaveUser ();
		} else if (type == EPayType.None) {
			Debug.Log("OnBuy:" + _currentGoodsItem.type + "fail!");
			OnOutOfMoney(_currentGoodsItem.price.coinType);
		}

	}

	void PlayBuyAnimation()
	{
		if (_currentGoodsItem != null) {
			Debug.Log ("OnBuy:" + _currentGoodsItem.type + " is succeed!!!");
			// The Animation component and clip are added once per item with autoplay off; later
			// buys reuse them, and Rewind restarts the clip from its start.
			if (_currentGoodsItem.animation == null) {
				_currentGoodsItem.gameObject.AddComponent<Animation> ();
				_currentGoodsItem.animation.AddClip (buyItemAnim, buyItemAnim.name);
				_currentGoodsItem.animation.playAutomatically = false;
			}
			_currentGoodsItem.animation.clip = buyItemAnim;
			_currentGoodsItem.animation.Rewind ();
			_currentGoodsItem.animation.Play ();
		}
		
	}

	/// <summary>
	/// mJuhua is shown before PayedRMB and stays visible until OnPayResult hides it.
	/// </summary>
	private void OnSureBuyRMB(int btnIndex){
		if (btnIndex == 0) {
			mJuhua.SetActive(true);
			CGameData.instance.PayedRMB(_currentGoodsItem.price.coinType ,_currentGoodsItem.price.price,OnPayResult);
		}
	}

	/// <summary>
	/// Confirms a coin purchase; PayedRMB gets the item's coin type and price and reports to
	/// OnPayResult.
	/// </summary>
	private void OnBuyCallBack(int btnIndex)
	{
		if (btnIndex == 0) {

			CGameData.instance.PayedRMB(_currentGoodsItem.price.coinType ,_currentGoodsItem.price.price,OnPayResult);

		} else {
						
		}
	}

	public void OnOutOfMoney(ECoin type)
	{
		string icon = string.Empty;

		// Gold and diamond set the icon and the recharge page for the prompt; any other coin shows
		// a payment-failure box and returns.
		switch (type) {
		case ECoin.CT_Gold:
			icon = "bank/coins3";
			gotoVoucherCenter = 1;
			break;
		case ECoin.CT_Diamond:
			icon = "bank/gem1";
			gotoVoucherCenter = 2;
			break;
		default:
			pTooltip.ShowBox("支付失败",null,Localization.instance.Get("close"));
			return;
								
		}
		Debug.Log (icon);
		pPopBox.GoodsTooltip ("notenough", icon, type, 0, OnGoVoucherCenter);
	}

	public void TipsFuleInsufficient ()
	{
		gotoVoucherCenter = 0;
		pPopBox.GoodsTooltip ("buypowders", "bank/gp1", ECoin.CT_Gold, 0, OnGoVoucherCenter);
	}

	private void OnGoVoucherCenter(int btnIndex)
	{
		if (btnIndex == 0) {
			// Closes the activity page, then sends OnClick to the recharge button that
			// gotoVoucherCenter selects.
			if(activityPage.activeSelf){
				activityPage.SetActive(false);
			}
			goVoucherCenter[gotoVoucherCenter].SendMessage("OnClick");
		}
	}

	public void AddPropItem(EGoodsType type)
	{
		// Only prop goods change anything, and codes not listed leave data as it is; item slots
		// are 0 dash, 1 reviver and 2 to 4 food.
		if (CGameData.GetTypeForGoods (type) == EItemTypeForGoods.ITF_Prop) {
			switch (type) {
			case EGoodsType.GT_SIG_HeadDash:
				CGameData.instance.userData.AddItemCount (0, 1);
				break;
			case EGoodsType.GT_SIG_HeadDask5:
				CGameData.instance.userData.AddItemCount (0, 5);
				break;
			case EGoodsType.GT_SIG_HeartReviver:
				CGameData.instance.userData.AddItemCount (1, 1);
				break;
			case EGoodsType.GT_SIG_HeartReviver5:
				CGameData.instance.userData.AddItemCount (1, 5);
				break;
			case EGoodsType.GT_SIG_Fuel:
				CGameData.instance.userData.fuel ++;
				break;
			case EGoodsType.GT_SIG_Fuel5:
				CGameData.instance.userData.fuel += 5;
				break;
			case EGoodsType.GT_SIG_Fuel12:
				CGameData.instance.userData.fuel += 12;
				break;
			case EGoodsType.GT_SIG_Fuel28:
				CGameData.instance.userData.fuel += 28;
				break;
			case EGoodsType.GT_SIG_Fuel60:
				CGameData.instance.userData.fuel += 60;
				break;
			case EGoodsType.GT_SIG_Diamond20:
				CGameData.instance.userData.coin_Diamond += 20;
				break;
			case EGoodsType.GT_SIG_Diamond100:
				CGameData.instance.userData.coin_Diamond += 100;
				break;
			case EGoodsType.GT_SIG_Diamond220:
				CGameData.instance.userData.coin_Diamond += 220;
				break;
			case EGoodsType.GT_SIG_Diamond460:
				CGameData.instance.userData.coin_Diamond += 450;
				break;
			case EGoodsType.GT_SIG_Diamond960:
				CGameData.instance.userData.coin_Diamond += 1000;
				break;
			case EGoodsType.GT_SIG_Diamond2000:
				CGameData.instance.userData.coin_Diamond += 2000;
				break;
			case EGoodsType.GT_SIG_Gold2W:
				CGameData.instance.userData.coin_Gold += 20000;
				break;
			case EGoodsType.GT_SIG_Gold5W:
				CGameData.instance.userData.coin_Gold += 50000;
				break;
			case EGoodsType.GT_SIG_Gold12W:
				CGameData.instance.userData.coin_Gold += 120000;
				break;
			case EGoodsType.GT_SIG_Gold25W:
				CGameData.instance.userData.coin_Gold += 250000;
				break;
			case EGoodsType.GT_SIG_Gold60W:
				CGameData.instance.userData.coin_Gold += 600000;
				break;
			case EGoodsType.GT_SIG_Food_1:
				CGameData.instance.userData.AddItemCount (2, 1);
				break;
			case EGoodsType.GT_SIG_Food_2:
				CGameData.instance.userData.AddItemCount (3, 1);
				break;
			case EGoodsType.GT_SIG_Food_3:
				CGameData.instance.userData.AddItemCount (4, 1);
				break;
			case EGoodsType.GT_SIG_Food_1_5:
				CGameData.instance.userData.AddItemCount (2, 5);
				break;
			case EGoodsType.GT_SIG_Food_2_5:
				CGameData.instance.userData.AddItemCount (3, 5);
				break;
			case EGoodsType.GT_SIG_Food_3_5:
				CGameData.instance.userData.AddItemCount (4, 5);
				break;
			}
		}
	}

	public void OnEquitGoods(CIWGoodsItem item)
	{
		Debug.Log ("OnEquit:" + item.type);
		CMusicManage.PlayOneShot (audioClip_Equip);
		switch(CGameData.GetTypeForGoods(item.type)){
		case EItemTypeForGoods.ITF_Buddies:
			// Equipping a buddy stores both its type and its level, the pair GetState checks for
			// GS_Equit.
			int type = ((int)item.type - 500) / 10;
			int level = ((int)item.type - 500) % 10 + 1;
			CGameData.instance.userData.selectBuddie  = (EBuddiesType)type;
			CGameData.instance.userData.buddiesSelectType[type] = level;
			break;
		case EItemTypeForGoods.ITF_Clothing:
			CGameData.instance.userData.selectClothing = (EClothingType)((int)item.type-400);
			break;
		case EItemTypeForGoods.ITF_Missiles:
			CGameData.instance.userData.selectMissiles = (EClothingType)((int)item.type -300);
			break;
		}
	}


	public void StartGame()
	{
		Debug.Log ("Startgame");
		// The top bar is hidden and the HUD shown first, the state RefreshTop reads.
		pTopInfo.gameObject.SetActive (false);
		gamePlayUI.gameObject.SetActive (true);

		Debug.Log ("CGameManage.instance" + CGameManage.instance);

		if(CGameManage.instance == null){
			// Loads scene index 1 when no CGameManage instance exists.
			Application.LoadLevel(1);
		}

		Umeng.GA.StartLevel ("game");
		CSceneObjManage.instance.InitGame ();
		
		Umeng.Analytics.Event ("StartGame",CGameData.instance.userData.selectBuddie.ToString ());
		
		CSceneBackground.instance.BackGroundMusic (-1);
		gamePlayUI.Init ();

		CCameraEffectSize camSize = Camera.main.GetComponent<CCameraEffectSize>();
		float height = Screen.height;
		float width = Screen.width;
		// On 2048x1536 the rate is 1536/(2048/1.7777778) = 1.333, so to = 4.8; 1920x1080 gives 1
		// and keeps 3.6.
		float rate = height / (width/1.7777778f);
		rate = rate < 1 ? 1:rate;//缩放比不能小于1
		camSize.to = 3.6f * rate;
		
	}

	public void GoToMainFromGame(){
		CSceneObjManage.instance.ClearGame ();

		GoToPanelFromGame (EPanel.PT_Launch);
	}

	/// <summary>
	/// The HUD is hidden before GoToPanel so its RefreshTop shows the top bar again; menu music
	/// then fades in over musicfadeTime and the camera target goes back to 3.6.
	/// </summary>
	public CUIPanel GoToPanelFromGame(EPanel panelType){
		if (CSceneObjManage.instance != null) {
						CSceneObjManage.instance.ClearGame ();
				}
		gamePlayUI.gameObject.SetActive (false);
		CUIPanel panel = GoToPanel (panelType);

		CMusicManage.instance.PlayMusic (backgroundMusic, musicfadeTime);

		CCameraEffectSize camSize = Camera.main.GetComponent<CCameraEffectSize>();
		camSize.to = 3.6f ;

		return panel;
	}
	
	private void OnQuitCallBack(int index)
	{
		if (index == 0) {
			OnExitGame ();
		} 
	}
	
	public void OnExitGame()
	{
		CGameData.instance.SaveUser ();
		Application.Quit();
	}

	/// <summary>
	/// Saves when the app is paused; resuming does nothing.
	/// </summary>
	void OnApplicationPause( bool ispause){
		if (ispause) {
			CGameData.instance.SaveUser ();
		} else {

		}
	}

}

/// <summary>
/// The values that the top bar shows.
/// </summary>
public enum ELabelType
{
	LT_Gold,
	LT_Diamond,
	/// <summary>
	/// GetDataLabel shows any value other than gold or diamond as fuel.
	/// </summary>
	LT_Fuel
}
