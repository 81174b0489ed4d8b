/*
 * Runs the menu against a real web service process. ServerFixture starts it once for the whole
 * class on a free loopback port and kills it when the class is done. Each test gets a fresh player
 * through Online, which sets a nickname and a new device ID and points the menu at the service.
 * Wait then gives pending requests four frames to be answered. The tests cover the network config,
 * login and sign-in awards, distance, lucky draw, top-up and gift-bag activities, and the ranking
 * after a run, including what the game shows when the service can't be reached.
 */
using System;
using System.Diagnostics;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static TestScene;

/// <summary>The game's web service stand-in, started on a free loopback port.</summary>
public class ServerFixture : IDisposable
{
    /// <summary>
    /// Base URL handed to Menu as the server address.
    /// </summary>
    public string address;
    Process _process;

    public ServerFixture()
    {
        // Binding port 0 lets the system pick a free port, which is released again so the server
        // process can bind it.
        TcpListener probe = new TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The server runs from the test output folder and gets the port as its only argument.
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "GameServer.dll " + port) { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true };
        _process = Process.Start(start);
        // Redirected output is read asynchronously and dropped, so a full pipe can't block the
        // server.
        _process.OutputDataReceived += (s, e) => { };
        _process.BeginOutputReadLine();
        address = "http://127.0.0.1:" + port;
        // Up to 100 connection attempts 100 ms apart give the server about ten seconds to start
        // listening; the first success returns.
        for (int i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; }
            catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
    }

    public void Dispose()
    {
        // Stops the server once every test of the class has run.
        _process.Kill();
    }
}

public class NetworkTests : IClassFixture<ServerFixture>
{
    readonly string _server;

    public NetworkTests(ServerFixture server)
    {
        _server = server.address;
    }

    static CUserData User { get { return CGameData.instance.userData; } }

    /// <summary>The menu of a named player on a phone of its own, online, once the requests are answered.</summary>
    CGameUI Online(Action<CUserData> setup = null)
    {
        // A new GUID device ID makes every call a new player to the server; setup runs after the
        // defaults, so it can override them.
        CGameUI ui = Menu(u => { u.nickname = "Tester"; u.deviceID = Guid.NewGuid().ToString(); if (setup != null) setup(u); }, _server);
        Wait();
        return ui;
    }

    static void Wait()
    {
        // Four frames are how long these tests allow for requests to be answered.
        for (int i = 0; i < 4; i++)
            Scenes.Frames(1);
    }

    [Fact]
    public void ConfigTurnsTheNetworkOnOrLeavesTheGameOffline()
    {
        CGameUI ui = Online();
        Assert.True(CGameData.instance.isNetWork);
        // The server's config must set isNet to "1", and the lucky draw's award list must be
        // loaded during startup.
        Assert.Equal("1", (string)CGameData.instance.netWorkConfig["isNet"]);
        Assert.NotNull(CActivityManage.instance.luckyDraw.awardList);

        // A config with isNet "0", or an error instead of a config, turns the network off even
        // when it was on.
        ui.OnNetWorkConfig(LitJson.JsonMapper.ToObject("{\"isNet\":\"0\"}"), null);
        Assert.False(CGameData.instance.isNetWork);
        CGameData.instance.isNetWork = true;
        ui.OnNetWorkConfig(null, "timeout");
        Assert.False(CGameData.instance.isNetWork);

        // Nothing answers at this address, so startup falls back to offline and still shows
        // Launch.
        Menu(u => u.nickname = "Tester", "http://127.0.0.1:9");
        Wait();
        Assert.False(CGameData.instance.isNetWork);
        Assert.Equal("Launch", CUIPanel.currentPanel.name);
    }

