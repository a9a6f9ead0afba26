public enum FadeType
{
    Image,
    CanvasGroup
}
