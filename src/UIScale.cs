using DG.Tweening;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;

public class UIScale : MonoBehaviour
{
    [SerializeField] private FadeType _fadeType;

    [SerializeField] [ShowIf("IsImage")] [Required] private Graphic _image;

    [SerializeField] [ShowIf("IsCanvas")] [Required] private CanvasGroup _canvasGroup;

    private Vector3 _startScale = new Vector3(0.6f, 0.6f, 0.6f);

    private readonly float _animTime = 0.2f;

    public bool IsImage => _fadeType == FadeType.Image;

    public bool IsCanvas => _fadeType == FadeType.CanvasGroup;

    private RectTransform _rect;

    private void Awake()
    {
        _rect = GetComponent<RectTransform>();
        // Starts at 0.6 scale until an animation enlarges it.
        _rect.localScale = _startScale;
    }

    private UIBase _anchorUI;

    public void Init(UIBase uiBase)
    {
        _anchorUI = uiBase;
        // Panels not shown by default start invisible.
        if (!_anchorUI.DefaultShow && _canvasGroup != null)
        {
            _canvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Grows from the start scale to full size and shows the panel.
    /// </summary>
    public void ScaleIn()
    {
        _canvasGroup.alpha = 1;
        _canvasGroup.interactable = true;
        _canvasGroup.blocksRaycasts = true;
        _rect.localScale = _startScale;
        _rect.DOScale(Vector3.one, _animTime);
    }

    /// <summary>
    /// Shrinks back to the start scale, then hides the panel unless it was shown again meanwhile.
    /// </summary>
    public void ScaleOut()
    {
        _rect.DOScale(_startScale, _animTime).OnComplete(() =>
        {
            if (!_anchorUI.IsShowing)
            {
                CanvasGroupExtendTool.Disable(_canvasGroup);
            }
        });
    }
}
