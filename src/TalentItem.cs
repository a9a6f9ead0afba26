/*
 * Drives one talent card on the pick screen: OnShow fills it with a talent's name, texts, effect
 * icon and rarity outline, and a click flips it from the front face to the back face that shows
 * this info. Each flip is a coroutine in two halves: rotate to 90 degrees, swap faces, then rotate
 * on, while IsActive blocks clicks and new flips. On the back face a click toggles selection
 * through TalentChangeEvent, whose owner can refuse a selection by returning false. SetIcons must
 * run before OnShow.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TalentItem : MonoBehaviour
{
    /// <summary>
    /// Talent shown now; passed back through TalentChangeEvent on every selection toggle.
    /// </summary>
    private Talent _currShow;
    /// <summary>
    /// True while this card's talent counts as chosen; OnShow clears it along with the mask.
    /// </summary>
    private bool _isSelect;
    private WaitForEndOfFrame _wait = new WaitForEndOfFrame();

    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌")]
    private GameObject _front;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌")]
    private GameObject _back;
    /// <summary>
    /// Which face is up; ToBack only starts from Front and ToFront only from Back, so a flip never
    /// begins on the wrong side.
    /// </summary>
    private CardState _CardState;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌信息")]
    private Text _textName;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌信息")]
    private Text _textValue;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌信息")]
    private Text _textDes;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌信息")]
    private Image _imageIcon;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("卡牌信息")]
    private Image _outLine;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("动画")]
    public GameObject _mask;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("动画")]
    public float _time = 0.3f;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("动画")]
    public float _rotateAngle = 0.3f;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("动画")]
    public Spine.Unity.SkeletonGraphic _starVFX;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("点击")]
    private Button _selectButton;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("点击")]
    private Image _selectButtonImage;
    [SerializeField]
    [NaughtyAttributes.BoxGroup("点击")]
    private Button _showDesButton;

    [SerializeField]
    [NaughtyAttributes.BoxGroup("翻转音效")]
    private AudioClip _sfx;
    /// <summary>
    /// Called with the talent and the wanted state; the result is read only when selecting, and
    /// false leaves the card unselected.
    /// </summary>
    public System.Func<Talent, bool,bool> TalentChangeEvent;

    private Color _defaultColor = Color.white;
    private Color _selectColor = new Color(117, 117, 117, 255);
    private Quaternion _90Angle = Quaternion.Euler(new Vector3(0, 90, 0));
    private Quaternion _180Angle = Quaternion.Euler(new Vector3(0, 180, 0));

    /// <summary>
    /// True for the whole of a flip; OnChange, StartBack and StartFront return early while it is
    /// set.
    /// </summary>
    public bool IsActive { get; private set; }
    private void Awake()
    {
        _selectButton.onClick.AddListener(OnChange);
        _showDesButton.onClick.AddListener(ShowTalentInfo);
        _selectButton.GetComponent<ShowTalentDecButton>().Register(this);
        // A flip has two halves of _time each, so halving here makes a full flip take the
        // inspector value.
        _time /= 2;
    }
    private Dictionary<int, Sprite> _icons;
    private Dictionary<int, Sprite> _rarityicons;
    public void SetIcons(Dictionary<int, Sprite> icon,Dictionary<int, Sprite> rarity)
    {
        _icons = icon;
        _rarityicons = rarity;
    }

    public void OnShow(Talent talent)
    {
        _isSelect = false ;
        _currShow = talent;
        _imageIcon.sprite =GetEffectIcon();
        _textName.text= talent.Name;
        _textValue.text = talent.EffectDescribe;
        _textDes.text = talent.Describe;
        // Outline is looked up by RandomWeight, which TalentSelect keys by each RarityIcon's
        // Width.
        _outLine.sprite = _rarityicons[talent.RandomWeight];
        _mask.SetActive(false);

        #region local func
        // Uses the first effect with a nonzero attribute id, else key 0, so the icon table needs
        // key 0 and every id used or the indexer throws.
        Sprite GetEffectIcon()
        {
            foreach (var v in talent.Effects)
            {
                if(v.EffectAttributeId != 0)
                {
                    return _icons[v.EffectAttributeId];
                }
            }
            return _icons[0];
        }
        #endregion
    }
    public void OnReset(bool isSwitchTalent)
    {

        // An open description is closed through the toggle, so _isShowDes stays in step with the
        // panel.
        if (_isShowDes)
        {
            ShowTalentInfo();
        }
        // true animates back to the front with sound, as on a reroll; false snaps there at once.
        if (isSwitchTalent)
        {
            StartFront();
        }
        else
        {
            OnClose();
        }
        _starVFX.gameObject.SetActive(false);
    }
    private void OnClose()
    {
        _CardState = CardState.Front;
        _selectButton.transform.rotation = Quaternion.identity;
        _front.SetActive(true);
        _back.SetActive(false);
        _textDes.transform.parent.gameObject.SetActive(false);
        CardInfo(false);
    }
    private void OnChange()
    {
        if (IsActive) return;
        // Front face: a click only flips. Back face: a click toggles selection.
        if (_CardState == CardState.Back)
        {
            if (_isSelect)
            {
                TalentChangeEvent(_currShow, false);
                _isSelect = false;
                _mask.SetActive(false);
            }
            else
            {
                // Example: with three already chosen, TalentSelect returns false, so _isSelect and
                // the mask stay off.
                if (TalentChangeEvent(_currShow, true))
                {
                    _isSelect = true;
                    _mask.SetActive(true);
                }
            }
        }
        else
        {
            StartBack();
        }
    }
    public void Init()
    {
        _selectButton.transform.localEulerAngles = Vector3.zero;
        _textDes.transform.parent.gameObject.SetActive(false);
        CardInfo(false);
    }
    private void Start()
    {
        Init();
    }
    public void StartBack()
    {
        if (IsActive) return;
        StopAllCoroutines();
        StartCoroutine(ToBack());
    }
    public void StartFront()
    {
        if (IsActive) return;
        StopAllCoroutines();
        StartCoroutine(ToFront());
    } 
    IEnumerator ToBack()
    {
        if (_CardState != CardState.Front) yield break;
        IsActive = true;
        float animTime = 0;
        AudioManager.PlaySFXAudioEvent(AudioType.UISFX, _sfx);

        do
        {
            // Lerp clamps t at 1, and animTime grows after the yield, so the last sampled frame
            // may stop just short of 90 degrees.
            _selectButton.transform.rotation =
                Quaternion.Lerp(Quaternion.identity, _90Angle, animTime / _time);
            yield return _wait;
            animTime += Time.deltaTime;
        } while (animTime < _time);

        _front.gameObject.SetActive(false);
        _back.gameObject.SetActive(true);
        CardInfo(true);
        animTime = 0;
        do
        {
            _selectButton.transform.rotation = Quaternion.Lerp(_90Angle, _180Angle, animTime / _time);
            yield return _wait;
            animTime += Time.deltaTime;
        } while (animTime < _time);
        // Settles at a small y angle; ToFront treats y == 0 as already at the front, so a
        // _rotateAngle of 0 would keep the card from flipping back.
        _selectButton.transform.localEulerAngles = new Vector3(0, _rotateAngle, 0);
        IsActive = false;
        _CardState = CardState.Back;

        _starVFX.gameObject.SetActive(true);
        _starVFX.AnimationState.SetAnimation(0, "animation", false);
    }
    void CardInfo(bool canUse)
    {
        // Name, value and outline are shown only while the back face is up.
        _outLine.gameObject.SetActive(canUse);
        _textValue.gameObject.SetActive(canUse);
        _textName.gameObject.SetActive(canUse);
    }
    IEnumerator ToFront()
    {
        // A y of exactly 0 means the card already sits in the front pose; the state check covers
        // cards never flipped.
        if (_selectButton.transform.localEulerAngles.y == 0) yield break;
        if (_CardState != CardState.Back) yield break;
        IsActive = true;
        float animTime = 0;
        AudioManager.PlaySFXAudioEvent(AudioType.UISFX, _sfx);
        do
        {
            _selectButton.transform.rotation =
                Quaternion.Lerp(_180Angle, _90Angle, animTime / _time);
            yield return _wait;
            animTime += Time.deltaTime;
        } while (animTime < _time);
        _front.gameObject.SetActive(true);
        _back.gameObject.SetActive(false);
        animTime = 0;
        do
        {
            _selectButton.transform.rotation =
                Quaternion.Lerp(_90Angle, Quaternion.identity, animTime / _time);
            yield return _wait;
            animTime += Time.deltaTime;
        } while (animTime < _time);
        _selectButton.transform.localEulerAngles = Vector3.zero;
        IsActive = false;
        _CardState = CardState.Front;
        CardInfo(false);
    }

    private bool _isShowDes;
    public void ShowTalentInfo()
    {
        if (!_isShowDes)
        {
            _textDes.transform.parent.gameObject.SetActive(true);
            _isShowDes = true;
        }
        else
        {
            _textDes.transform.parent.gameObject.SetActive(false);
            _isShowDes = false;
        }
    }
}
