using UnityEngine;

public enum TalentConditionType
{
    /// <summary>
    /// Zero value, so a default TalentCondition carries this type.
    /// </summary>
    None,       //移除
    Must,       //必须携带
    Not,        //不允许携带
    Possible    //权重变更
}
