/*
 * Inspector component that picks an Image or a CanvasGroup by fade type and shows only the
 * matching field; FadeIn and FadeOut do nothing.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class UIFade : MonoBehaviour
{
    [SerializeField] private FadeType _fadeType;

    [SerializeField] [ShowIf("IsImage")] private Image _image;

    [SerializeField] [ShowIf("IsCanvas")] private CanvasGroup _canvasGroup;


    public bool IsImage => _fadeType == FadeType.Image;

    public bool IsCanvas => _fadeType == FadeType.CanvasGroup;

    public void FadeIn()
    {
    }

    public void FadeOut()
    {
    }
}
