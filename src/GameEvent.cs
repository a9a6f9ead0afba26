/// <summary>
/// Base of every event sent through EventSystemManager.
/// </summary>
public abstract class GameEvent
{
}

/// <summary>
/// 玩家死亡事件
/// </summary>
public class PlayerDeadEvent : GameEvent
{
    public Player Player { get; private set; }

    public PlayerDeadEvent(Player player)
    {
        Player = player;
    }
}

/// <summary>
/// Carries the chosen talents; Player keeps only their ids in TalentIds.
/// </summary>
public class SelectTalentEvent : GameEvent
{
    public Talent[] Talents;
}
