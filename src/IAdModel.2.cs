public interface IAdModel : IBaseModel
{
    int GetRewardGoldCount();
    void SetAdPlayed();
    void SetRewardFetched();
    bool HasPendingReward();
}
