/*
 * Builds the main menu through TestScene.Menu, with an optional setup of the saved player, and
 * drives it the way a player would: messages sent to named objects, key presses and frames.
 * Assertions read the live player through the CGameData singleton and read panel and label state
 * by object name. They also read the text of the open message box or tooltip. Creating a new
 * CGameData reloads what was saved, which is how a test checks that a change reached storage.
 * Purchases, unlocks and payments are traced from the prompt, through confirm or cancel, to the
 * balance, item or equip state they leave.
 */
using UnityEngine;
using Xunit;
using static TestScene;

public class MenuTests
{
    static AudioSource Music()
    {
        // Reads the music manager's AudioSource, whose clip and mute flag the tests check.
        return CMusicManage.instance.GetComponent<AudioSource>();
    }

    static CUserData User()
    {
        // The live player of the CGameData singleton; writes through it change the running menu's
        // data.
        return CGameData.instance.userData;
    }

    [Fact]
    public void StartShowsTheDefaultPanelMusicSavedSoundAndNamePrompt()
    {
        // The setup runs before the menu starts, so a saved sound-off flag must already mute the
        // music and turn the switch off.
        CGameUI ui = Menu(u => u.soundOnoff = false);
        Assert.True(Named("Launch").activeSelf);
        Assert.Equal("Launch", CUIPanel.currentPanel.name);
        Assert.Equal("menu", Music().clip.name);
        Assert.True(Music().mute);
        Assert.False(ui.soundSwitch.isOn);
        Assert.True(ui.inputName.activeSelf);
    }

    [Fact]
    public void NicknameIsSavedThenTheConfigAsked()
    {
        CGameUI ui = Menu();
        // An empty name keeps the prompt open; a real one closes it and is saved, as the reload
        // shows.
        ui.OnSubmitName("");
        Assert.True(ui.inputName.activeSelf);
        ui.OnSubmitName("Bob");
        Assert.False(ui.inputName.activeSelf);
        Assert.Equal("Bob", new CGameData().userData.nickname);
        // With no server passed to Menu, five frames of the config step leave the game offline.
        Frames(5);
        Assert.False(CGameData.instance.isNetWork);
    }

