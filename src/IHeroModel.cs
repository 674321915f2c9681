using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hero list and unlock state.
/// HERO_LIST is get-only; unlock state is read and changed by hero id.
/// </summary>
public interface IHeroModel : IBaseModel
{
    List<HeroInfo> HERO_LIST { get; }

    HeroInfo GetHeroById(string id);

    bool IsHeroUnlocked(string id);

    void UnlockHero(string id);
}
