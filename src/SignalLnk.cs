/*
 * Lazy singleton giving static access to injected signals. GetSignal asks the injection binder on
 * every call and caches nothing, so GAME_CONTEXT must exist at call time.
 */
using UnityEngine;
using strange.extensions.signal.api;

public class SignalLnk
{
    private static SignalLnk m_instance;

    public static SignalLnk Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new SignalLnk();
            }
            return m_instance;
        }
    }

    public T GetSignal<T>()
    {
        return GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<T>();
    }
}
