using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Helpers: an empty scene, objects with components, frames.</summary>
static class TestScene
{
    /// <summary>Swaps in an empty scene, so that no object of an earlier test is left.</summary>
    public static void Clear()
    {
        Application.RegisterScene(99, () => { });
        Application.LoadLevel(99);
        Application.RunFrame();
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    /// <summary>A clean scene with CPay and CGameManage, and a new player saved in a new folder.</summary>
    public static CGameData NewPlayer()
    {
        Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        Add<CPay>("CPay");
        Add<CGameManage>("GameManage");
        CGameData.instance = new CGameData();
        return CGameData.instance;
    }

    /// <summary>The example's main scene for a new player (set up before the first frame), started.</summary>
    public static CGameUI Menu(Action<CUserData> setup = null, string server = "")
    {
        Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory("game").FullName;
        CUIPanel.oldPanels.Clear();
        Application.RegisterScene(1, () => Scenes.MainScene(server));
        Application.LoadLevel(1);
        Application.RunFrame();
        CGameData.instance = new CGameData();
        if (setup != null)
            setup(CGameData.instance.userData);
        Frames(2);
        return CGameUI.instance;
    }

    public static GameObject Named(string name)
    {
        return Scenes.named[name];
    }

    public static string Box()
    {
        return Named("MessageBox").activeSelf ? Named("Message").GetComponent<UILabel>().text : null;
    }

    public static string Tip()
    {
        return Named("TooltipBox").activeSelf ? Named("TipText").GetComponent<UILabel>().text : null;
    }

    /// <summary>A player's press: the message, then a frame.</summary>
    public static void Send(string name, string method, object arg = null)
    {
        Named(name).SendMessage(method, arg);
        Frames(1);
    }

    /// <summary>What the action prints, such as an exception that a frame logs.</summary>
    public static string Logged(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return log.ToString();
    }

    public static void Frames(int n, float step = 1f / 60f)
    {
        for (int i = 0; i < n; i++)
            Application.RunFrame(step);
    }
}
