using System.IO;
using UnityEngine;
using Xunit;
using static TestScene;

public class RunTests
{
    static CGameManage Game { get { return CGameManage.instance; } }
    static CSceneObjManage Manage { get { return CSceneObjManage.instance; } }
    static CSRole Role { get { return Manage.role; } }

    /// <summary>The main scene, a run started and launched.</summary>
    static CGameUI Run(System.Action<CUserData> setup = null)
    {
        CGameUI ui = Menu(setup);
        ui.StartGame();
        Frames(61);
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        return ui;
    }

    static CSceneItem Spawn(SceneItemType type, Vector3 at)
    {
        CSceneItem item = Object.Instantiate(Manage.itemTemplates[(int)type]) as CSceneItem;
        item.transform.position = at;
        item.triggerEvent = Manage.SceneItemTiggerEvent;
        Manage.itemList.Add(item.gameObject);
        return item;
    }

    static void Touch(CSceneItem item)
    {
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
        Assert.Equal(3.6f * 640f / (960f / 1.7777778f), size.to, 3);
        Frames(70);
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        Assert.True(Game.distance > 0);

        GameObject role = Role.gameObject;
        ui.GoToMainFromGame();
        Frames(1);
        Assert.True(role == null);
        Assert.Equal("Launch", CUIPanel.currentPanel.name);
        Assert.Equal(3.6f, size.to);
        Assert.Equal("menu", CMusicManage.instance.GetComponent<AudioSource>().clip.name);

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

        Game.energy = Game.energyMax;
        Frames(1);
        Assert.Equal(1, hud.energyBar.barState);
        Frames(300);
        Assert.Equal(0, hud.energyBar.barState);
        Assert.Equal(0f, Game.energy);
        Assert.False(hud.userHeadStartIcon.activeSelf);

        Game.isChalenge = true;
        Frames(1);
        Assert.Equal(-1, hud.energyBar.barState);

        Manage.UserShortDash();
        Frames(30);
        Assert.Equal(0.1f, hud.dashButton.fillAmount, 1);
        Frames(275);
        Assert.True(hud.dashDoneAnim.isPlaying);
        Assert.Equal(0f, hud.dashButton.fillAmount);
    }

    [Fact]
    public void ItemsTouchedByTheRole()
    {
        CGameUI ui = Run();
        CSceneItem coin = Spawn(SceneItemType.Coin, new Vector3(3, 0, 0));
        coin.SendMessage("OnTriggerEnter", Named("Launch"));
        Assert.Equal(0, Game.goldNum);
        Touch(coin);
        Touch(coin);
        Assert.Equal(1, Game.goldNum);
        Assert.False(coin.gameObject.activeSelf);

        Touch(Spawn(SceneItemType.Clown, Vector3.zero));
        Touch(Spawn(SceneItemType.FireRing, Vector3.zero));
        Assert.Equal(new[] { 1f, 1f, 20f, 150f }, new float[] { Game.crashClowns, Game.crashFireRing, Game.energy, Game.bonusScore });
        Assert.Equal("100", ui.gamePlayUI.bonusScore.text);
        Assert.NotNull(GameObject.Find("Spark(Clone)"));

        Touch(Spawn(SceneItemType.Magnet, Vector3.zero));
        Assert.NotNull(Role.GetComponent<CSAbsorbGold>());
        Assert.True(Role.transform.FindChild("ET_AbsorbGold").gameObject.activeSelf);

        Touch(Spawn(SceneItemType.Invincible, Vector3.zero));
        Touch(Spawn(SceneItemType.Enemy, Vector3.zero));
        Assert.Equal(EPlayState.PS_Running, Game.gameState);
        Frames(320);
        Assert.False(Role.transform.FindChild("ET_Invincible").gameObject.activeSelf);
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
        float scrolled = farX - far.transform.position.x;
        Assert.Equal(2 * 40 / 60f, nearX - near.transform.position.x - scrolled, 3);

        Role.gameObject.AddComponent<CSSlow>();
        Frames(1);
        Assert.Equal(0.5f, Role.mVelocityScale);
        Frames(480);
        Assert.Equal(1f, Role.mVelocityScale);

        Role.gameObject.AddComponent<CSSpurt>().SetDuration(1);
        Frames(1);
        Assert.Equal(4.6f, Role.mVelocityScale, 3);
        Assert.True(Role.mIsInvincible);
        Frames(80);
        Assert.True(Role.mVelocityScale < 4.6f && Role.mVelocityScale > 1);
        Frames(40);
        Assert.Equal(1f, Role.mVelocityScale, 3);
        Assert.NotNull(Role.GetComponent<CSInvincible>());
        Assert.True(Role.mIsInvincible);
        Frames(3);
        Assert.True(Role.GetComponent<CEBlink>().enabled);
        Frames(60);
        Assert.False(Role.mIsInvincible);
        Assert.False(Role.GetComponent<CEBlink>().enabled);
    }
}
