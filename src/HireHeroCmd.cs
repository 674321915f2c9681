/*
 * Hires the hero whose id is argument 0. It unlocks the hero, subtracts the hire price from gold,
 * announces the hire on HeroHiredSignal and tracks it.
 */
using UnityEngine;

public class HireHeroCmd : BaseCommand {
    
    [Inject]
    public IHeroModel m_modelHero { get; set; }

    [Inject]
    public IPlayerModel m_modelPlayer { get; set; }

    [Inject]
    public HeroHiredSignal m_signalHeroHired { get; set; }

    [Inject]
    public HireHeroSignal m_signalHireHero { get; set; }

    public override void Execute() {
        var hero = getParam(0).ToStr();

        // The info is looked up first because the hire price comes from it.
        var info = m_modelHero.GetHeroById(hero);
        m_modelHero.UnlockHero(hero);
        m_modelPlayer.UpdateGold(-info.m_hirePrice);
        m_signalHeroHired.Dispatch(hero);
        m_serviceTrack.Track("HireHero", hero, "", 0);
    }
}
