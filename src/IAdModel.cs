/*
 * Ad reward contract: gold per watch and a pending-reward flag.
 */
using UnityEngine;

public interface IAdModel : IBaseModel
{
    int GetRewardGoldCount();

    bool HasPendingReward();

    void SetAdPlayed();

    void SetRewardFetched();
}
