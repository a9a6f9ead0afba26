/// <summary>
/// One event of a life. Events with CanUse false are left out of the random draw and are reached
/// only through another event's DirectJumpEvents.
/// </summary>
public class EffectEvent : IRandomWight
{
    public int    Id;
    public string Dialogue;
    public bool   CanUse;
    /// <summary>
    /// 结局事件
    /// </summary>
    public bool   EndCheck;
    /// <summary>
    /// 事件后经过的周数
    /// </summary>
    public int    TimeEffect;
    public TimeCondition TimeCondition;
    /// <summary>
    /// Always two conditions; both must hold.
    /// </summary>
    public RandomCondition[] AttributeConditions;
    public TalentCondition[] TalentConditions;
    /// <summary>
    /// Id is the attribute, Value the change; id 0 changes nothing.
    /// </summary>
    public PlayerAttribute[] AttributeEffects;
    public int[] DirectJumpEvents;
    public int   Weight;

    public int Wight => Weight;
}
