using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The usable events, grouped by the weeks at which their time condition lets them happen.
/// </summary>
public class EventContainer : SingleBase<EventContainer>
{
    private readonly List<EffectEvent> _events = new List<EffectEvent>();
    private readonly Dictionary<int, List<EffectEvent>> _days = new Dictionary<int, List<EffectEvent>>();

    public void AddEffectEvent(EffectEvent effectEvent)
    {
        _events.Add(effectEvent);
    }

    /// <summary>
    /// Groups every week up to the latest one an event names; later weeks are looked up directly.
    /// </summary>
    public void GroupAllDay()
    {
        var lastWeek = _events.Max(e => System.Math.Max(e.TimeCondition.MinTime, e.TimeCondition.MaxTime));
        for (var week = 0; week <= lastWeek; week++)
        {
            _days[week] = GetHappenEvents(week);
        }
    }

    public List<EffectEvent> GetDayEvents(int week)
    {
        return _days.TryGetValue(week, out var events) ? events : GetHappenEvents(week);
    }

    private List<EffectEvent> GetHappenEvents(int week)
    {
        return _events.Where(e => RandomCondition.IsMeet(e.TimeCondition.ConditionType, week,
                                                         e.TimeCondition.MinTime, e.TimeCondition.MaxTime)).ToList();
    }
}
