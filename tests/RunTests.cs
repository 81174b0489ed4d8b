/*
 * Integration tests of the runner game that drive a simulated Unity scene one fixed 1/60 s frame
 * at a time. Most tests build the main scene through TestScene.Menu, which uses a fresh temporary
 * save folder and a new CGameData, and can edit the user data before the first frame. They then
 * call UI methods or send messages, advance frames and check the game state, the HUD, the role's
 * components and the spawned objects. The singletons, Input and Screen are all static and shared,
 * which is why the assembly attribute in TestScene turns off parallel test runs.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static TestScene;

public class RunTests
{
    /// <summary>
    /// Each of these properties reads the singleton again on every access, so after a scene reload
    /// it returns the new instance instead of a stale object.
    /// </summary>
    static CGameManage Game { get { return CGameManage.instance; } }
    static CSceneObjManage Manage { get { return CSceneObjManage.instance; } }
    static CSRole Role { get { return Manage.role; } }

    /// <summary>The main scene, a run started and launched.</summary>
    static CGameUI Run(System.Action<CUserData> setup = null)
    {
        // The setup action runs on the new player's data before the scene's first frame, so the
        // run starts with those item counts or upgrades.
        CGameUI ui = Menu(setup);
        ui.StartGame();
        // 61 frames at 1/60 s is just over one second of launch, and the run must be in PS_Running
        // by then.
        Frames(61);
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        return ui;
    }

    static CSceneItem Spawn(SceneItemType type, Vector3 at)
    {
        // The template is picked by the enum's integer value, so itemTemplates must be ordered
        // like SceneItemType.
        CSceneItem item = Object.Instantiate(Manage.itemTemplates[(int)type]) as CSceneItem;
        item.transform.position = at;
        // Wiring the manager's handler makes a touch on this item report to the manager, as it
        // does for placed items.
        item.triggerEvent = Manage.SceneItemTriggerEvent;
        Manage.itemList.Add(item.gameObject);
        return item;
    }

    /// <summary>A challenge chunk placed by the manager: the ladder, two rows.</summary>
    static void Challenge()
    {
        // Each row has six flags. Row one enables only slot 0 and row two enables slots 1 and 2,
        // and the ladder test checks its monkeys against these slots.
        CLadderNode row1 = new CLadderNode { isEnabels = new[] { true, false, false, false, false, false } };
        CLadderNode row2 = new CLadderNode { isEnabels = new[] { false, true, true, false, false, false } };
        // The empty items list means the chunk adds no items of its own, only the ladder.
        Manage.SendMessage("PlaceChunk", new CDLevelChunk { type = EChunkType.Challenge, param = 12, items = new System.Collections.Generic.List<CDLeveItem>(), ladderNode = new[] { row1, row2 } });
    }

    static void Touch(CSceneItem item)
    {
        // This calls the item's trigger handler directly, as though the role had entered it,
        // without a physics contact.
        item.SendMessage("OnTriggerEnter", Role.gameObject);
    }

    [Fact]
    public void StartARunAndGoBackToTheMenu()
    {
        CGameUI ui = Menu();
        ui.StartGame();
        Assert.True(ui.gamePlayUI.gameObject.activeSelf);
        Assert.False(ui.pTopInfo.gameObject.activeSelf);
        Assert.Equal(EPlayState.PS_Launch, Game.gameState);
        Assert.StartsWith("game", CMusicManage.instance.GetComponent<AudioSource>().clip.name);
        CCameraEffectSize size = Camera.main.GetComponent<CCameraEffectSize>();
        // The camera target scales with screen width. At 960 wide, 960/1.7777778 is 540, so the
        // target is 3.6 × 640 / 540 ≈ 4.267, checked to three decimals.
        Assert.Equal(3.6f * 640f / (960f / 1.7777778f), size.to, 3);
        Frames(70);
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        Assert.True(Game.distance > 0);

        // The object is kept here because Role reads through the manager, and the test needs this
        // role after leaving the run.
        GameObject role = Role.gameObject;
        ui.GoToMainFromGame();
        Frames(1);
        // Unity's overloaded == makes a destroyed object compare equal to null.
        Assert.True(role == null);
        Assert.Equal("Launch", CUIPanel.currentPanel.name);
        Assert.True(ui.pTopInfo.gameObject.activeSelf);
        Assert.Equal(3.6f, size.to);
        Assert.Equal("menu", CMusicManage.instance.GetComponent<AudioSource>().clip.name);

        // StartGame reads the width, so the width is restored right after the call for later
        // tests. A 1920-wide screen keeps the base size of 3.6.
        Screen.width = 1920;
        ui.StartGame();
        Screen.width = 960;
        Assert.Equal(3.6f, size.to);
    }

    [Fact]
    public void HudShowsTheRunAndHoorayTime()
    {
        CGameUI ui = Run(u => u.SetItemCount(0, 1));
        CIPGamePlay hud = ui.gamePlayUI;
        Frames(1);
        Assert.Equal(CGameData.GetShowDistance(Game.distance).ToString("0"), hud.distanceLabel.text);
        Assert.Equal(Game.GetScore().ToString(), hud.scoreLabel.text);
        Assert.True(hud.userHeadStartIcon.activeSelf);

        // A full bar shows state 1. After 300 frames (5 s) the energy has drained to 0, the bar is
        // back to state 0, and the head start icon has gone.
        Game.energy = Game.energyMax;
        Frames(1);
        Assert.Equal(1, hud.energyBar.barState);
        Frames(300);
        Assert.Equal(0, hud.energyBar.barState);
        Assert.Equal(0f, Game.energy);
        Assert.False(hud.userHeadStartIcon.activeSelf);

        // During a challenge the bar is in state -1.
        Game.isChalenge = true;
        Frames(1);
        Assert.Equal(-1, hud.energyBar.barState);

        Manage.UserShortDash();
        Frames(30);
        // After 30 frames (0.5 s) of the cooldown, which is about 5 s (see dashCoolingTime), the
        // fill is 0.5/5 = 0.1, checked to one decimal.
        Assert.Equal(0.1f, hud.dashButton.fillAmount, 1);
        // 305 frames in all is just past the cooldown, so the fill is back to 0 and the done
        // animation plays.
        Frames(275);
        Assert.True(hud.dashDoneAnim.isPlaying);
        Assert.Equal(0f, hud.dashButton.fillAmount);
    }

    [Fact]
    public void TheLevelPlacesItsChunksFromResources()
    {
        Run();
        // Instantiate adds "(Clone)" to names, and it is removed here to match the regex.
        string[] placed = Manage.itemList.ConvertAll(item => item.name.Replace("(Clone)", "")).ToArray();
        // After the tutorial's item, the first chunk of the first node.
        Assert.Matches("(Coin Coin Coin Coin|Clown Coin FireRing Clown|Magnet Invincible Slow Enemy)$", string.Join(" ", placed));
        // Two more seconds of running must place more chunks than the first set.
        Frames(120);
        Assert.True(Manage.itemList.Count > placed.Length);
    }

    [Fact]
    public void HoldingLiftsTheMountUnlessControlIsOff()
    {
        Run();
        float y = Role.transform.position.y;
        Input.HoldKey(KeyCode.Mouse0, true);
        Frames(20);
        Assert.True(Role.transform.position.y > y);
        // Once the key is released, the upward speed falls from frame to frame.
        Input.HoldKey(KeyCode.Mouse0, false);
        Frames(1);
        float v = Role.rigidbody.velocity.y;
        Frames(1);
        Assert.True(Role.rigidbody.velocity.y < v);

        // With control disabled, holding the key does not stop the fall.
        Manage.disableControl = true;
        Input.HoldKey(KeyCode.Mouse0, true);
        Frames(1);
        v = Role.rigidbody.velocity.y;
        Frames(1);
        // The key is released before the assert so that the shared Input is left clean for later
        // tests.
        Input.HoldKey(KeyCode.Mouse0, false);
        Assert.True(Role.rigidbody.velocity.y < v);
    }

    [Fact]
    public void ItemsTouchedByTheRole()
    {
        CGameUI ui = Run(u => u.upgradeItem[(int)EUpgradeItemType.UT_AbsorbGold] = 1);
        CSceneItem coin = Spawn(SceneItemType.Coin, new Vector3(3, 0, 0));
        // A contact from an object other than the role must not collect the coin.
        coin.SendMessage("OnTriggerEnter", Named("Launch"));
        Assert.Equal(0, Game.goldNum);
        Touch(coin);
        // The second touch of the same coin does not count again, because the first one
        // deactivates it.
        Touch(coin);
        Assert.Equal(1, Game.goldNum);
        Assert.False(coin.gameObject.activeSelf);

        Touch(Spawn(SceneItemType.Clown, Vector3.zero));
        Touch(Spawn(SceneItemType.FireRing, Vector3.zero));
        // The clown and the fire ring count one crash each and together give 20 energy and 150
        // bonus score, while the label reads "100".
        Assert.Equal(new[] { 1f, 1f, 20f, 150f }, new float[] { Game.crashClowns, Game.crashFireRing, Game.energy, Game.bonusScore });
        Assert.Equal("100", ui.gamePlayUI.bonusScore.text);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));

        Touch(Spawn(SceneItemType.Magnet, Vector3.zero));
        Assert.NotNull(Role.GetComponent<CSAbsorbGold>());
        Assert.True(Role.transform.FindChild("ET_AbsorbGold").gameObject.activeSelf);

        // Invincibility makes the enemy contact that follows harmless.
        Touch(Spawn(SceneItemType.Invincible, Vector3.zero));
        Touch(Spawn(SceneItemType.Enemy, Vector3.zero));
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        Frames(320);
        Assert.False(Role.transform.FindChild("ET_Invincible").gameObject.activeSelf);
        // The magnet effect is still on 520 frames (about 8.7 s) after pickup and off by 620
        // frames (about 10.3 s), with absorb gold at upgrade level 1.
        Frames(200);
        Assert.True(Role.transform.FindChild("ET_AbsorbGold").gameObject.activeSelf);
        Frames(100);
        Assert.False(Role.transform.FindChild("ET_AbsorbGold").gameObject.activeSelf);
        // Without invincibility, one enemy contact ends the run.
        Touch(Spawn(SceneItemType.Enemy, Vector3.zero));
        Assert.Equal(EPlayState.PS_Death, Game.gameState);
    }

    [Fact]
    public void SkillsPullSlowSpurtAndBlink()
    {
        Run();
        CSceneItem near = Spawn(SceneItemType.Coin, Role.transform.position + new Vector3(4, 0, 0));
        CSceneItem far = Spawn(SceneItemType.Coin, Role.transform.position + new Vector3(5.5f, 0, 0));
        float nearX = near.transform.position.x, farX = far.transform.position.x;
        Role.gameObject.AddComponent<CSAbsorbGold>();
        Frames(2);
        // The far coin is out of pull range, so its shift is scrolling only. Subtracting that
        // shift leaves the pull: 2 frames at 40 units/s is 40 × 2/60 ≈ 1.333 units.
        float scrolled = farX - far.transform.position.x;
        Assert.Equal(2 * 40 / 60f, nearX - near.transform.position.x - scrolled, 3);

        Role.gameObject.AddComponent<CSSlow>();
        Frames(1);
        // Slow halves the speed. Its 420 frames run inside Logged so that any exception logged in
        // a frame fails the test. The blink is on near the end, and the speed is back to 1 after
        // 480 frames.
        Assert.Equal(0.5f, Role.mVelocityScale);
        Assert.DoesNotContain("Exception", Logged(() => Frames(420)));
        Assert.True(Role.GetComponent<CEBlink>().enabled);
        Frames(60);
        Assert.Equal(1f, Role.mVelocityScale);

        Role.gameObject.AddComponent<CSSpurt>().SetDuration(1);
        Frames(1);
        // A spurt lasting 1 unit raises the speed scale to 4.6 and makes the role invincible. The
        // scale eases down after 80 frames and reaches 1 by frame 121.
        Assert.Equal(4.6f, Role.mVelocityScale, 3);
        Assert.True(Role.mIsInvincible);
        Frames(80);
        Assert.True(Role.mVelocityScale < 4.6f && Role.mVelocityScale > 1);
        Frames(40);
        Assert.Equal(1f, Role.mVelocityScale, 3);
        // A CSInvincible follows the spurt. It blinks within 3 frames, and after 63 more frames
        // both the invincibility and the blink are off.
        Assert.NotNull(Role.GetComponent<CSInvincible>());
        Assert.True(Role.mIsInvincible);
        Frames(3);
        Assert.True(Role.GetComponent<CEBlink>().enabled);
        Frames(60);
        Assert.False(Role.mIsInvincible);
        Assert.False(Role.GetComponent<CEBlink>().enabled);
    }

    [Fact]
    public void FlyDogWarnsAtTheRolesHeightThenSweepsAndGoes()
    {
        Run();
        Role.transform.position = new Vector3(2, 1.5f, 0);
        // Distance 60 triggers the fly dog. The warning appears at the role's height of 1.5, with
        // the dog 10 units to its right.
        Game.distance = 60;
        Frames(2);
        CSSFlyDog dog = GameObject.Find("FlyDog(Clone)").GetComponent<CSSFlyDog>();
        Uni2DSprite icon = GameObject.Find("Warning(Clone)").GetComponent<Uni2DSprite>();
        Assert.Equal(1.5f, icon.transform.position.y, 1);
        Assert.Equal(icon.transform.position.x + 10, dog.transform.position.x, 3);
        Frames(130);
        Assert.Equal(1, icon.spriteAnimation.CurrentClipIndex);
        // By 732 frames the dog and its warning have both been destroyed.
        Frames(600);
        Assert.True(dog == null);
        Assert.True(icon == null);

        Game.distance = 120;
        Frames(2);
        icon = GameObject.Find("Warning(Clone)").GetComponent<Uni2DSprite>();
        // Returning to the menu while a warning shows destroys it.
        CGameUI.instance.GoToMainFromGame();
        Frames(1);
        Assert.True(icon == null);

        // Here the test leaves one frame after the trigger, and no warning may remain.
        Run();
        Game.distance = 60;
        Frames(1);
        CGameUI.instance.GoToMainFromGame();
        Frames(1);
        Assert.Null(GameObject.Find("Warning(Clone)"));
    }

    [Fact]
    public void GiftBoxCarriesAWeightedItemAlongItsWaveAndLeavesInAChallenge()
    {
        CGameUI ui = Menu();
        // The template's distance is lowered to 1 before the run, so that a box appears during the
        // 75 frames.
        Named("GiftBox").GetComponent<CSSGiftBox>().distance = 1;
        ui.StartGame();
        Frames(75);
        CSSGiftBox box = GameObject.Find("GiftBox(Clone)").GetComponent<CSSGiftBox>();
        CSceneItem item = box.GetComponentsInChildren<CSceneItem>()[0];
        Assert.Contains(item.itemType, new[] { SceneItemType.Magnet, SceneItemType.Invincible });
        Assert.NotNull(item.transform.FindChild("Trail(Clone)"));
        float x = item.transform.localPosition.x;
        for (int i = 0; i < 30; i++)
        {
            Frames(1);
            // For each frame, the item stays within the camera's half-height less a 0.6 margin,
            // with 0.01 of tolerance.
            Assert.True(Mathf.Abs(item.transform.localPosition.y) <= Camera.main.orthographicSize - 0.6f + 0.01f);
        }
        Assert.True(item.transform.localPosition.x < x);
        Touch(item);
        // The item may be either kind, so either skill component passes.
        Assert.NotNull(Role.GetComponent<CSAbsorbGold>() ?? (CSSkill)Role.GetComponent<CSInvincible>());
        // Starting a challenge removes the box within two frames.
        Challenge();
        Frames(2);
        Assert.True(box == null);
    }

    [Fact]
    public void MonkeyLadderDropsInThrowsRowByRowAndLeaves()
    {
        Run();
        Challenge();
        Assert.True(Game.isChalenge);
        CSSLadder ladder = GameObject.Find("Ladder(Clone)").GetComponent<CSSLadder>();
        Frames(45);
        Uni2DSprite[] monkeys = ladder.GetComponentsInChildren<Uni2DSprite>();
        // Six monkeys, one for each slot of a row.
        Assert.Equal(6, monkeys.Length);
        // Row one's only enabled slot, 0, gets the effect first.
        Assert.NotNull(monkeys[0].transform.FindChild("effect"));
        Assert.Equal(2, monkeys[1].spriteAnimation.CurrentClipIndex);
        // By frame 195 that effect has gone and a frisbee has been thrown.
        Frames(150);
        Assert.Null(monkeys[0].transform.FindChild("effect"));
        Assert.NotNull(GameObject.Find("Frisbee(Clone)"));
        Frames(60);
        Assert.Equal(2, monkeys[0].spriteAnimation.CurrentClipIndex);
        // Row two follows, and its slot 2 now has the effect.
        Assert.NotNull(monkeys[2].transform.FindChild("effect"));
        Frames(200);
        // The challenge ends by frame 455, and the ladder is destroyed by frame 555.
        Assert.False(Game.isChalenge);
        Frames(100);
        Assert.True(ladder == null);
    }

    [Fact]
    public void PauseAndResume()
    {
        CGameUI ui = Run();
        // While paused, the distance must not change over 10 frames. Hiding the panel resumes the
        // run without logging an exception.
        Send("GamePlay", "OnApplicationPause", true);
        Assert.Equal(EPlayState.PS_Pause, Game.gameState);
        Assert.True(Game.isPause);
        Assert.Equal("Pause", CUIPanel.currentPanel.name);
        float distance = Game.distance;
        Assert.False(ui.pTopInfo.gameObject.activeSelf);
        Frames(10);
        Assert.Equal(distance, Game.distance);
        Assert.DoesNotContain("Exception", Logged(() => { Send("Pause", "HidPanel"); Frames(1); }));
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        Assert.False(Named("Pause").activeSelf);
    }

    [Fact]
    public void DeathRevivesAtMostThreeTimesThenGameOver()
    {
        // Five of item 1 are given. Three revives show X5, X4 and X3, and each returns to running
        // with the role invincible, so 2 remain.
        CGameUI ui = Run(u => u.SetItemCount(1, 5));
        GameObject heartBox = Named("HeartBox");
        for (int i = 0; i < 3; i++)
        {
            Game.gameState = EPlayState.PS_Death;
            Frames(1);
            Assert.True(heartBox.activeSelf);
            Assert.Equal("X" + (5 - i), Named("Hearts").GetComponent<UILabel>().text);
            Send("GamePlay", "OnUserResurgence");
            Assert.Equal(EPlayState.PS_Running, Game.gameState);
            Assert.True(Role.mIsInvincible);
        }
        Assert.Equal(2, CGameData.instance.userData.GetItemCount(1));
        // A fourth death shows no heart box and goes straight to GameOver.
        Game.gameState = EPlayState.PS_Death;
        Frames(2);
        Assert.False(heartBox.activeSelf);
        Assert.Equal("GameOver", CUIPanel.currentPanel.name);

        ui.StartGame();
        Frames(61);
        // With no items and 30 diamonds, reviving opens a purchase box. Button0 tries the
        // purchase, and with the empty server string it reports a failure and the state stays
        // PS_Death.
        CGameData.instance.userData.SetItemCount(1, 0);
        CGameData.instance.userData.coin_Diamond = 30;
        Game.gameState = EPlayState.PS_Death;
        Frames(1);
        Send("GamePlay", "OnUserResurgence");
        Assert.Contains("复活道具包", Box());
        Send("MessageBox", "OnButton", Named("Button0"));
        Frames(1);
        Assert.Equal("发送失败:2,RevivePacks", Box());
        Assert.Equal(EPlayState.PS_Death, Game.gameState);
        Send("GamePlay", "OnNotUseRevival");
        Frames(1);
        Assert.Equal("GameOver", CUIPanel.currentPanel.name);
    }

    [Fact]
    public void GameOverRanksTheRunAndLevelsUpOnceAllMissionsAreDone()
    {
        CGameUI ui = Run();
        // This run is offline. With 40 gold at distance 5 it ranks 1 and saves the gold, but
        // finishes no mission.
        CGameData.instance.isNetWork = false;
        Game.goldNum = 40;
        Game.distance = 5;
        Game.GameOver();
        Frames(1);
        Assert.Equal("GameOver", CUIPanel.currentPanel.name);
        Assert.Equal("1", Named("Rank").GetComponent<UILabel>().text);
        Assert.Equal(40, CGameData.instance.userData.coin_Gold);
        Assert.Equal(new[] { false, false, false }, CGameData.instance.userData.missionIsDone);

        ui.StartGame();
        Frames(61);
        // Distance 31 completes the first mission and shows LevelUp.
        Game.distance = 31;
        Game.GameOver();
        Frames(1);
        Assert.Equal("LevelUp", CUIPanel.currentPanel.name);
        Assert.Equal(new[] { true, false, false }, CGameData.instance.userData.missionIsDone);

        ui.StartGame();
        Frames(61);
        // 100 gold and 3 clowns raise rankLv to 2 and reset the missions.
        Game.goldNum = 100;
        Game.crashClowns = 3;
        Game.GameOver();
        Frames(1);
        Assert.Equal(2, CGameData.instance.userData.rankLv);
        Assert.Equal(new[] { false, false, false }, CGameData.instance.userData.missionIsDone);
        // A new CGameData reads rank 2 back from the save.
        Assert.Equal(2, new CGameData().userData.rankLv);
    }

    [Fact]
    public void HeadStartOnceAndShortDashWithItsCooldown()
    {
        Run(u => u.SetItemCount(0, 2));
        // The second head start is ignored: one item is left, there is one spurt, and the button
        // is hidden.
        Send("GamePlay", "OnUserHeadStart");
        Send("GamePlay", "OnUserHeadStart");
        Assert.Equal(1, CGameData.instance.userData.GetItemCount(0));
        Assert.Single(Role.GetComponentsInChildren<CSSpurt>());
        Assert.False(Named("HeadStart").activeSelf);

        // Space starts a short dash with a second spurt and a cooldown of about 5 s, and a press
        // during the cooldown adds nothing.
        Input.PressKey(KeyCode.Space);
        Frames(1);
        Assert.Equal(2, Role.GetComponentsInChildren<CSSpurt>().Length);
        Assert.True(Game.dashCoolingTime > 4.9f);
        Input.PressKey(KeyCode.Space);
        Frames(1);
        Assert.Equal(2, Role.GetComponentsInChildren<CSSpurt>().Length);
    }

    [Fact]
    public void BackgroundScrollsWithTheRun()
    {
        Run();
        CBGItem first = Named("Hills").GetComponentsInChildren<CBGItem>()[0];
        float x = first.transform.localPosition.x;
        Frames(60);
        // The hills move 2.5 units in 60 frames, which is 2.5 units/s.
        Assert.Equal(x - 2.5f, first.transform.localPosition.x, 1);
    }

    [Fact]
    public void TutorialHoldsTheMountShowsItsTipAndEnds()
    {
        Run();
        Assert.NotNull(CIPTutorial.instance);
        CSTutorailItem item = GameObject.Find("TutorialCoin(Clone)").GetComponent<CSTutorailItem>();
        // The tutorial coin turns off control and gravity and holds the mount at y = 1.
        item.SendMessage("OnTriggerEnter", Role.gameObject);
        Assert.True(Manage.disableControl);
        Assert.False(Role.rigidbody.useGravity);
        Frames(120);
        Assert.Equal(1f, Role.Mount.transform.position.y, 2);
        item.SendMessage("OnTriggerExit", Role.gameObject);
        Assert.False(Manage.disableControl);
        Assert.Equal("碰到金币就能收集它们！", Named("Tip").GetComponent<UILabel>().text);
        // Distance 31 ends the tutorial, which saves tips.bin in the persistent folder.
        Game.distance = 31;
        Frames(1);
        Assert.Null(CIPTutorial.instance);
        string tips = Path.Combine(Application.persistentDataPath, "tips.bin");
        Assert.True(File.Exists(tips));

        Scenes.Register("");
        // Level 0 loads level 1 while tips.bin exists, and level 2 once it is deleted.
        Application.LoadLevel(0);
        Frames(3);
        Assert.Equal(1, Application.loadedLevel);
        File.Delete(tips);
        Application.LoadLevel(0);
        Frames(3);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void MountBannerShowsAwayFromTheRoleScrollsAndHides()
    {
        // This test builds only the banner and its parts, without the main scene.
        TestScene.Clear();
        TestScene.Add<CGameManage>("GameManage");
        CEAcquireMount banner = TestScene.Add<CEAcquireMount>("banner");
        banner.transform.position = new Vector3(0, 2, 0);
        banner.mBackground = TestScene.Add<Uni2DSprite>("bg", banner.transform);
        banner.mMount = TestScene.Add<Uni2DSprite>("mount", banner.transform);
        Uni2DAnimationClip clip = new Uni2DAnimationClip();
        clip.frames.Add(new Uni2DAnimationFrame());
        clip.frames.Add(new Uni2DAnimationFrame());
        banner.mMount.spriteAnimation.clips = new[] { clip };
        banner.mText = TestScene.Add<Uni2DSprite>("text", banner.transform);
        banner.mText.gameObject.AddComponent<Animation>().clip = new AnimationClip { length = 5 };
        banner.mMoutLabel = new[] { new Texture2D(), new Texture2D() };
        banner.mEffect = new GameObject("flash");
        Transform role = new GameObject("role").transform;
        role.position = new Vector3(3, 1, 0);

        // With the role at y = 1, the banner moves from y = 2 to -2. MT_Cannon selects frame 1 and
        // label texture 1.
        banner.Show(EMountType.MT_Cannon, role, 0.5f);
        Assert.Equal(-2f, banner.transform.position.y);
        Assert.Same(clip.frames[1], banner.mMount.CurrentFrame);
        Assert.Same(banner.mMoutLabel[1], banner.mText.SpriteData.renderMeshMaterial.GetTexture("_MainTex"));
        Frames(10);
        // The background offset reaches 0.5 within 10 frames, and by frame 35 the banner is hidden
        // and a flash has spawned at the role.
        Assert.Equal(0.5f, banner.mBackground.SpriteData.renderMeshMaterial.GetTextureOffset("_MainTex").x, 2);
        Frames(25);
        Assert.False(banner.gameObject.activeSelf);
        Assert.Equal(role.position, GameObject.Find("flash(Clone)").transform.position);
    }
}
