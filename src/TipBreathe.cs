/*
 * Pooled tip whose opacity loops along _curve; after Stop, it returns itself on the first frame
 * the curve yields exactly zero.
 */
using UnityEngine;

public class TipBreathe : TipItem
{
    [SerializeField]
    private AnimationCurve _curve;

    private bool _willHide;//将会消失

    private float _animTime;

    protected override void Update()
    {
        base.Update();
        _canvasGroup.alpha = _curve.Evaluate(Mathf.Repeat(_showTime, _animTime));

        if (_willHide && _canvasGroup.alpha == 0)
            BackPool(this);
    }

    public override void Show(int index, string content)
    {
        base.Show(index, content);
        _willHide = false;
        // The loop length is the last key's time.
        _animTime = _curve.keys[_curve.length - 1].time;
    }

    public override void Stop()
    {
        _willHide = true;
    }
}
