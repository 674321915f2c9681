/*
 * Unity entry object. Awake publishes it as the static Instance, caps the frame rate at 60 and
 * builds the GameContext. Afterwards it turns the Escape key into ReturnSignal and app pause or
 * resume into SystemStatusSignal.
 */
using UnityEngine;
using strange.examples.stranger266.game;

public class GameRoot : strange.extensions.context.impl.ContextView {
    protected static GameRoot m_instance;
    /// <summary>
    /// This is null until this object's Awake has run.
    /// </summary>
    public static GameRoot Instance {
        get { return m_instance; }
    }

    public GameContext GAME_CONTEXT {
        get { return context as GameContext; }
    }

    void Awake() {
        m_instance = this;
        Application.targetFrameRate = 60;
        context = new GameContext(this);
    }

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            (context as GameContext).injectionBinder.GetInstance<ReturnSignal>().Dispatch();
        }
    }

    void OnApplicationPause(bool pauseStatus) {
        var sig = (context as GameContext).injectionBinder.GetInstance<SystemStatusSignal>();
        if (pauseStatus) {
            sig.Dispatch(eSysStatus.pause);
        }
        else {
            sig.Dispatch(eSysStatus.resume);
        }
    }
}
