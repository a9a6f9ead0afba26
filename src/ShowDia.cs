/*
 * Dialogue screen for a running game: each MeetNewEvent from PlayerEvent is shown in the cycling
 * dialogue view. A touch tip appears three seconds after Show unless a new event or the player's
 * death comes first. Show resets the view, republishes the gaming attributes, marks the game as
 * running, starts the player's next step and loads ads on the close and auto-read popups. Close
 * clears the view and disposes those ads. _showTiping and _cancellationTip track the pending tip
 * so StopTip can cancel or hide it.
 */
using System.Collections;
using NaughtyAttributes;
using UnityEngine;

public class ShowDia : UIBase
{
    [SerializeField]
    CycleDialogueView _cycleDia;

    [SerializeField] RectTransform _autoRect;
    [SerializeField] AutoNext _autoNextButton;

    [SerializeField][BoxGroup("子弹窗")] CloseAccount _closePage;
    [SerializeField][BoxGroup("子弹窗")] AutoRead _autoRead;

    public BreatheTip _tipBreathe;
    public GameObject _tipBreatheObj;

    bool _showTiping;
    Coroutine _cancellationTip;
    bool _playerIsDead;
    IUnRegister _playerDead;
    WaitForSeconds _wait = new WaitForSeconds(3f);

    protected override void Awake()
    {
        base.Awake();
        // Subscribed in Awake rather than Show, so events raised before the first Show still reach
        // the view; OnDestroy unsubscribes.
        SingleBase<PlayerEvent>.Instance.MeetNewEvent += ShowNewDia;
    }

    private void OnDestroy()
    {
        SingleBase<PlayerEvent>.Instance.MeetNewEvent -= ShowNewDia;
        // _playerDead is assigned in Register, so this relies on Register having run before the
        // object is destroyed.
        _playerDead.UnRegister();
    }

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<ShowDia>(this);

        _playerDead = MonoSingle<EventSystemManager>.Instance.Register<PlayerDeadEvent>(WhenFirstDead);
    }

    public void ShowNewDia(int lifetime, EffectEvent effectEvent)
    {
        _cycleDia.OnShow(effectEvent);
        
        // Any new dialogue cancels a pending tip or hides one already shown.
        StopTip();
    }

    private void WhenFirstDead(PlayerDeadEvent playerDeadEvent)
    {
        StopTip();

        // The flag stops a pending tip from showing after death, and Show resets it for the next
        // game.
        _playerIsDead = true;
    }

    public void StopTip()
    {
        if (_showTiping)
        {
            // The handle is null until Show first starts the coroutine.
            if (_cancellationTip != null)
            {
                StopCoroutine(_cancellationTip);
            }
            _showTiping = false;
            _tipBreatheObj.SetActive(false);
        }
    }

    protected override void Show()
    {
        base.Show();

        _playerIsDead = false;

        _autoNextButton.SwitchToGameStart();
        _autoNextButton.SetButton(false);

        // Each current gaming attribute is pushed through PlayerAttributeChange, so the screen
        // starts from the player's present values.
        foreach (var item in MonoSingle<PlayerManager>.Instance.Player.GamingAttributesDict)
        {
            SingleBase<PlayerEvent>.Instance.PlayerAttributeChange(item.Key, item.Value, 1, true);
        }

        GameState.DiaCanContinue = true;
        GameState.IsGaming = true;
        
        // The flags are set and the view emptied before RunNext, so the first step lands in a
        // cleared view during a running game.
        _cycleDia.ResetContent();
        MonoSingle<PlayerManager>.Instance.Player.RunNext();

        _tipBreatheObj.SetActive(false);
        // The tip is hidden first, then the three-second countdown starts again from this Show.
        _cancellationTip = StartCoroutine(TipTouch());

        _closePage.LoadAllAd();
        _autoRead.LoadAllAd();
        _autoRead.InitGetReward();
    }

    void ShowTip()
    {
        if (!_playerIsDead)
        {
            _tipBreatheObj.SetActive(true);
            _tipBreathe.Onshow();
        }
    }

    IEnumerator TipTouch()
    {
        _showTiping = true;
        // A single cached three-second wait is reused for every run.
        yield return _wait;
        ShowTip();
    }

    protected override void Resume()
    {
        base.Resume();
        // Coming back to this screen always turns auto-read off.
        GameState.AutoRead = false;
    }

    protected override void Close()
    {
        // Content is cleared before the base close, so the next Show starts from an empty view.
        _cycleDia.ResetContent();
        base.Close();

        _closePage.DisposeAllAdd();
        _autoRead.DisposeAllAdd();
    }
}
