using System;

public interface IAdService : IBaseService
{
    /// <summary>
    /// 广告是否已经缓存
    /// </summary>
    bool HasAd();

    /// <summary>
    /// 播放广告
    /// </summary>
    void PlayAd(Action<bool> onPlayDone);
}
