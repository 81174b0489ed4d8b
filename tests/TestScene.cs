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

    public static void Frames(int n, float step = 1f / 60f)
    {
        for (int i = 0; i < n; i++)
            Application.RunFrame(step);
    }
}
