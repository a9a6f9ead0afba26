/*
 * Singleton that tweens a given CanvasGroup with DOTween over 0.2 seconds, either up to full
 * opacity or down to 0.3 opacity, and awaits the tween.
 */
using System.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class FadeMask : MonoSingle<FadeMask>
{
    private float _animTime = 0.2f;
    private bool _isRunning = false;

    private AudioUnit _bgmUnit;

    public async Task FadeIn(CanvasGroup _canvasGroup)
    {
        // Input is enabled before the tween starts, so the panel takes clicks while it is still
        // fading in; FadeOut turns input off only after its tween completes.
        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;
        Debug.Log(_canvasGroup.name + " fade show start");
        await _canvasGroup.DOFade(1, _animTime).AsyncWaitForCompletion();
        Debug.Log(_canvasGroup.name + " fade show end");
    }

    public async Task FadeOut(CanvasGroup _canvasGroup)
    {
        Debug.Log(_canvasGroup.name + " fade hide start");
        await _canvasGroup.DOFade(0.3f, _animTime).AsyncWaitForCompletion();
        Debug.Log(_canvasGroup.name + " fade hide end");
        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
    }
}
