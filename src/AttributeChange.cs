/*
 * Abstract base for attribute-point panels. Awake goes through the children of "Distribute",
 * places each AttributeChangeItem's radar corner and routes its radar updates to the shared Radar.
 * It also binds the remaining-points label to PlayerEvent, and OnDestroy removes that binding.
 */
using NaughtyAttributes;
using NPOI.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class AttributeChange : UIBase
{
    [NaughtyAttributes.BoxGroup("公用控件")]
    [SerializeField]
    private Text _remainCount;
    [NaughtyAttributes.BoxGroup("公用控件")]
    [SerializeField]
    private RectTransform _radarBgRect;
    [BoxGroup("公用控件")]
    [SerializeField]
    private Radar _radar;

    public Text RemainCount
    {
        get { return _remainCount; }
    }
    private Transform _childItemsAnchor;
    private bool _hadAdAward;
    protected List<AttributeChangeItem> _items = new List<AttributeChangeItem>();

    /// <summary>
    /// Maps an attribute id to the row that shows it. GameAttributeChange.Show fills it, and the
    /// random distribution looks rows up by id.
    /// </summary>
    protected Dictionary<int, AttributeChangeItem> _attShowUIID = new Dictionary<int, AttributeChangeItem>();
    /// <summary>
    /// The static no-op default lets the event be invoked with no subscribers. Each
    /// AttributeChangeItem adds itself in Start.
    /// </summary>
    public static Action<bool> MoreAttribute = (haveRemain) =>
        {

        };
    protected override void Awake()
    {
        base.Awake();
        _childItemsAnchor = Find("Distribute");
        for (int i = 0; i < _childItemsAnchor.childCount; i++)
        {
            var item = _childItemsAnchor.GetChild(i).GetComponent<AttributeChangeItem>();
            if (item != null)
            {
                // This passes the child index, not a count of items found, so a child without the
                // component still takes up a radar corner.
                item.RadarMapWidth(2, i, _radarBgRect.rect.size.y);
                item.UpdateRadar = _radar.AddAttributeCornerPos;
                _items.Add(item);
            }
        }

        SingleBase<PlayerEvent>.Instance.RemainingAttributeCountChange += PlayerRemainingAttributeCountChange;
    }

    private void PlayerRemainingAttributeCountChange(int value)
    {
        _remainCount.text = value.ToString();
    }

    private void OnDestroy()
    {
        SingleBase<PlayerEvent>.Instance.RemainingAttributeCountChange -= PlayerRemainingAttributeCountChange;
    }

}
