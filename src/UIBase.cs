/*
 * Base panel class that controls a screen's visibility through its CanvasGroup. Awake finds the
 * background node, sets up the optional scale component and calls Register, then either disables
 * the group or shows the panel. OnShow and OnHide start or fade out the panel music and apply a
 * fade, a scale or an instant switch. OnPause and OnResume let a pop-up either hide the panel or
 * only fade its music. IsShowing guards against showing the panel twice, and UIScale reads it
 * before disabling the panel.
 */
using System.Threading.Tasks;
using NaughtyAttributes;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public abstract class UIBase : MonoBehaviour
{
    [SerializeField] [Tooltip("是否默认展示")] [BoxGroup("显示设置")] private bool _defaultShow;

    [SerializeField] [BoxGroup("界面音效")] private AudioClip _bgmClip;
    [SerializeField] [BoxGroup("显示设置")] private bool _isFade;

    [SerializeField] [BoxGroup("显示设置")] private bool _isScale;

    /// <summary>
    /// Shown in the inspector only while IsScale is true.
    /// </summary>
    [SerializeField] [BoxGroup("显示设置")] [ShowIf("IsScale")]
    private UIScale _scale;

    protected RectTransform _rect;

    protected RectTransform Bg;

    private float _bgmFadeIn = 2;
    private float _bgmFadeOut = 2;

    private AudioUnit _bgmUnit;

    protected virtual string BgNodeName { get; } = "Bg";

    protected abstract void Register();

    public bool DefaultShow => _defaultShow;

    public bool IsScale => _isScale;

    public CanvasGroup CanvasGroup { get; private set; }

    public RectTransform Rect => _rect;

    public bool IsShowing { get; protected set; }

    protected virtual void Awake()
    {
        if (!string.IsNullOrEmpty(BgNodeName))
        {
            // A child with this name must exist under the panel; an empty name makes the panel's
            // own RectTransform the Bg.
            Bg = transform.Find(BgNodeName).GetComponent<RectTransform>();
        }
        else
        {
            Bg = GetComponent<RectTransform>();
        }

        _rect = GetComponent<RectTransform>();
        CanvasGroup = GetComponent<CanvasGroup>();
        if (_scale != null)
        {
            _scale.Init(this);
        }

        Register();
        // Panels hidden by default are disabled and stop here; the rest activate Bg and call
        // OnShow without awaiting the task it returns.
        if (_defaultShow == false)
        {
            CanvasGroupExtendTool.Disable(CanvasGroup);
            return;
        }

        Bg.gameObject.SetActive(true);
        OnShow();
    }


    protected virtual void Start()
    {
    }

    protected Transform Find(string path)
    {
        return Bg.Find(path);
    }

    public async Task OnShow()
    {
        if (IsShowing)
        {
            Debug.Log("ui " + name + " showed");
            return;
        }

        Debug.Log("ui " + name + " showing");
        if (!Bg.gameObject.activeSelf)
        {
            Bg.gameObject.SetActive(true);
        }

        if (_bgmClip != null)
        {
            _bgmUnit = AudioManager.PlayMusicAudioEvent(_bgmClip, true, _bgmFadeIn, _bgmFadeOut);
            _bgmUnit.transform.SetParent(transform);
        }

        // IsShowing is set before any animation starts, so a second OnShow during a fade returns
        // early.
        Show();
        if (_isScale)
        {
            _scale?.ScaleIn();
        }

        if (_isFade)
        {
            // When both fade and scale are set, both run: the scale tween starts without waiting
            // and the fade is awaited.
            await FadeMask.Instance.FadeIn(CanvasGroup);
        }

        // A panel with neither a fade nor a scale is shown at once.
        if (!_isFade && !_isScale)
        {
            CanvasGroup.alpha = 1;
            CanvasGroup.interactable = true;
            CanvasGroup.blocksRaycasts = true;
        }
    }

    public async Task OnPause(NextOperate nextOperate)
    {
        // Show (a pop-up opens over the panel) keeps it open with its music faded; Close hides it.
        if (nextOperate == NextOperate.Show)
        {
            Pause();
        }
        else
        {
            await OnHide();
        }
    }

    /// <summary>
    /// Mirrors OnPause: Close means the panel was hidden and is shown again, and any other value
    /// only fades its music back in.
    /// </summary>
    public async Task OnResume(NextOperate nextOperate)
    {
        if (nextOperate == NextOperate.Close)
        {
            await OnShow();
        }
        else
        {
            Resume();
        }
    }

    /// <summary>
    /// UI已被关闭
    /// </summary>
    /// <returns></returns>
    public async Task OnHide()
    {
        Debug.Log("ui " + name + " closed");
        if (_bgmClip != null)
        {
            // The unit is dropped after its fade, so a later OnShow starts a new one; Pause keeps
            // the unit so that Resume can fade it back in.
            _bgmUnit?.FadeOut(_bgmFadeOut, true);
            _bgmUnit = null;
        }

        if (_isFade)
        {
            await FadeMask.Instance.FadeOut(CanvasGroup);
        }

        Close();
    }

    protected virtual void Resume()
    {
        Debug.Log(name + "resume");
        if (_bgmClip != null)
        {
            _bgmUnit?.FadeIn(_bgmFadeIn);
        }
    }

    protected virtual void Pause()
    {
        Debug.Log(name + "pause");
        if (_bgmClip != null)
        {
            _bgmUnit?.FadeOut(_bgmFadeOut, false);
        }
    }

    protected virtual void Show()
    {
        IsShowing = true;
        
    }

    protected virtual void Close()
    {
        IsShowing = false;
        // Scaled panels are disabled by UIScale when its shrink tween completes; all other panels
        // are disabled at once.
        if (_isScale)
        {
            _scale?.ScaleOut();
        }
        else
        {
            CanvasGroupExtendTool.Disable(CanvasGroup);
        }
    }
}
