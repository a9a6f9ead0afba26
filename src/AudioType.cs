/// <summary>
/// Kinds of audio unit; AudioManager saves one volume per kind.
/// </summary>
public enum AudioType
{
    Music,
    UISFX
}
