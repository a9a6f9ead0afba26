/*
 * Pooled, scrolling log of dialogue lines. AddNewOne takes an item from the pool and fills it,
 * which sets its height. It then stacks the item under the previous one, grows the content and
 * scrolls to the bottom. ResetContent returns every item to the pool and shrinks the content to
 * its top and bottom spacing. While a game runs, Update turns a touch between the next button and
 * the player info bar into the next step.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

    public class CycleDialogueView : MonoPool<DialogueItem>
    {
        public static Dictionary<int, int> IndexAndTime = new Dictionary<int, int>();
        [SerializeField]
        private RectTransform _nextButtonRect;

        [SerializeField]
        private RectTransform _playerInfoRect;

        [SerializeField]
        private int _width;

        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private ScrollRect _scrollRect;
        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private RectTransform _contentRect;
        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private float _moveButtomSpeed;
        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private float _spacingTop;
        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private float _spacingBottom;
        [NaughtyAttributes.BoxGroup("ScrollView")]
        [SerializeField]
        private Vector2 _spacingSize;

        private float _contentSizeHeight;

        private List<DialogueItem> _shows = new List<DialogueItem>();
        public void OnShow(EffectEvent effectEvent)
        {
            AddNewOne(effectEvent, true);
        }


        public void AddNewOne(EffectEvent data, bool jumpToBottom)
        {

            var item = GetChild();
            item.gameObject.SetActive(true);

            item.Rect.SetParent(_contentRect);
            item.Rect.SetAsLastSibling();

            item.UpdateShowData(data);

            // This must come before _shows.Add, because UpdateContent reads the last entry of
            // _shows as the item above.
            UpdateContent(item);
            _scrollRect.verticalNormalizedPosition = 0;
            _shows.Add(item);
        }

    private void Update()
    {
        if (GameState.IsGaming && Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                GameState.IsPress = true;
                // Only a touch above the next button's height and below the player info bar
                // advances the dialogue, and never during auto-read or an ad.
                if (touch.position.y > _nextButtonRect.rect.height)
                {
                    if (touch.position.y < Screen.height - _playerInfoRect.rect.height)
                    {
                        if (GameState.AutoRead == false && GameState.IsShowAd == false)
                        {
                            MonoSingle<PlayerManager>.Instance.Player.RunNext();
                        }
                    }
                }

            }
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                GameState.IsPress = false;
            }
        }
    }
    protected void UpdateContent(DialogueItem dialogueItem)
        {
            if (_shows.Count == 0)
            {
                // Items are anchored at the content's top center, so y grows more negative
                // downward. With _spacingTop 20 and height 100, the first item sits at -70.
                dialogueItem.Rect.anchoredPosition3D = Vector3.zero - new Vector3(0, _spacingTop + dialogueItem.Rect.rect.height / 2, 0);
                _contentSizeHeight += dialogueItem.Rect.rect.height;
            }
            else
            {
                var last = _shows[_shows.Count - 1].Rect;
                // A next item of height 60 with spacing 10 sits at -70 - (50 + 10 + 30) = -160,
                // and the content grows by 70.
                dialogueItem.Rect.anchoredPosition3D = last.anchoredPosition3D - new Vector3(0, last.rect.height / 2 + _spacingSize.y + dialogueItem.Rect.rect.height / 2, 0);

                _contentSizeHeight += (dialogueItem.Rect.rect.height + _spacingSize.y);

            }

            _contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _contentSizeHeight);

        }
        protected override DialogueItem Product()
        {
            var obj = Instantiate(_prefab, _contentRect);
            var item = obj.GetComponent<DialogueItem>();
            // Width and top-center anchors are fixed once at creation; DialogueItem sets the
            // height later for each line.
            item.Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _width);
            item.Rect.anchorMin = new Vector2(0.5f, 1f);
            item.Rect.anchorMax = new Vector2(0.5f, 1f);

            item.Rect.localScale = Vector3.one;
            item.Rect.localEulerAngles = Vector3.zero;

            return item;
        }
        public void ResetContent()
        {
            foreach (var item in _shows)
            {
                BackPool(item);
            }
            _shows.Clear();

            _scrollRect.verticalNormalizedPosition = 1;
            // The top and bottom spacing is counted here, so UpdateContent only adds item heights
            // and gaps.
            _contentSizeHeight = _spacingTop + _spacingBottom;
            _contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _contentSizeHeight);
        }
    }
