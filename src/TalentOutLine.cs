/*
 * Switches an outline Image between two inspector sprites: OnSelect shows the selected one and
 * OnDisSelect the unselected one, each assigning the sprite directly with no animation.
 */
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
public class TalentOutLine : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve _breatheAnim;
    [SerializeField]
    private Image _image;

    [SerializeField]
    private Sprite _select;
    [SerializeField]
    private Sprite _disSelect;
    private CancellationToken _cancellationToken;

    public void StartBreathe()
    {
    }
    public void StopBreathe()
    {

    }
    public void OnDisSelect()
    {
        _image.sprite = _disSelect;
    }
    public void OnSelect()
    {
        _image.sprite = _select;
    }
}