    [Fact]
    public void LoginRewardOnceADayThenTheActivityPage()
    {
        CGameUI ui = Online();
        // The first login grants day 0's 500 gold; claiming opens the activity page and destroys
        // the reward object, which Unity's == then reports as null.
        Assert.True(Named("LoginReward").activeSelf);
        Assert.Equal(500, User.coin_Gold);
        Assert.True(Named("LoginDay0Got").activeSelf);
        Assert.True(Named("LoginDay1Locked").activeSelf);
        Send("LoginReward", "ClickAward");
        Assert.True(ui.activityPage.activeSelf);
        Assert.True(Named("LoginReward") == null);

        ui.activityPage.SetActive(false);
        // A second login the same day skips the reward and opens the activity page with gold
        // unchanged.
        CActivityManage.instance.Login();
        Wait();
        Assert.True(ui.activityPage.activeSelf);
        Assert.Equal(500, User.coin_Gold);
    }

    [Fact]
    public void SignInGrantsTheDayAwardOnce()
    {
        CGameUI ui = Online();
        ui.activityPage.SetActive(true);
        Wait();
        CASignToRewared sign = CActivityManage.instance.signToRewared;
        Assert.True(sign.qiandaoBtn.activeSelf);
        // The calendar has one bg sprite per day of the current month.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month), Array.FindAll(sign.GetComponentsInChildren<UISprite>(true), s => s.name == "bg").Length);
        int gold = User.coin_Gold, diamonds = User.coin_Diamond;
        sign.RequestSign();
        Wait();
        // Signing in on an odd day gives 300 gold and on an even day 5 diamonds; a second sign-in
        // the same day leaves the total at 1.
        Assert.Equal(DateTime.Now.Day % 2 == 1 ? (gold + 300, diamonds) : (gold, diamonds + 5), (User.coin_Gold, User.coin_Diamond));
        Assert.Equal(1, sign.totalDayNumber);
        Assert.Contains("x", Box());
        Assert.False(sign.qiandaoBtn.activeSelf);
        sign.RequestSign();
        Wait();
        Assert.Equal(1, sign.totalDayNumber);
    }

    [Fact]
    public void DistanceRewardReachedAndClaimed()
    {
        CGameUI ui = Online();
        ui.activityPage.SetActive(true);
        Wait();
        // Reaching 1000 shows that marker but not 3000, puts the role marker at x 90, and makes
        // award 0 claimable for 500 gold.
        CActivityManage.instance.flyToRewared.UpdateDistance(1000);
        Wait();
        Assert.True(Named("1000").activeSelf);
        Assert.False(Named("3000").activeSelf);
        Assert.Equal(90f, Named("RolePoint").transform.localPosition.x, 2);
        Assert.True(Named("DistanceAward0Get").activeSelf);
        int gold = User.coin_Gold;
        Send("DistanceAward0", "OnClickReceiveAward");
        Wait();
        Assert.Equal(gold + 500, User.coin_Gold);
        Assert.True(Named("DistanceAward0Got").activeSelf);
    }

    [Fact]
    public void LuckyDrawForGoldOrDiamonds()
    {
        Online(u => u.coin_Gold = 4000);
        CALuckyDraw lucky = CActivityManage.instance.luckyDraw;
        // At 4000 gold a single draw can't be paid, and the five-draw choice opens a box instead.
        lucky.Lottery();
        Assert.Equal("余额不足，去充值中心看看吧！", Tip());
        lucky.Lottery5();
        Assert.Contains("钻石200送20个", Box());

        User.coin_Gold = 5000;
        // At 5000 gold a draw goes through; the result page shows item 2 and hides item 0, and
        // OnClickInit reports the prize in a box and returns to the first page.
        lucky.Lottery();
        Wait();
        Assert.True(lucky.resultPage.activeSelf);
        Assert.True(lucky.resultItems[2].activeSelf);
        Assert.False(lucky.resultItems[0].activeSelf);
        string won = Named("LuckyItemText2").GetComponent<UILabel>().text;
        Send("LuckyDraw", "OnClickInit");
        Assert.EndsWith(won, Box());
        Assert.True(lucky.initPage.activeSelf);
    }

