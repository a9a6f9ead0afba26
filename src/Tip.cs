/*
 * Shows one short prompt at a time. Register subscribes ShowTip to TipPromptEvent. Each accepted
 * prompt runs a coroutine that slides the tip up while fading in over half of _showTime, holds for
 * _staticShowTiem seconds, then slides further up while fading out. OnDestroy drops the
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class Tip : UIBase
{
    private Image _image;
    [SerializeField]
    private Text _text;
    private CanvasGroup _canvasGroup;

    //动画参数
    private Vector3 _showPos = new Vector3(0, Screen.height / 10, 0);
    /// <summary>
    /// Screen.height is an int, so these divide in whole numbers: at 1080 the heights are 108, 135
    /// and 180.
    /// </summary>
    private Vector3 _staticShowPos = new Vector3(0, Screen.height / 8, 0);
    private Vector3 _hidePos = new Vector3(0, Screen.height / 6, 0);

    private float _staticShowTiem = 1;//定格时长
    private float _showTime = 3;

    private WaitForEndOfFrame wait = new WaitForEndOfFrame();

    private bool _isShowing;

    private IUnRegister _tipPrompt;

    protected override void Awake()
    {
        base.Awake();
        _image = Bg.GetComponent<Image>();
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    protected override void Register()
    {
        UIManager.Instance.Register(this);
        _tipPrompt = EventSystemManager.Instance.Register<TipPromptEvent>(ShowTip);
    }

    private void OnDestroy()
    {
        _tipPrompt.UnRegister();
    }

    private void ShowTip(TipPromptEvent tipText)
    {
        // A prompt arriving during a display is dropped, not queued.
        if (_isShowing) 
        {
            return;
        }
        StartCoroutine(ShowTip(tipText.Prompt));
    }

    private IEnumerator ShowTip(string text)
    {
        OnShow();
        _isShowing = true;
        _rect.anchoredPosition3D = _showPos;
        _text.text = text;
        float currShow = 0;//当前显示显示进度
        // With _showTime 3, the fade-in and fade-out each take 1.5 seconds.
        float halfShowTime = _showTime / 2;//显示时间
        float lerpNum;
        do
        {
            lerpNum = currShow / halfShowTime;
            _rect.anchoredPosition3D = Vector3.Lerp(_showPos, _staticShowPos, lerpNum);
            _canvasGroup.alpha = lerpNum;
            currShow += Time.deltaTime;
            yield return wait;
        } while (currShow < halfShowTime);

        yield return new WaitForSeconds(_staticShowTiem);
        lerpNum = 0;
        do
        {
            // currShow counts down from where the fade-in left it, so lerpNum falls from about 1
            // to 0: alpha fades out while 1 - lerpNum moves the tip toward _hidePos.
            lerpNum = currShow / halfShowTime;
            _rect.anchoredPosition3D = Vector3.Lerp(_staticShowPos, _hidePos, 1 - lerpNum);
            _canvasGroup.alpha = lerpNum;
            currShow -= Time.deltaTime;
            yield return wait;
        } while (currShow > 0);
        _isShowing = false;
        OnHide();
    }
}

public class TipPromptEvent : GameEvent
{
    public string Prompt {get;private set;}
    public TipPromptEvent(string text) 
    {
        Prompt = text;
    }
}
