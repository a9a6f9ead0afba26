/*
 * Channel identifiers, each member backed by its own fixed integer value.
 */
using UnityEngine;

public enum SDKChannelType
{
    Hykb   = 5261535,
    Taptap = 5254259,
}
