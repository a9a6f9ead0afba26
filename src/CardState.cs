/// <summary>
/// The two faces a card can show: front or back.
/// </summary>
public enum CardState
{
    Front,
    Back
}
