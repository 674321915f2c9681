/*
 * Exposes player fields that are stored directly on the SaveInfo passed to LoadSaver, so every
 * getter and setter reads or writes that save object, and LoadSaver must run first. LoadData does
 * nothing.
 */
using UnityEngine;

public class PlayerModel : IPlayerModel, IBaseModel
{
    [Inject]
    public GoldRefreshSignal m_signalGoldRefresh { get; set; }

    private SaveInfo m_saver;

    public void LoadData()
    {

    }

    public void LoadSaver(SaveInfo saver)
    {
        m_saver = saver;
    }

    public bool TUTORIAL
    {
        get{ return m_saver.tutorial; }
        set{ m_saver.tutorial = value; }
    }

    public int GetGold()
    {
        return m_saver.gold;
    }

    public void UpdateGold(int count, eUI sourceUI)
    {
        // No range check is made, so a negative count lowers the total; the signal carries the
        // change, not the new total.
        m_saver.gold += count;
        m_signalGoldRefresh.Dispatch(count, sourceUI);
    }

    public int GetLaurel()
    {
        return m_saver.laurel;
    }

    public bool IsMute()
    {
        return m_saver.mute;
    }

    public void SetMute(bool mute)
    {
        m_saver.mute = mute;
    }
}
