using System.Collections.Generic;

/// <summary>
/// HERO_LIST is get-only; unlock state is read and changed by hero id.
/// </summary>
public interface IHeroModel : IBaseModel
{
    List<HeroInfo> HERO_LIST { get; }
    HeroInfo GetHeroById(string id);
    void UnlockHero(string id);
    bool IsHeroUnlocked(string id);
}
