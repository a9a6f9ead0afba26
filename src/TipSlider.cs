using UnityEngine;

/// <summary>
/// A tip that rises one step for every newer tip and goes back to the pool after _lifeTime seconds,
/// fading out in its last second.
/// </summary>
public class TipSlider : TipItem
{
    [SerializeField] private float _riseHeight = 100;

    [SerializeField] private float _lifeTime = 3;

    private float _targetY;

    public override void Show(int index, string content)
    {
        base.Show(index, content);
        _index = index;
        _targetY = _rect.anchoredPosition3D.y;
    }

    public void WhenAddTip(int newIndex)
    {
        if (gameObject.activeSelf && newIndex != _index)
        {
            _targetY += _riseHeight;
        }
    }

    protected override void Update()
    {
        base.Update();
        Vector3 position = _rect.anchoredPosition3D;
        position.y = Mathf.Lerp(position.y, _targetY, Time.deltaTime * 10);
        _rect.anchoredPosition3D = position;
        _canvasGroup.alpha = Mathf.Clamp01(_lifeTime - _showTime);
        if (_showTime > _lifeTime)
        {
            BackPool(this);
        }
    }
}
