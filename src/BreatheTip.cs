/*
 * Sets a CanvasGroup's alpha from an animation curve, using the time since Onshow; Onshow restarts
 * the curve from zero.
 */
using UnityEngine;

public class BreatheTip : MonoBehaviour
{
    private float _showTime = 0;
    [SerializeField]
    private CanvasGroup _canvasGroup;
    
    [SerializeField]
    private AnimationCurve _animationCurve;

    private void Update()
    {
        _showTime += Time.deltaTime;
        _canvasGroup.alpha = _animationCurve.Evaluate(_showTime);
    }

    public void Onshow()
    {
        _showTime = 0;
    }

}
