/*
 * Callbacks for a reward being granted and a reward ad closing.
 */
using ByteDance.Union;

using UnityEngine;

public interface IGetReward
{
    void OnGetReward();
    void OnRewardAdClose();
}
