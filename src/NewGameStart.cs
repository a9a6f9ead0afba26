/// <summary>
/// Marker event with no data; it carries meaning only by its type.
/// </summary>
public class NewGameStart : GameEvent { }
