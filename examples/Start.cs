// The start example: it plays the engine's part only. It creates the scene's root objects that start
// the game (GameRoot, the loading cover and GameCtrlView, opened at start), runs frames until the game
// has switched to the Title scene, prints the scene and the save, and sends the app's pause on the way
// out so the save is written. A second run loads that save.
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public static class Start
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
            PlayerPrefs.FilePath = args[0];
        Console.WriteLine("Save file: " + PlayerPrefs.FilePath + (ObscuredPrefs.HasKey("SAVER") ? " (found)" : " (none yet)"));

        new GameObject("GameRoot").AddComponent<GameRoot>();
        createView<UILoadingView>("UILoading", eUI.Loading, false, typeof(RawImage), "Background", null, "WaittingLogo");
        createView<GameCtrlView>("GameCtrl", eUI.None, true);

        var gameCtx = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<IGameCtxModel>();
        for (int frame = 0; frame < 600 && gameCtx.CURRENT_SCENE != eScene.Title; frame++)
            EngineHost.RunFrame(1f / 60);

        var save = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<ISavingService>().SAVE_INFO;
        Console.WriteLine("Scene: " + gameCtx.CURRENT_SCENE);
        Console.WriteLine("Gold: " + save.gold);
        Console.WriteLine("Heroes: " + string.Join(", ", save.unlockHero));
        Console.WriteLine("Levels: " + string.Join(", ", save.unlockLevel));

        EngineHost.SendApplicationPause(true);
        Console.WriteLine("Paused: save written.");
    }

    /// <summary>
    /// A panel as the scene holds it: inactive while its view is set up, then woken, so that its
    /// mediator registers with these values. Widgets are given as pairs of a component type (or null)
    /// and a child name.
    /// </summary>
    static void createView<T>(string name, eUI ui, bool opened, params object[] widgets) where T : BaseView
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.SetActive(false);
        for (int i = 0; i < widgets.Length; i += 2)
        {
            var child = new GameObject((string)widgets[i + 1], typeof(RectTransform));
            child.transform.SetParent(go.transform, false);
            if (widgets[i] != null)
                child.AddComponent((Type)widgets[i]);
        }
        go.AddComponent<AutoContainer>();
        var view = go.AddComponent<T>();
        view.m_uiEnum = ui;
        view.m_initOpened = opened;
        go.SetActive(true);
    }
}
