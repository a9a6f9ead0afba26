/*
 * Picks the player's next event from those listed for the current survival week. It drops events
 * whose attribute or talent conditions fail, then draws one of the rest by weight with RandomTool.
 */
using System.Collections.Generic;
using System.Linq;

public class GetNextEvent : SingleBase<GetNextEvent>
{
    /// <summary>
    /// Draws by weight one of the week's events whose attribute and talent conditions hold. A
    /// Possible talent that the player carries doubles the weight.
    /// </summary>
    public EffectEvent GetEvent(Player player)
    {
        var events  = new List<EffectEvent>();
        var weights = new List<int>();
        foreach (var effectEvent in SingleBase<EventContainer>.Instance.GetDayEvents(player.SurvivalTime))
        {
            // Both attribute conditions must hold, and a condition with attribute id 0 always
            // passes.
            if (!effectEvent.AttributeConditions[0].UpToCondition(player)
             || !effectEvent.AttributeConditions[1].UpToCondition(player)) continue;

            var weight = effectEvent.Wight;
            var canUse = true;
            // Must clears canUse when the talent is missing and Not clears it when the talent is
            // carried. Possible only scales the weight, so two carried Possible talents turn
            // weight 5 into 20.
            foreach (var condition in effectEvent.TalentConditions)
            {
                var carried = player.TalentIds.Contains(condition.TalentId);
                switch (condition.ConditionType)
                {
                    case TalentConditionType.Must:
                        canUse &= carried;
                        break;
                    case TalentConditionType.Not:
                        canUse &= !carried;
                        break;
                    case TalentConditionType.Possible:
                        if (carried) weight *= 2;
                        break;
                }
            }

            if (canUse)
            {
                events.Add(effectEvent);
                weights.Add(weight);
            }
        }

        // The index matches because each event and its weight are added to their lists together.
        return events[SingleBase<RandomTool>.Instance.GetWightIndex(weights)];
    }
}
