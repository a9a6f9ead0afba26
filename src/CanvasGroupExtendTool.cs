using UnityEngine;

public static class CanvasGroupExtendTool
{
    /// <summary>
    /// Hides the group and stops it taking input.
    /// </summary>
    public static void Disable(this CanvasGroup canvasGroup)
    {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }
}
