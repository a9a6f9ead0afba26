using UnityEngine;

public enum TimeConditionType
{
    /// <summary>
    /// Zero value, so a default TimeCondition carries this type.
    /// </summary>
    None,           //不变
    Equal,          //等于
    LessOrEqual,    //小于等于
    GreaterOrEqual, //大于等于
    Interval,       //区间
    Specify         //指定时期
}