    [Fact]
    public void TopUpTotalsAndGiftBags()
    {
        CGameUI ui = Online(u => u.giftBagCount[0] = 1);
        ui.activityPage.SetActive(true);
        Wait();
        // Gift bag 0, already bought in setup, only reports that.
        Send("GiftBag0", "OnClickReceiveAward");
        Assert.StartsWith("该礼包已经购买过了", Box());
        Assert.Equal("狂野系列皮肤礼包", Named("GiftBag1Text").GetComponent<UILabel>().text);

        // Confirming without a payment leaves the bag uncounted; a paid result for SkinPacks1
        // counts it and owns costume 2 and missile 1.
        Send("GiftBag1", "OnClickReceiveAward");
        Send("MessageBox", "OnButton", Named("Button0"));
        Wait();
        Assert.Equal(0, User.giftBagCount[1]);
        Send("GiftBag1", "OnClickReceiveAward");
        CPay.Instance.PayResult("true|2,SkinPacks1");
        Wait();
        // A request of its own, answered after the others, shows the server's total.
        CActivityManage.instance.topUpToRewared.UpdateValue(0);
        Wait();
        Assert.Equal(1, User.giftBagCount[1]);
        Assert.Equal(EGoodsState.GS_UnEquit, User.clothing[2]);
        Assert.Equal(EGoodsState.GS_UnEquit, User.missiles[1]);
        Assert.True(Named("TopUpAward0Locked").activeSelf);

        // The Diamond_2 payment brings the top-up total to the first tier, which becomes
        // claimable.
        CPay.Instance.Pay(EPayType.Diamond_2, ui.OnPayResult);
        CPay.Instance.PayResult("true|2,Diamond_2");
        Wait();
        Assert.True(Named("TopUpAward0Get").activeSelf);

        // 30 yuan reaches the 30-yuan tier, which shows as taken once claimed.
        ui = Online();
        ui.activityPage.SetActive(true);
        Wait();
        CPay.Instance.Pay(EPayType.Diamond_4, ui.OnPayResult);
        CPay.Instance.PayResult("true|4,Diamond_4");
        Wait();
        Assert.True(Named("TopUpAward1Get").activeSelf);
        Send("TopUpAward1", "OnClickReceiveAward");
        Wait();
        Assert.True(Named("TopUpAward1Got").activeSelf);
    }

    [Fact]
    public void RankingAfterARunAndTheBusyIndicator()
    {
        CGameUI ui = Online();
        // Seventy frames of play, then a game over at distance 10, send the ranking request;
        // RankJuhua shows until a numeric rank comes back.
        ui.StartGame();
        Scenes.Frames(70);
        CGameManage.instance.distance = 10;
        CGameManage.instance.GameOver();
        Frames(1);
        Assert.True(Named("RankJuhua").activeSelf);
        Wait();
        Assert.False(Named("RankJuhua").activeSelf);
        Assert.Matches("^[0-9]+$", Named("Rank").GetComponent<UILabel>().text);

        // Passing true to SendMsg shows the busy indicator mJuhua until the answer arrives.
        CNetWorkWebservice.SendMsg("ASignStatus", new System.Collections.Generic.Dictionary<string, string>(), (m, e) => { }, true);
        Assert.True(ui.mJuhua.activeSelf);
        Wait();
        Assert.False(ui.mJuhua.activeSelf);

        // With the address moved to an unanswered port, a failed ranking shows "-", hides the
        // indicator and reports the failure in a box.
        CNetWorkManage.instance.address = "http://127.0.0.1:9";
        ui.StartGame();
        Scenes.Frames(70);
        CGameManage.instance.GameOver();
        Wait();
        Assert.Equal("-", Named("Rank").GetComponent<UILabel>().text);
        Assert.False(Named("RankJuhua").activeSelf);
        Assert.StartsWith("更新排名失败", Box());
    }
}
