/*
 * Fills a dialogue line prefixed with the player's survival time. It forces a layout rebuild so
 * the text rect has its new height, then sizes the item to that height plus 50; the scrolling view
 * uses that height to stack items.
 */
using UnityEngine;
using UnityEngine.UI;
public class DialogueItem : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    [SerializeField]
    private RectTransform _textRect;

    [SerializeField]
    private RectTransform _rect;

    public RectTransform Rect => _rect;

    public void UpdateShowData(EffectEvent data)
    {
        _text.text = $"第{MonoSingle<PlayerManager>.Instance.Player.SurvivalTime}周 {data.Dialogue}";

        LayoutRebuilder.ForceRebuildLayoutImmediate(_textRect);
        _rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _textRect.rect.height + 50);
    }
}
