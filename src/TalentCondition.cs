/*
 * Pairs a talent id with the TalentConditionType rule applied to it.
 */
using UnityEngine;

public struct TalentCondition
{
    public int TalentId;
    public TalentConditionType ConditionType;
}
