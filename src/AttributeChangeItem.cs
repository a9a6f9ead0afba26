/*
 * One row of the attribute panel. It shows a name and value, has plus and minus buttons that
 * change the value by one through PlayerEvent.ChangeAttribute, and moves a radar corner with the
 * value. OnShow must run before any click, because it sets the type id and the maximum that Add
 * and Reduce use. CheckCanChange recomputes the button states after each change and whenever
 * AttributeChange.MoreAttribute fires.
 */
using NaughtyAttributes;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AttributeChangeItem : MonoBehaviour
{
    [SerializeField]
    private Text _name;

    [SerializeField]
    [BoxGroup("减")]
    private Button _reduce;
    [SerializeField]
    [BoxGroup("减")]
    private GameObject _reduceMask;

    [SerializeField]
    [BoxGroup("加")]
    private Button _add;
    [SerializeField]
    [BoxGroup("加")]
    private GameObject _addMask;

    [SerializeField]
    private Text _value;

    private bool _canAdd;
    private bool _canReduce;
    [SerializeField]
    private float _gap;

    private Vector2 _maxLocalPos;
    private float _maxAttInit;

    private int _typeId;

    private int _currValue;

    public Action<AttributeType, Vector2> UpdateRadar = (type, pos) =>
    {

    };
    /// <summary>
    /// Places the corner on a hexagon. The radius is half the map height minus _gap, and the angle
    /// is (startIndex + index) × 60°. With height 400, gap 20, start 2 and index 0, the radius is
    /// 180 and the angle 120°, which gives (-90, ≈155.9).
    /// </summary>
    public void RadarMapWidth(int startIndex, int index, float radarMapHeight)
    {
        var redar_radius = radarMapHeight / 2 - _gap; 
        var redar_angle = 2 * Mathf.PI * (startIndex + index) / 6;
        var redar_point_x = redar_radius * Mathf.Cos(redar_angle);
        var redar_point_y = redar_radius * Mathf.Sin(redar_angle);

        _maxLocalPos = new Vector2(redar_point_x, redar_point_y);
    }
    private void Awake()
    {
        _reduce.onClick.AddListener(Reduce);
        _add.onClick.AddListener(Add);
    }

    private void Start()
    {
        // The matching removal in OnDestroy stops the static delegate from holding destroyed rows.
        AttributeChange.MoreAttribute += NoRemainAttribute;
    }

    private void OnDestroy()
    {
        AttributeChange.MoreAttribute -= NoRemainAttribute;
    }

    private void NoRemainAttribute(bool haveRemain)
    {
        CheckCanChange();
    }

    public void OnShowValue(int value)
    {
        _currValue = value;
        _value.text = _currValue.ToString();
        UpdateRadar(((AttributeType)_typeId), Vector2.Lerp(Vector2.zero, _maxLocalPos, _currValue / 50.0f));
        CheckCanChange();
    }

    private void CheckCanChange()
    {
        // In fate-wheel mode the remaining points come from saved user data; otherwise they come
        // from the current player.
        bool RemainIsZero()
        {
            if (GameState.FateWheel)
            {
                return MonoSingle<UserPrefsManager>.Instance.PlayerData.AvailableAgnPtValue == 0;
            }
            else
            {
                return MonoSingle<PlayerManager>.Instance.Player.AvailableAttributeCount == 0;
            }
        }
        void EnableAdd()
        {
            _canAdd = true;
            _addMask.SetActive(!_canAdd);
            _add.transition = Selectable.Transition.ColorTint;
            if (_add.interactable == false)
            {
                _add.interactable = true;
            }
        }

        var remian_is_zero = RemainIsZero();

        // Adding is blocked at the attribute maximum or when no points remain. The blocked state
        // only shows the mask and drops the color tint, so the button stays clickable and Add can
        // explain the block with a tip.
        if (_currValue >= _maxAttInit || remian_is_zero == true)
        {
            _canAdd = false;
            _addMask.SetActive(true);
            _add.transition = Selectable.Transition.None;
        }
        else
        {
            EnableAdd();
        }

        // In fate-wheel mode reducing is always blocked, and the remaining checks are skipped.
        if (GameState.FateWheel)
        {
            _canReduce = false;
            _reduceMask.SetActive(true);
            _reduce.transition = Selectable.Transition.None;
            return;
        }

        // Outside fate-wheel mode, a value can't drop below zero or below the player's default for
        // this attribute.
        if (_currValue <= 0 || _currValue <= MonoSingle<PlayerManager>.Instance.Player.DefaultAttributesDict[_typeId])
        {
            _canReduce = false;
            _reduceMask.SetActive(true);
            _reduce.transition = Selectable.Transition.None;
        }
        else
        {
            if (_currValue > 0)
            {
                _canReduce = true;
                _reduce.interactable = true;
                _reduceMask.SetActive(!_canReduce);
                _reduce.transition = Selectable.Transition.ColorTint;
            }
        }
    }

    public void OnShow(PlayerAttribute playerAttribute)
    {
        _currValue = playerAttribute.Value;
        _name.text = MonoSingle<LoadAllData>.Instance.AttributeList.Attributes[playerAttribute.Id].Name;
        _value.text = _currValue.ToString();
        _typeId = playerAttribute.Id;
        _maxAttInit = MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[_typeId].Value;
        // _maxAttInit is a float, so this is not integer division. Vector2.Lerp clamps the ratio
        // to 0..1, so with value 5 and max 10 the point sits halfway out.
        UpdateRadar(((AttributeType)_typeId), Vector2.Lerp(Vector2.zero, _maxLocalPos, _currValue / _maxAttInit));
        CheckCanChange();
    }

    private void Add()
    {
        if (_canAdd == false)
        {
            TipQueue.ShowTipAction("无法增加此属性");
            return;
        }
        // ChangeAttribute returns the stored value after the change, and that becomes the shown
        // value.
        _currValue = SingleBase<PlayerEvent>.Instance.ChangeAttribute(_typeId, 1);
        _value.text = _currValue.ToString();
        UpdateRadar(((AttributeType)_typeId), Vector2.Lerp(Vector2.zero, _maxLocalPos, _currValue / _maxAttInit));
        CheckCanChange();
    }

    private void Reduce()
    {
        if (_canReduce == false)
        {
            TipQueue.ShowTipAction("无法减少此属性");
            return;
        }

        _currValue = SingleBase<PlayerEvent>.Instance.ChangeAttribute(_typeId, -1);
        _value.text = _currValue.ToString();
        UpdateRadar(((AttributeType)_typeId), Vector2.Lerp(Vector2.zero, _maxLocalPos, _currValue / _maxAttInit));  
        CheckCanChange();
    }

}
