// The tests' share of the engine's part: a fresh engine per test, the boot through GameRoot, panels
// built as the scene holds them, frames, and touches.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    public static readonly string ROOT = findProjectFolder();

    /// <summary>A clean engine, no game, and a save file of its own (or the one given).</summary>
    public static void Reset(string prefsFile = null)
    {
        EngineHost.Reset();
        EngineHost.ResourcesRoot = ROOT;
        Directory.SetCurrentDirectory(ROOT);
        PlayerPrefs.FilePath = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".json");
        typeof(ServiceLnk).GetField("m_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        UnityEngine.Purchasing.StandInStore.Reset();
        UnityEngine.Advertisements.Advertisement.StandInReset();
    }

    /// <summary>
    /// Starts the game as its scene does (GameRoot, the loading cover, GameCtrlView opened) and runs
    /// frames until the Title scene has settled.
    /// </summary>
    public static void Boot(string prefsFile = null)
    {
        Reset(prefsFile);
        new GameObject("GameRoot").AddComponent<GameRoot>();
        Panel<UILoadingView>(eUI.Loading, "Background:RawImage", "WaittingLogo");
        Panel<GameCtrlView>(eUI.None);
        RunUntil(() => Get<IGameCtxModel>().CURRENT_SCENE == eScene.Title && !Get<IGameCtxModel>().IN_LOADING);
    }

    public static T Get<T>()
    {
        return GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<T>();
    }

    /// <summary>
    /// A panel with its view and the widgets its mediator looks up, each "name" or "name:Type" (the
    /// type is taken from the name's prefix when not given: btn → Button, txt → Text, icon/img → Image).
    /// It wakes once set up, so its mediator registers as in the scene.
    /// </summary>
    public static GameObject Panel<TView>(eUI ui, params string[] widgets) where TView : BaseView
    {
        var go = new GameObject(typeof(TView).Name, typeof(RectTransform));
        go.SetActive(false);
        foreach (string widget in widgets)
            Widget(go, widget);
        go.AddComponent<AutoContainer>();
        var view = go.AddComponent<TView>();
        view.m_uiEnum = ui;
        view.m_initOpened = ui == eUI.None;
        go.SetActive(true);
        return go;
    }

    /// <summary>One widget under parent ("Parent/child:Type" nests it under an earlier widget).</summary>
    public static GameObject Widget(GameObject parent, string spec)
    {
        string[] parts = spec.Split(':');
        string[] path = parts[0].Split('/');
        Transform at = parent.transform;
        for (int i = 0; i < path.Length - 1; i++)
            at = find(at, path[i]);
        string name = path[path.Length - 1];
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(at, false);
        string type = parts.Length > 1 ? parts[1] : name.StartsWith("btn") || name == "Mask" ? "Button" : name.StartsWith("txt") ? "Text" : name.StartsWith("icon") || name.StartsWith("img") ? "Image" : null;
        if (type == "Button")
            go.AddComponent<Image>();
        if (type != null)
            go.AddComponent(findType(type));
        return go;
    }

    public static GameObject Find(GameObject panel, string name)
    {
        return find(panel.transform, name).gameObject;
    }

    public static void Click(GameObject panel, string widget)
    {
        Assert.True(EventSystem.Click(Find(panel, widget)), widget + " did not take the click");
        Frames(1);
    }

    public static void Frames(int count, float deltaTime = 1f / 60)
    {
        for (int i = 0; i < count; i++)
            EngineHost.RunFrame(deltaTime);
        Assert.Empty(EngineHost.Exceptions);
    }

    public static void RunUntil(Func<bool> done, int maxFrames = 3000, float deltaTime = 1f / 60)
    {
        for (int i = 0; i < maxFrames && !done(); i++)
            Frames(1, deltaTime);
        Assert.True(done(), "not reached in " + maxFrames + " frames");
    }

    /// <summary>Switches scene through the game's own signal and waits until the switch is done.</summary>
    public static void SwitchScene(eScene scene)
    {
        Get<SwitchSceneSignal>().Dispatch(scene);
        RunUntil(() => Get<IGameCtxModel>().CURRENT_SCENE == scene && !Get<IGameCtxModel>().IN_LOADING);
    }

    static Transform find(Transform at, string name)
    {
        foreach (Transform child in at.GetComponentsInChildren<Transform>(true))
            if (child.name == name)
                return child;
        throw new ArgumentException("no widget " + name);
    }

    static Type findType(string name)
    {
        foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            foreach (string ns in new[] { "", "UnityEngine.", "UnityEngine.UI." })
            {
                var t = asm.GetType(ns + name);
                if (t != null)
                    return t;
            }
        throw new ArgumentException("no type " + name);
    }

    static string findProjectFolder()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "Assets", "Game", "Resources")))
            dir = dir.Parent;
        return dir.FullName;
    }
}
