// The scenes, built as the Unity scenes would wire them: only the objects that the scripts use.
// Tests build their scenes with this code too.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class Scenes
{
    /// <summary>Every object that the scene made, by name.</summary>
    public static Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    /// <summary>
    /// Only objects made without a parent are kept here; Look walks these roots, so a label is
    /// listed only if it hangs under one of them.
    /// </summary>
    static List<GameObject> _roots = new List<GameObject>();

    public static void Register(string server)
    {
        // Scene 0 is the selector that Main loads first; scenes 1 and 2 both build the same main
        // scene, each lambda capturing the server address given here.
        Application.RegisterScene(0, SelectScene);
        Application.RegisterScene(1, () => MainScene(server));
        Application.RegisterScene(2, () => MainScene(server));
    }

    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A child is reached through its root, so only parentless objects are added to _roots.
        if (parent != null)
            go.transform.parent = parent;
        else
            _roots.Add(go);
        go.SetActive(active);
        // A later object with the same name replaces an earlier one in the map: the five "icon"
        // sprites of the lucky draw leave only the last one reachable by name through Find and the
        // send command.
        named[name] = go;
        return go;
    }

    /// <summary>
    /// The builders' shorthand: a new named object with one component of type T, returned so the
    /// caller can wire its fields.
    /// </summary>
    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static UILabel Label(string name, Transform parent)
    {
        return Add<UILabel>(name, parent);
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Each scene builder calls this first, so names and roots from the previous scene neither
    /// answer Find nor show up in Look.
    /// </summary>
    static void Clear()
    {
        named.Clear();
        _roots.Clear();
    }

    /// <summary>The first scene: sends a new player to the tutorial, a returning one to the main scene.</summary>
    static void SelectScene()
    {
        Clear();
        CSelectLoadScene select = Add<CSelectLoadScene>("Select");
        // These are the scene indexes registered in Register; both 2 and 1 build MainScene with
        // the same server address.
        select.newUser = 2;
        select.oldUser = 1;
        // The loader sits on the same object as the selector.
        select.loadScene = select.gameObject.AddComponent<CLoadScene>();
    }

    public static void MainScene(string server)
    {
        Clear();
        Add<CPay>("CPay");
        Add<CMusicManage>("Music");
        Add<CWebView>("WebView");
        Add<CGameManage>("GameManage");
        // The address comes from --server and is empty when that option is not given.
        Add<CNetWorkManage>("Network").address = server;

        Transform rig = Go("CameraRig").transform;
        rig.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "shake", length = 0.3f };
        Camera cam = Add<Camera>("Main Camera", rig);
        // Set before CCameraEffectSize is added: its Awake copies the current orthographicSize
        // into its target, so 3.6 becomes the size it holds; in the other order it would ease back
        // to the camera's default size.
        cam.orthographicSize = 3.6f;
        cam.gameObject.AddComponent<CCameraEffectSize>();

        CGameUI ui = Add<CGameUI>("UI");
        Transform uiRoot = ui.transform;
        // The launch panel is the default and the only panel built active; pause, game over and
        // level-up start hidden.
        ui.defaultPanel = EPanel.PT_Launch;
        CUIPanel launch = Add<CUIPanel>("Launch", uiRoot);
        launch.panelType = EPanel.PT_Launch;
        CUIPanel pause = Add<CUIPanel>("Pause", uiRoot, false);
        pause.panelType = EPanel.PT_Game_Pause;
        CIPGameResult over = Add<CIPGameResult>("GameOver", uiRoot, false);
        over.panelType = EPanel.PT_Game_Over;
        over.rankLabel = Label("Rank", over.transform);
        over.rankJuhua = Go("RankJuhua", over.transform, false);
        CUIPanel levelUp = Add<CIPLevelUp>("LevelUp", uiRoot, false);
        levelUp.panelType = EPanel.PT_Game_LevelUP;
        // Only these four panels are in the array; the pop-ups below are kept in their own fields.
        ui.panels = new CUIPanel[] { launch, pause, over, levelUp };

        CITGunpowderInfo top = Add<CITGunpowderInfo>("TopBar", uiRoot);
        // Three labels in the order gold, diamond, fuel.
        top.labels = new[] { Label("Gold", top.transform), Label("Diamond", top.transform), Label("Fuel", top.transform) };
        ui.pTopInfo = top;
        ui.mJuhua = Go("Juhua", uiRoot, false);
        ui.pPopSelectBuddies = Add<CIPSelectBuddies>("SelectBuddies", uiRoot, false);

        CIWTooltipBox tip = Add<CIWTooltipBox>("TooltipBox", uiRoot, false);
        tip.icon = Add<UISprite>("TipIcon", tip.transform);
        tip.textLabel = Label("TipText", tip.transform);
        tip.priceLabel = Label("TipPrice", tip.transform);
        tip.coinIcon = Add<UISprite>("TipCoin", tip.transform);
        ui.pPopBox = tip;

        CUIMessageBox box = Add<CUIMessageBox>("MessageBox", uiRoot, false);
        box.msgLabel = Label("Message", box.transform);
        box.buttons = new[] { Go("Button0", box.transform), Go("Button1", box.transform) };
        Label("Button0Text", box.buttons[0].transform);
        Label("Button1Text", box.buttons[1].transform);
        // The close control: not one of the buttons, so it answers no button's index.
        Go("Close", box.transform);
        ui.pTooltip = box;

        // Indexed by EBuddiesType: entry 0, BT_Rocket, has no sprite name, and entries 1 to 3 line
        // up with lion, monkey and dog.
        ui.buddiesSpriteName = new[] { string.Empty, "buddies/lion", "buddies/monkey", "buddies/dog" };
        ui.soundSwitch = Add<CUISwitch>("SoundSwitch", launch.transform);
        ui.buyItemAnim = new AnimationClip { name = "buyItem", length = 0.5f };
        ui.unlockEffect = Go("UnlockEffect", uiRoot, false);
        ui.inputName = Go("InputName", uiRoot, false);
        // The nickname input starts hidden, with its prompt text already in place.
        Label("InputNameText", ui.inputName.transform).text = "请输入昵称";
        ui.activityPage = Go("ActivityPage", uiRoot, false);

        Transform voucher = Go("VoucherCenter", uiRoot).transform;
        Animation voucherAnim = voucher.gameObject.AddComponent<Animation>();
        voucherAnim.playAutomatically = false;
        voucherAnim.clip = new AnimationClip { name = "open", length = 0.3f };
        // Each of the three tabs, in the order fuel, gold, diamond, gets its own Animation sharing
        // the center's "open" clip, and none of them, nor the center, plays on start.
        ui.goVoucherCenter = new GameObject[3];
        string[] tabs = { "VoucherFuel", "VoucherGold", "VoucherDiamond" };
        for (int i = 0; i < 3; i++)
        {
            CIWTopButtonPlayAnimation tab = Add<CIWTopButtonPlayAnimation>(tabs[i], voucher);
            tab.target = tab.gameObject.AddComponent<Animation>();
            tab.target.playAutomatically = false;
            tab.target.clip = voucherAnim.clip;
            tab.topTag = CITGunpowderInfo.ETopTag.TT_Voucher;
            ui.goVoucherCenter[i] = tab.gameObject;
        }
        // The close button has its own 0.3 s clip named after it and the main top tag, where the
        // tabs carry the voucher tag.
        CIWTopButtonPlayAnimation close = Add<CIWTopButtonPlayAnimation>("VoucherClose", voucher);
        close.target = Anim(close.gameObject, 0.3f);
        close.topTag = CITGunpowderInfo.ETopTag.TT_Main;

        ui.backgroundMusic = Clip("menu");
        ui.gameBackgroundMusic = Clip("game");
        ui.audioClip_Buy = Clip("buy");
        ui.audioClip_Unlock = Clip("unlock");
        ui.audioClip_Equip = Clip("equip");

        // Order matters: Run looks up "UpgradeMagnet" by name, so Shop must have made it first,
        // and Activities needs ui.activityPage, made above.
        Shop(launch.transform);
        Activities(ui);
        // The run HUD is built hidden and handed to the UI; Run builds the level objects last.
        ui.gamePlayUI = GamePlay(uiRoot);
        Run();
    }

    /// <summary>
    /// A coin widget is a CIWCoin with a child label named after it plus "Text", so "Coins" gets
    /// "CoinsText".
    /// </summary>
    static CIWCoin Coin(string name, Transform parent)
    {
        CIWCoin coin = Add<CIWCoin>(name, parent);
        coin.numberLabel = Label(name + "Text", coin.transform);
        return coin;
    }

    /// <summary>
    /// The clip is named after the object and lasts the given seconds; callers that want it to play
    /// on start set playAutomatically afterwards, as the spark does.
    /// </summary>
    static Animation Anim(GameObject go, float length)
    {
        Animation anim = go.AddComponent<Animation>();
        anim.playAutomatically = false;
        anim.clip = new AnimationClip { name = go.name, length = length };
        return anim;
    }

    /// <summary>The HUD of a run, with the tutorial.</summary>
    static CIPGamePlay GamePlay(Transform uiRoot)
    {
        // The HUD starts hidden, as do the heart box, the tutorial and the tutorial coin inside
        // it.
        CIPGamePlay play = Add<CIPGamePlay>("GamePlay", uiRoot, false);
        Transform t = play.transform;
        play.distanceLabel = Label("Distance", t);
        play.scoreLabel = Label("Score", t);
        play.coinWidget = Coin("Coins", t);
        play.heartBox = Go("HeartBox", t, false);
        Anim(play.heartBox, 0.3f);
        play.heartNumLabel = Label("Hearts", play.heartBox.transform);
        play.heartPrice = Coin("HeartPrice", play.heartBox.transform);
        play.userMe = Go("Me", t);
        play.userHeadStartIcon = Go("HeadStart", t);
        play.dashButton = Add<UISprite>("Dash", t);
        play.dashDoneAnim = Anim(Go("DashDone", t), 0.3f);
        play.startIconDuration = 3;
        // The bonus label sits under a "Bonus" object, and it is that parent, reached through the
        // label's transform, that gets the 0.5 s animation.
        play.bonusScore = Label("BonusText", Go("Bonus", t).transform);
        Anim(play.bonusScore.transform.parent.gameObject, 0.5f);
        play.energyBar = Add<CIWEnergyBar>("Energy", t);
        play.energyBar.bar = Add<UISprite>("EnergyFill", play.energyBar.transform);

        CIPTutorial tutorial = Add<CIPTutorial>("Tutorial", t, false);
        tutorial.tipLabel = Label("Tip", tutorial.transform);
        // The tutorial coin has a collider and is placed at world x 12, one item in the tutorial's
        // list.
        CSTutorailItem tip = Add<CSTutorailItem>("TutorialCoin", tutorial.transform, false);
        tip.gameObject.AddComponent<Collider>();
        tip.itemType = SceneItemType.Coin;
        tip.valueY = 1;
        tip.transform.position = new Vector3(12, 0, 0);
        tutorial.items = new[] { tip };
        play.tutorial = tutorial;
        return play;
    }

    /// <summary>
    /// Each item template has a collider and a sound clip named after the lower-cased object name,
    /// so "Magnet" gets "magnet".
    /// </summary>
    static CSceneItem Item(string name, SceneItemType type, Transform parent)
    {
        CSceneItem item = Add<CSceneItem>(name, parent);
        item.gameObject.AddComponent<Collider>();
        item.itemType = type;
        item.sound = Clip(name.ToLower());
        return item;
    }

    /// <summary>
    /// Each number in clipFrames makes one 10 fps clip of that many frames; a negative number also
    /// marks the clip's third frame, index 2, as an event. For 3, -5, 3 that is clips of 3, 5 and 3
    /// frames with the event in the middle clip; -2 would give two frames and no event.
    /// </summary>
    static Uni2DSprite Sprite(string name, Transform parent, params int[] clipFrames)
    {
        Uni2DSprite sprite = Add<Uni2DSprite>(name, parent);
        sprite.gameObject.AddComponent<Renderer>();
        sprite.spriteAnimation.clips = Array.ConvertAll(clipFrames, n =>
        {
            Uni2DAnimationClip clip = new Uni2DAnimationClip { frameRate = 10 };
            for (int i = 0; i < Math.Abs(n); i++)
                clip.frames.Add(new Uni2DAnimationFrame { triggerEvent = n < 0 && i == 2 });
            return clip;
        });
        return sprite;
    }

    /// <summary>The run: the scene manager with its templates (kept inactive), the role and the background.</summary>
    static void Run()
    {
        Transform templates = Go("Templates", null, false).transform;
        CSceneObjManage manage = Add<CSceneObjManage>("SceneObjManage");

        CSRole role = Add<CSRole>("Role", templates);
        role.Mount = role.gameObject.AddComponent<CSMount>();
        role.gameObject.AddComponent<Rigidbody>();
        role.gameObject.AddComponent<Collider>();
        role.gameObject.AddComponent<Renderer>();
        role.gameObject.AddComponent<CEBlink>();
        // One hidden child per EEffectType name; Look lists the active children of the live role
        // as the effects on it.
        foreach (string effect in Enum.GetNames(typeof(EEffectType)))
            Go(effect, role.transform, false);
        manage.roleTemplate = role;
        // A null here would throw at GetComponent, which is why Shop runs before Run.
        manage.upgradeItems = new[] { Find("UpgradeMagnet").GetComponent<CIWUpgradeItem>() };

        GameObject spark = Go("Spark", templates);
        // Unlike the other Anim users, the spark plays its clip on its own, and it carries
        // CAutoDestroy.
        Anim(spark, 0.3f).playAutomatically = true;
        spark.AddComponent<CAutoDestroy>();
        // One template per SceneItemType value, named after it. Enum.GetValues returns the values
        // in ascending order, so while they run from 0 without gaps, itemTemplates[(int)type] is
        // that type's template, as the gift box entries below use.
        manage.itemTemplates = Array.ConvertAll((SceneItemType[])Enum.GetValues(typeof(SceneItemType)), type => Item(type.ToString(), type, templates));
        foreach (CSceneItem item in manage.itemTemplates)
            item.effect = item.itemType == SceneItemType.Coin ? null : spark;

        CSSFlyDog dog = Add<CSSFlyDog>("FlyDog", templates);
        // The dog carries a CSceneItem of type Enemy besides its own script, plus a collider and a
        // sound source with the "dog" clip.
        dog.gameObject.AddComponent<CSceneItem>().itemType = SceneItemType.Enemy;
        dog.gameObject.AddComponent<Collider>();
        dog.gameObject.AddComponent<AudioSource>().clip = Clip("dog");
        // The warning sprite gets two clips of two frames each, with no event frame.
        dog.warningIconTemplate = Sprite("Warning", templates, 2, 2);
        dog.distance = 60;
        dog.rota = 1;
        dog.districtMax = 9;
        dog.velocity = 6;

        CSSGiftBox box = Add<CSSGiftBox>("GiftBox", templates);
        box.distance = 45;
        box.rota = 1;
        box.districtMax = 9;
        box.trailEffect = Go("Trail", templates);
        // _items is not public, so it is set through reflection; GetField returns null when the
        // name or flags do not match, and SetValue on null then throws. The two entries reuse the
        // Magnet and Invincible templates, each with probability 1.
        typeof(CSSGiftBox).GetField("_items", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(box, new[]
        {
            new CSSGiftBox.CBoxItem { probability = 1, item = manage.itemTemplates[(int)SceneItemType.Magnet] },
            new CSSGiftBox.CBoxItem { probability = 1, item = manage.itemTemplates[(int)SceneItemType.Invincible] },
        });
        manage.specialTemplates = new CSSpecialObj[] { dog, box };

        CSSLadder ladder = Add<CSSLadder>("Ladder", templates);
        // The frisbee gets one clip of two frames, and like the dog it carries a collider and a
        // CSceneItem of type Enemy.
        ladder.monkeyTemplate = Sprite("Monkey", templates, 3, -5, 3);
        ladder.frisbeeTemplate = Sprite("Frisbee", templates, 2);
        ladder.frisbeeTemplate.gameObject.AddComponent<Collider>();
        ladder.frisbeeTemplate.gameObject.AddComponent<CSceneItem>().itemType = SceneItemType.Enemy;
        ladder.frisbeeVelocity = 6;
        ladder.nodes = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            ladder.nodes[i] = Go("Rung" + i, ladder.transform).transform;
            // Six rungs one unit apart, from local y 2.5 at rung 0 down to -2.5 at rung 5.
            ladder.nodes[i].localPosition = new Vector3(0, 2.5f - i, 0);
        }
        ladder.effectMonkey = Go("MonkeyReady", templates);
        ladder.throwSound = Clip("throw");
        ladder.monkeyalertSound = Clip("alert");
        manage.ladderTemplate = ladder;

        CSceneBackground background = Add<CSceneBackground>("SceneBackground");
        // Two music clips for the run and one background layer at depth 0.5, whose only template
        // is a hill 6 units wide.
        background.musics = new[] { Clip("game1"), Clip("game2") };
        CBGLayer layer = Add<CBGLayer>("Hills", background.transform);
        CBGItem hill = Add<CBGItem>("Hill", templates);
        hill.itemWidth = 6;
        layer.bgItemTemplates = new[] { hill };
        layer.depth = 0.5f;
        background.layers = new[] { layer };
    }

    /// <summary>
    /// A reward row holds an icon, a count label and three hidden groups named Get, Got and Locked,
    /// each with a label carrying preset text.
    /// </summary>
    static CARewardItem Reward(string name, Transform parent)
    {
        CARewardItem item = Add<CARewardItem>(name, parent);
        item.itemIcon = Add<UISprite>(name + "Icon", item.transform);
        item.itemNumber = Label(name + "Text", item.transform);
        item.haveToReceiveObjs = new[] { Go(name + "Get", item.transform, false) };
        item.receiveObjs = new[] { Go(name + "Got", item.transform, false) };
        item.unReceiveObjs = new[] { Go(name + "Locked", item.transform, false) };
        Label(name + "GetText", item.haveToReceiveObjs[0].transform).text = "领取";
        Label(name + "GotText", item.receiveObjs[0].transform).text = "已领取";
        Label(name + "LockedText", item.unReceiveObjs[0].transform).text = "未完成";
        return item;
    }

    /// <summary>
    /// Rows are named with their index appended, so "LoginDay" with 7 gives "LoginDay0" to
    /// "LoginDay6", and each row's index field holds the same number.
    /// </summary>
    static CARewardItem[] Rewards(string name, Transform parent, int count)
    {
        CARewardItem[] items = new CARewardItem[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = Reward(name + i, parent);
            items[i].index = i;
        }
        return items;
    }

    /// <summary>The activity page (login reward, sign-in, distance, lucky draw, top-up) and its manager.</summary>
    static void Activities(CGameUI ui)
    {
        Transform page = ui.activityPage.transform;
        CActivityManage manage = Add<CActivityManage>("ActivityManage");

        // The login reward hangs on the UI root, hidden, rather than on the activity page like the
        // other four activities.
        CALoginToReward login = Add<CALoginToReward>("LoginReward", ui.transform, false);
        login.rewardItems = Rewards("LoginDay", login.transform, 7);
        manage.loginToReward = login;

        CASignToRewared sign = Add<CASignToRewared>("SignIn", page);
        // The day mark is a hidden object holding "bg" and "mark" sprites and a DayText label.
        sign.dayMark = Go("Day", sign.transform, false);
        Add<UISprite>("bg", sign.dayMark.transform);
        Add<UISprite>("mark", sign.dayMark.transform);
        Label("DayText", sign.dayMark.transform);
        sign.qiandaoBtn = Go("SignButton", sign.transform);
        sign.dayNumbLabel = Label("SignTotal", sign.transform);
        sign.rewardItems = Rewards("SignTotalAward", sign.transform, 3);
        manage.signToRewared = sign;

        CAFlyToRewared fly = Add<CAFlyToRewared>("Distance", page);
        // Three hidden marks named "1000", "3000" and "6000" sit beside three distance award rows;
        // the path object is scaled to 900 along x.
        fly.pointMarks = new[] { Go("1000", fly.transform, false), Go("3000", fly.transform, false), Go("6000", fly.transform, false) };
        fly.rewardItems = Rewards("DistanceAward", fly.transform, 3);
        fly.rolePoint = Go("RolePoint", fly.transform).transform;
        fly.pathIdentify = Go("Path", fly.transform).transform;
        fly.pathIdentify.localScale = new Vector3(900, 1, 1);
        manage.flyToRewared = fly;

        CALuckyDraw lucky = Add<CALuckyDraw>("LuckyDraw", page);
        lucky.initPage = Go("LuckyInit", lucky.transform);
        lucky.resultPage = Go("LuckyResult", lucky.transform, false);
        lucky.effect = Go("LuckyEffect", lucky.transform, false);
        lucky.resultItems = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // Five hidden result items under the hidden result page, each with its own text label
            // and a sprite named "icon".
            lucky.resultItems[i] = Go("LuckyItem" + i, lucky.resultPage.transform, false);
            Label("LuckyItemText" + i, lucky.resultItems[i].transform);
            Add<UISprite>("icon", lucky.resultItems[i].transform);
        }
        manage.luckyDraw = lucky;

        CATopUpToRewared topUp = Add<CATopUpToRewared>("TopUp", page);
        // Five gift bag rows and three award rows, named GiftBag0 to GiftBag4 and TopUpAward0 to
        // TopUpAward2.
        topUp.giftBagItems = Rewards("GiftBag", topUp.transform, 5);
        topUp.rewardItems = Rewards("TopUpAward", topUp.transform, 3);
        manage.topUpToRewared = topUp;
    }

    static void Shop(Transform panel)
    {
        Slot(panel, "SlotHeadDash", EGoodsType.GT_SIG_HeadDash, ECoin.CT_Gold, 500);
        Slot(panel, "SlotDiamond100", EGoodsType.GT_SIG_Diamond100, ECoin.CT_RMB, 4);
        Slot(panel, "SlotReviver", EGoodsType.GT_SIG_HeartReviver, ECoin.CT_Diamond, 25);
        Slot(panel, "SlotPirate", EGoodsType.GT_Clothing_Pirate, ECoin.CT_Gold, 2000).unLockprice = new CDCoin(ECoin.CT_Gold, 2000);
        Slot(panel, "SlotGhostShip", EGoodsType.GT_Missiles_Pirate, ECoin.CT_Diamond, 50).unLockprice = new CDCoin(ECoin.CT_Diamond, 50);
        // 510 and 511 are not named members of EGoodsType; being 500 or more, GetTypeForGoods
        // classes them as companions, and their sprite names come out as "goods/510" and
        // "goods/511".
        Slot(panel, "SlotLion1", (EGoodsType)510, ECoin.CT_Gold, 3000).unLockprice = new CDCoin(ECoin.CT_Gold, 3000);
        Slot(panel, "SlotLion2", (EGoodsType)511, ECoin.CT_Gold, 6000).unLockprice = new CDCoin(ECoin.CT_Gold, 6000);

        // The magnet upgrade has two levels, priced 1000 and 2000, with effect texts "10" and
        // "12".
        CIWUpgradeItem magnet = Add<CIWUpgradeItem>("UpgradeMagnet", panel);
        magnet.type = EUpgradeItemType.UT_AbsorbGold;
        magnet.itemData = new[]
        {
            new CUpgradeItemData { price = 1000, effectmsg = "10" },
            new CUpgradeItemData { price = 2000, effectmsg = "12" },
        };

        // Bare objects named after the payment packs, under one "PayButtons" parent, with no
        // components.
        Transform packs = Go("PayButtons", panel).transform;
        foreach (string pack in new[] { "UpLevel_1", "RevivePacks", "SpurtPacks", "SupperSnacks", "Diamond_2" })
            Go(pack, packs);
    }

    /// <summary>
    /// Every slot starts with unLockprice equal to its price; the sprite name is "goods/" plus the
    /// enum's name, such as "goods/GT_SIG_HeadDash", and lockDescribe takes the slot's object name.
    /// </summary>
    static CIWGoodsItem Slot(Transform panel, string name, EGoodsType type, ECoin coin, int price)
    {
        CIWGoodsItem slot = Add<CIWGoodsItem>(name, panel);
        slot.type = type;
        slot.itemSprite = Add<UISprite>(name + "Icon", slot.transform);
        slot.itemSprite.spriteName = "goods/" + type;
        slot.lockDescribe = name;
        slot.price = new CDPrice { coinType = coin, price = price };
        slot.unLockprice = new CDCoin(coin, price);
        return slot;
    }

    /// <summary>N frames; then, while a request waits on the server, a wait in real time and one
    /// more frame each time the answers are in.</summary>
    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
            Application.RunFrame();
        // waited counts 5 ms sleeps over the whole call, so waiting on requests is capped at 2000
        // sleeps, about ten seconds, however many frames run. Each time no requests are pending,
        // one frame runs to take the answers; if it starts new requests the outer loop waits
        // again. When the cap is hit, the post-increment leaves waited at 2001, one last frame
        // runs, and the outer test ends the loop.
        for (int waited = 0; WWW.pending > 0 && waited < 2000; )
        {
            while (WWW.pending > 0 && waited++ < 2000)
                Thread.Sleep(5);
            Application.RunFrame();
        }
    }

    public static GameObject Find(string name)
    {
        GameObject go;
        // A name in the map wins; an entry that compares equal to null, or a name the builders
        // never made, falls back to GameObject.Find.
        if (named.TryGetValue(name, out go) && go != null)
            return go;
        return GameObject.Find(name);
    }

    public static void Command(string line)
    {
        // At most four words: the fourth keeps the rest of the line, spaces included, so "send Box
        // Show a b" passes "a b" as one argument. A blank line does nothing.
        string[] words = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "send":
                // Too few words throw IndexOutOfRangeException here or below; Main's loop prints
                // any exception after "? ".
                GameObject target = Find(words[1]);
                if (target == null)
                    throw new ArgumentException("no object " + words[1]);
                // With no argument SendMessage gets null; one frame then runs so the message's
                // effects show.
                target.SendMessage(words[2], words.Length > 3 ? Arg(words[3]) : null);
                Frames(1);
                break;
            case "key":
                // Enum.Parse is case-sensitive and throws on an unknown name; the press lasts the
                // one frame run right after.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Frames(1);
                break;
            case "hold":
                // "on" holds and any other word releases; no frame runs here, so the hold takes
                // effect with the next send, key or frames command.
                Input.HoldKey(KeyCode.Mouse0, words[1] == "on");
                break;
            case "frames":
                // int.Parse throws on a non-number; 0 runs no frame but still waits on pending
                // requests.
                Frames(int.Parse(words[1]));
                break;
            case "look":
                Look();
                break;
            default:
                throw new ArgumentException("send, key, hold, frames or look");
        }
    }

    static object Arg(string text)
    {
        int i;
        float f;
        // Tried in order: "@Name" gives the object, null if none is found; then int, then float
        // with the invariant culture, then true or false, else the text. "5" gives int 5, "0.5"
        // and "1e3" give floats 0.5 and 1000, and "True" stays a string because the bool test is
        // case-sensitive.
        if (text.StartsWith("@"))
            return Find(text.Substring(1));
        if (int.TryParse(text, out i))
            return i;
        if (float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
            return f;
        if (text == "true" || text == "false")
            return text == "true";
        return text;
    }

    /// <summary>The current panel and each visible label's text.</summary>
    public static void Look()
    {
        Console.WriteLine("panel: " + (CUIPanel.currentPanel != null ? CUIPanel.currentPanel.name : "none"));
        foreach (GameObject root in _roots)
        {
            // A root that compares equal to null is skipped.
            if (root == null)
                continue;
            foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                    Console.WriteLine("  " + label.transform.parent.name + "/" + label.name + ": " + label.text);
            }
        }
        // The run lines appear only while the scene manager has a live role.
        if (CSceneObjManage.instance != null && CSceneObjManage.instance.role != null)
        {
            Console.Write("  ahead:");
            foreach (GameObject item in CSceneObjManage.instance.itemList)
            {
                if (item != null && item.activeSelf)
                    Console.Write(" " + item.name + "@" + item.transform.position.x.ToString("0.0"));
            }
            Console.WriteLine();
            Console.Write("  on the role:");
            // Iterating a Transform yields its direct children, so this lists the role's active
            // children, the effect objects among them.
            foreach (Transform effect in CSceneObjManage.instance.role.transform)
            {
                if (effect.gameObject.activeSelf)
                    Console.Write(" " + effect.name);
            }
            Console.WriteLine();
        }
    }
}
