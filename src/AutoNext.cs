    /*
     * Runs auto-read on the dialogue screen and swaps the bottom buttons between play and game
     * end. Auto-read can start only after the AutoRead ad reward. A coroutine then calls the
     * static NextAction every 2 seconds until StopRead or a player death stops it. NewGameStart
     * re-enables the start button and PlayerDeadEvent disables it. GameState.AutoRead follows
     * _isAuto, so a touch in CycleDialogueView does not advance the dialogue while auto-read runs.
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using NaughtyAttributes;
    using UnityEngine;
    using UnityEngine.UI;

    public class AutoNext : MonoBehaviour
    {

        [NaughtyAttributes.BoxGroup("开始自动")]
        [SerializeField]
        private Button _autoDiaButton;
        [NaughtyAttributes.BoxGroup("开始自动")]
        [SerializeField]
        private GameObject _autoMask;



        [NaughtyAttributes.BoxGroup("停止自动")]
        [SerializeField]
        private Button _stopAutoDiaButton;
        [NaughtyAttributes.BoxGroup("停止自动")]
        [SerializeField]
        private GameObject _stopAutoMask;

        [NaughtyAttributes.BoxGroup("再来一局")]
        [SerializeField]
        private GameObject _again;

        [NaughtyAttributes.BoxGroup("返回主页")]
        [SerializeField]
        private GameObject _backMenu;



        [NaughtyAttributes.BoxGroup("对话页")]
        [SerializeField]
        private ShowDia _anchorDia;
        [NaughtyAttributes.BoxGroup("广告页")]
        [SerializeField]
        private AutoRead _autoReadAd;

        /// <summary>
        /// The static no-op default lets the loop call it with no subscribers.
        /// </summary>
        public static Action NextAction = () =>
        {

        };

        private bool _isAuto = false;

        private WaitForSeconds _wait = new WaitForSeconds(2f);

        private Coroutine _autoRead;

        private bool _isGaming = false;

        private IUnRegister _newGameStart;
        private IUnRegister _playerDead;

        private void Awake()
        {
            _autoDiaButton.onClick.AddListener(StartAutoRead);
            _stopAutoDiaButton.onClick.AddListener(StopRead);
        }
        private void Start()
        {
            _newGameStart = MonoSingle<EventSystemManager>.Instance.Register<NewGameStart>(EnableNext);
            _playerDead = MonoSingle<EventSystemManager>.Instance.Register<PlayerDeadEvent>(DisableNext);

            // Starts in the manual state: the start button is usable and the stop button is masked
            // and not interactable.
            SetButton(false);
        }
        private void OnDestroy()
        {
            _newGameStart?.UnRegister();
            _playerDead?.UnRegister();
        }

        public void SetButton(bool autoRead)
    {
        //设置互斥显示，开始自动后只能关闭，反之亦然
        _autoDiaButton.interactable = !autoRead;
        _autoMask.gameObject.SetActive(autoRead);
        _stopAutoDiaButton.interactable = autoRead;
        _stopAutoMask.gameObject.SetActive(!autoRead);

    }


    private void StartAutoRead()
    {
        //设置广告必看
        if (_autoReadAd.IsGetReward == false)
        {
            return;
        }
        GameState.AutoRead = true;
        _isAuto = true;

        //开始自动播放
        _autoRead = StartCoroutine(AutoRead());
        SetButton(true);
    }

    private IEnumerator AutoRead()
    {
        _anchorDia.StopTip();
        while (_isAuto)
        {
            NextAction();
            yield return _wait;
        }
    }

    private void StopRead()
    {
        _isAuto = false;
        GameState.AutoRead = false;
        // Precondition: StartAutoRead has run. Only SetButton(true) makes the stop button
        // interactable.
        StopCoroutine(_autoRead);
        SetButton(false);
    }

    private void EnableNext(NewGameStart newGameStart)
    {
        _autoDiaButton.interactable = true;
    }

    /// <summary>
    /// On death auto-read stops as StopRead stops it, and the start button is disabled.
    /// </summary>
    private void DisableNext(PlayerDeadEvent playerDead)
    {
        // The guard covers a death that arrives before auto-read ever started.
        if (_autoRead != null)
        {
            StopCoroutine(_autoRead);
        }
        _isAuto = false;
        GameState.AutoRead = false;
        SetButton(false);
        // This runs after SetButton(false), which re-enables the start button, so the start button
        // stays disabled until the next NewGameStart.
        _autoDiaButton.interactable = false;
    }

    public void SwitchToGameEnd()
    {
        SetButtonState(true);
      
    }

    /// <summary>
    /// At game end only the "again" and "back to menu" objects are shown; during play only the two
    /// auto-read buttons are shown.
    /// </summary>
    private void SetButtonState(bool isEnd)
    {
        _again.SetActive(isEnd);
        _backMenu.SetActive(isEnd);
        _autoDiaButton.gameObject.SetActive(!isEnd);
        _stopAutoDiaButton.gameObject.SetActive(!isEnd);
    }

    public void SwitchToGameStart()
    {
        SetButtonState(false);
    }

}
