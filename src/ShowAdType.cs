/*
 * Bit flags for ad types; All combines Banner and Reward, giving 3.
 */
using UnityEngine;

public enum ShowAdType
{
    Banner = 1 << 0,
    Reward = 1 << 1,
    All = Banner | Reward
}
