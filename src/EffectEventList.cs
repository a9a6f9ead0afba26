/*
 * Holds the events keyed by event id.
 */
using System.Collections.Generic;

public class EffectEventList
{
    public Dictionary<int, EffectEvent> GameEvents;
}
