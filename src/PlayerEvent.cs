/*
 * Shared delegates that let other code react to player changes. Each starts as a no-op except
 * ChangeAttribute, which stays null until PlayerManager sets it.
 */
using System;

public class PlayerEvent : SingleBase<PlayerEvent>
{
    /// <summary>
    /// 修改初始属性点的方法
    /// </summary>
    public Func<int, int, int> ChangeAttribute;

    public Action<int> RemainingAttributeCountChange = value => {};

    /// <summary>
    /// 存活时间，新事件
    /// </summary>
    public Action<int, EffectEvent> MeetNewEvent = (i, effectEvent) => { };

    public Action<Achievement> UpAchievement = achievement => { };
    /// <summary>
    /// 玩家属性变化  (属性id，值，变化量，是否初始)
    /// </summary>
    public Action<int, int, int, bool> PlayerAttributeChange = (id, value, num, isInit) => { };
}
