/*
 * Time rule: a TimeConditionType plus integer MinTime and MaxTime bounds.
 */
using UnityEngine;

public struct TimeCondition 
{ 
    public TimeConditionType ConditionType;
    public int MinTime;
    public int MaxTime;
}
