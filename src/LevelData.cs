using System.Collections.Generic;

public class LevelData
{
    /// <summary>
    /// Keyed by level, starting at 0.
    /// </summary>
    public Dictionary<int, LevelItem> Levels;
}