    [Fact]
    public void PanelsHistoryAndTheTopBar()
    {
        CGameUI ui = Menu();
        User().coin_Gold = 77;
        // GoToPanel returns the panel it opens, the same object FindPanelByType finds, and hides
        // the previous one.
        CUIPanel over = ui.GoToPanel(EPanel.PT_Game_Over);
        Assert.IsType<CIPGameResult>(over);
        Assert.Same(ui.FindPanelByType(EPanel.PT_Game_Over), over);
        Assert.False(Named("Launch").activeSelf);
        // The top bar picks up gold 77 only after a frame.
        Frames(1);
        Assert.Equal("77", Named("Gold").GetComponent<UILabel>().text);
        // Going to PT_NONE returns null and hides the current panel but keeps history, since
        // backOldPanel then reopens it.
        Assert.Null(ui.GoToPanel(EPanel.PT_NONE));
        Assert.False(over.gameObject.activeSelf);

        Assert.True(CUIPanel.backOldPanel());
        Assert.True(over.gameObject.activeSelf);
        Assert.True(CUIPanel.backOldPanel());
        Assert.Equal("Launch", CUIPanel.currentPanel.name);
        // Launch, over, Launch, over: back goes to Launch, then to over.
        ui.GoToPanel(EPanel.PT_Game_Over);
        ui.GoToPanel(EPanel.PT_Launch);
        ui.GoToPanel(EPanel.PT_Game_Over);
        CUIPanel.backOldPanel();
        CUIPanel.backOldPanel();
        Assert.Same(over, CUIPanel.currentPanel);

        // Switching panels by hand, with no GoToPanel call, still makes Pause the current panel
        // after one frame, and the diamond label follows the balance too.
        over.gameObject.SetActive(false);
        Named("Launch").SetActive(false);
        Named("Pause").SetActive(true);
        User().coin_Diamond = 9;
        Frames(1);
        Assert.Equal("Pause", CUIPanel.currentPanel.name);
        Assert.Equal("9", Named("Diamond").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SoundSwitchMutesUnmutesAndIsSaved()
    {
        Menu();
        // Each click flips both the music's mute and the saved soundOnoff flag.
        Send("SoundSwitch", "OnClick");
        Assert.True(Music().mute);
        Assert.False(User().soundOnoff);
        Send("SoundSwitch", "OnClick");
        Assert.False(Music().mute);
        Assert.True(User().soundOnoff);
    }

    [Fact]
    public void BackKeyClosesTheWebViewElsePromptsToQuit()
    {
        CGameUI ui = Menu();
        // An open web view takes the back key for itself: it closes and no box appears.
        CWebView.instance.isShow = true;
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.False(CWebView.instance.isShow);
        Assert.Null(Box());

        // While the busy indicator mJuhua is shown, the back key does nothing.
        ui.mJuhua.SetActive(true);
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Null(Box());
        ui.mJuhua.SetActive(false);

        Input.PressKey(KeyCode.Escape);
        Frames(1);
        // With a new player's data the first prompt has a single button, and Close dismisses it
        // without quitting.
        Assert.Contains("狮子", Box());
        Assert.False(Named("Button1").activeSelf);
        Send("MessageBox", "OnButton", Named("Close"));
        Assert.Null(Box());
        Assert.False(Application.isQuit);

        // These levels and this gold change the prompt to the two-button quit question; Button0
        // quits, and the gold is found saved.
        User().buddiesLv = new[] { 1, 1, 1, 1 };
        User().coin_Gold = 5;
        Input.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Equal("确定要退出游戏吗？", Box());
        Assert.True(Named("Button1").activeSelf);
        Send("MessageBox", "OnButton", Named("Button0"));
        Assert.True(Application.isQuit);
        Assert.Equal(5, new CGameData().userData.coin_Gold);
    }

    [Fact]
    public void ShopStateOfEachKindOfGoods()
    {
        CGameUI ui = Menu();
        // An unknown type, here 1000, falls back to GS_NoBuy like fuel.
        Assert.Equal(EGoodsState.GS_NoBuy, ui.GetState(EGoodsType.GT_SIG_Fuel));
        Assert.Equal(EGoodsState.GS_NoBuy, ui.GetState((EGoodsType)1000));
        Assert.Equal(EGoodsState.GS_Equit, ui.GetState(EGoodsType.GT_Missiles_Default));
        Assert.Equal(EGoodsState.GS_Lock, ui.GetState(EGoodsType.GT_Clothing_Pirate));
        Assert.Equal(EGoodsState.GS_Equit, ui.GetState((EGoodsType)500));
        // Raising buddiesLv[1] makes 511 owned but unequipped while 512 stays locked; selecting
        // the lion with buddiesSelectType[1] = 2 moves the equipped state from 500 to 511.
        User().buddiesLv[1] = 2;
        Assert.Equal(EGoodsState.GS_UnEquit, ui.GetState((EGoodsType)511));
        Assert.Equal(EGoodsState.GS_Lock, ui.GetState((EGoodsType)512));
        User().selectBuddie = EBuddiesType.BT_Lion;
        User().buddiesSelectType[1] = 2;
        Assert.Equal(EGoodsState.GS_Equit, ui.GetState((EGoodsType)511));
        Assert.Equal(EGoodsState.GS_UnEquit, ui.GetState((EGoodsType)500));

        // The rocket has no sprite, so its name comes back empty.
        Assert.Equal(string.Empty, ui.GetBuddiesSpriteName(EBuddiesType.BT_Rocket));
        Assert.Equal("buddies/monkey", ui.GetBuddiesSpriteName(EBuddiesType.BT_Monkey));
        ui.ShowSelectBuddies();
        Assert.True(ui.pPopSelectBuddies.gameObject.activeSelf);
    }

    [Fact]
    public void UpgradeTakesGoldOrPrompts()
    {
        Menu(u => u.coin_Gold = 1500);
        // With gold 1500 the first magnet upgrade costs 1000, leaving 500; the second can't be
        // paid, so the level stays 1 and the out-of-money tip shows.
        Send("UpgradeMagnet", "OnClick");
        Assert.Equal(1, User().upgradeItem[(int)EUpgradeItemType.UT_AbsorbGold]);
        Assert.Equal(500, User().coin_Gold);
        Send("UpgradeMagnet", "OnClick");
        Assert.Equal(1, User().upgradeItem[0]);
        Assert.Equal("余额不足，去充值中心看看吧！", Tip());
    }

    [Fact]
    public void UnlockPromptsThenTakesThePriceAndEquips()
    {
        CGameUI ui = Menu(u => u.coin_Gold = 2500);
        // Clicking a locked costume only prompts. OnSure pays 2000 of the 2500, owns and equips
        // the pirate, unequips the default and plays the unlock effect.
        Send("SlotPirate", "OnClick");
        Assert.Equal("SlotPirate", Tip());
        Send("TooltipBox", "OnSure");
        Assert.Equal(500, User().coin_Gold);
        Assert.Equal(EGoodsState.GS_Equit, User().clothing[1]);
        Assert.Equal(EGoodsState.GS_UnEquit, User().clothing[0]);
        Assert.NotNull(Named("SlotPirate").transform.FindChild("UnlockEffect(Clone)"));
        Assert.True(Named("SlotPirate").animation.isPlaying);

        // Cancel leaves level 0. Confirming with the 500 left fails, and confirming that
        // out-of-money tip opens the gold voucher tab.
        Send("SlotLion1", "OnClick");
        Send("TooltipBox", "OnCancel");
        Assert.Equal(0, User().buddiesLv[1]);
        Send("SlotLion1", "OnClick");
        Send("TooltipBox", "OnSure");
        Assert.Equal(0, User().buddiesLv[1]);
        Assert.Equal("余额不足，去充值中心看看吧！", Tip());
        Send("TooltipBox", "OnSure");
        Assert.True(Named("VoucherGold").animation.isPlaying);
    }

    [Fact]
    public void BuyWithGoldOrDiamonds()
    {
        Menu(u => u.coin_Diamond = 30);
        Send("SlotReviver", "OnClick");
        // The tooltip shows the reviver's price of 25 diamonds; buying it leaves 30 - 25 = 5,
        // saved and shown in the top bar.
        Assert.Equal("25", Named("TipPrice").GetComponent<UILabel>().text);
        Send("TooltipBox", "OnSure");
        Assert.Equal(1, User().GetItemCount(1));
        Assert.Equal(5, new CGameData().userData.coin_Diamond);
        Assert.Equal("5", Named("Diamond").GetComponent<UILabel>().text);

        // The head dash costs more than the 5 diamonds left, so its count stays 0.
        Send("SlotHeadDash", "OnClick");
        Send("TooltipBox", "OnSure");
        Assert.Equal(0, User().GetItemCount(0));
        Assert.Equal("余额不足，去充值中心看看吧！", Tip());
    }

    [Fact]
    public void RealMoneyIsAnsweredUnpaidUnlessTheTestPays()
    {
        CGameUI ui = Menu();
        // PayRMBByBtn takes the button object and opens a confirm box; with no payment made,
        // confirming ends in a failure box naming the pack.
        Named("CPay").SendMessage("PayRMBByBtn", Named("SpurtPacks"));
        Send("MessageBox", "OnButton", Named("Button0"));
        Frames(1);
        Assert.False(ui.mJuhua.activeSelf);
        Assert.Equal("发送失败:1,SpurtPacks", Box());

        Send("SlotDiamond100", "OnClick");
        Send("MessageBox", "OnButton", Named("Close"));
        Assert.Null(Box());
        Assert.False(ui.mJuhua.activeSelf);
        // Confirming shows the busy indicator until the unpaid answer arrives within two frames,
        // and the diamonds stay 0.
        Send("SlotDiamond100", "OnClick");
        Assert.Equal(CPay.GetDescribeByType(EPayType.Diamond_1), Box());
        Assert.Contains("4元", Box());
        Named("MessageBox").SendMessage("OnButton", Named("Button0"));
        Assert.True(ui.mJuhua.activeSelf);
        Frames(2);
        Assert.False(ui.mJuhua.activeSelf);
        Assert.Equal("发送失败:1,Diamond_1", Box());
        Assert.Equal(0, User().coin_Diamond);

        // A result string that starts with true and names the same pack credits 100 diamonds and
        // saves them.
        CPay.Instance.Pay(EPayType.Diamond_1, ui.OnPayResult);
        CPay.Instance.PayResult("true|1,Diamond_1");
        Assert.Equal(100, User().coin_Diamond);
        Assert.Equal(100, new CGameData().userData.coin_Diamond);
    }

    [Fact]
    public void PackResults()
    {
        CGameUI ui = Menu();
        // Results add up: 100, then 100 + 220 = 320, 320 + 450 = 770 and 770 + 1000 = 1770 for
        // packs 1 to 4.
        foreach (var (pack, total) in new[] { (EPayType.Diamond_1, 100), (EPayType.Diamond_2, 320), (EPayType.Diamond_3, 770), (EPayType.Diamond_4, 1770) })
        {
            ui.OnPayResult(true, pack, string.Empty);
            Assert.Equal(total, User().coin_Diamond);
        }
        // Of the two pets checked, only the one given a level is fed by the snack pack, to hunger
        // 120.
        User().cultivateData.pets[0].lv = 1;
        ui.OnPayResult(true, EPayType.SupperSnacks, string.Empty);
        Assert.Equal(120f, User().cultivateData.pets[0].hunger);
        Assert.Equal(0f, User().cultivateData.pets[1].hunger);
        // The spurt and revive packs each give five of their item, read as items 0 and 1.
        ui.OnPayResult(true, EPayType.SpurtPacks, string.Empty);
        ui.OnPayResult(true, EPayType.RevivePacks, string.Empty);
        Assert.Equal(new[] { 5, 5 }, new[] { User().GetItemCount(0), User().GetItemCount(1) });

        // Going from level 1 to 2 shows a congratulation box with a 500-gold award.
        ui.OnPayResult(true, EPayType.UpLevel_1, string.Empty);
        Assert.StartsWith("[fff6c0]恭喜您升到2级", Box());
        Assert.Contains("金币[-] x500", Box());
        Assert.Equal(2, User().rankLv);
    }

    [Fact]
    public void NotEnoughPromptsOpenTheRightVoucherTab()
    {
        CGameUI ui = Menu();
        ui.activityPage.SetActive(true);
        // The diamond shortage tip shows the gem icon; confirming closes the activity page and
        // opens the diamond tab.
        ui.OnOutOfMoney(ECoin.CT_Diamond);
        Assert.Equal("bank/gem1", Named("TipIcon").GetComponent<UISprite>().spriteName);
        Send("TooltipBox", "OnSure");
        Assert.False(ui.activityPage.activeSelf);
        Assert.True(Named("VoucherDiamond").animation.isPlaying);

        Send("VoucherClose", "OnClick");
        // The fuel shortage confirm opens the fuel tab and leaves the gold tab still.
        ui.TipsFuleInsufficient();
        Assert.Equal("能量不足，去购买能量吧！", Tip());
        Send("TooltipBox", "OnSure");
        Assert.True(Named("VoucherFuel").animation.isPlaying);
        Assert.False(Named("VoucherGold").animation.isPlaying);
    }

    [Fact]
    public void EquipACompanionLevelACostumeOrAMissile()
    {
        // The setup owns buddy level entry 2 at 3, costume 3 and missile 4, so each can be
        // equipped.
        CGameUI ui = Menu(u => { u.buddiesLv[2] = 3; u.clothing[3] = u.missiles[4] = EGoodsState.GS_UnEquit; });
        ui.OnEquitGoods(Named("SlotLion2").GetComponent<CIWGoodsItem>());
        Assert.Equal(EBuddiesType.BT_Lion, User().selectBuddie);
        Assert.Equal(2, User().buddiesSelectType[1]);
        // One slot is reused by changing its type, so OnEquitGoods goes by the item's type, not by
        // the slot it sits in.
        CIWGoodsItem slot = Named("SlotPirate").GetComponent<CIWGoodsItem>();
        slot.type = EGoodsType.GT_Clothing_MIB;
        ui.OnEquitGoods(slot);
        slot.type = EGoodsType.GT_Missiles_Doctor;
        ui.OnEquitGoods(slot);
        Assert.Equal(new[] { 3, 4 }, new[] { User().GetIndexForClothing(), User().GetIndexForMissiles() });
    }

    [Fact]
    public void PayButtonsChooseThePack()
    {
        Menu(u => { u.rankLv = 13; u.coin_Diamond = 30; u.coin_Gold = 1000; });
        // The level-up box text depends on rankLv, here 13; with these balances the revive button
        // opens no box while the spurt button does.
        Named("CPay").SendMessage("PayRMBByBtn", Named("UpLevel_1"));
        Assert.Contains("一键升级3", Box());
        Named("MessageBox").SetActive(false);
        Named("CPay").SendMessage("PayRMBByBtn", Named("RevivePacks"));
        Assert.Null(Box());
        Named("CPay").SendMessage("PayRMBByBtn", Named("SpurtPacks"));
        Assert.Contains("冲刺道具包", Box());
    }

    [Fact]
    public void PayAliases()
    {
        Menu();
        Assert.Equal(EPayType.Diamond_3, CPay.Instance.GetTypeByAlia("3"));
        // "9" gives Diamond_1, so aliases don't follow pack numbers.
        Assert.Equal(EPayType.Diamond_1, CPay.Instance.GetTypeByAlia("9"));
    }

    [Fact]
    public void MoreGamesAndDisclaimer()
    {
        CGameUI ui = Menu();
        // Logged collects log output while OpenMoreGame runs, and the open call has to show up
        // there.
        Assert.Contains("OpenURL(http://wapgame.189.cn)", Logged(ui.OpenMoreGame));
        ui.ShowMianZe();
        Assert.Contains("版权", Box());
        Assert.Equal("关闭", Named("Button0Text").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SavedOnPause()
    {
        Menu();
        User().coin_Gold = 42;
        // Pausing the app through the UI object's OnApplicationPause saves, as the reload of gold
        // 42 shows.
        Send("UI", "OnApplicationPause", true);
        Assert.Equal(42, new CGameData().userData.coin_Gold);
    }

    [Fact]
    public void TopButtonPlaysUnlessItsTabIsShown()
    {
        Menu();
        Send("VoucherGold", "OnClick");
        Assert.True(Named("VoucherGold").animation.isPlaying);
        // Right after the gold click, a click on the diamond button leaves its animation still;
        // after VoucherClose the same click plays.
        Send("VoucherDiamond", "OnClick");
        Assert.False(Named("VoucherDiamond").animation.isPlaying);
        Send("VoucherClose", "OnClick");
        Assert.True(Named("VoucherClose").animation.isPlaying);
        Send("VoucherDiamond", "OnClick");
        Assert.True(Named("VoucherDiamond").animation.isPlaying);
    }
}
