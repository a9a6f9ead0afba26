/// <summary>
/// An interface with no members; AchievementProgress implements it.
/// </summary>
public interface IData { }
