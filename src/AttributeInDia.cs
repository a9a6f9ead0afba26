/*
 * Shows one attribute's value on the dialogue screen; the attribute is chosen by the serialized
 * _Type. It listens to PlayerEvent.PlayerAttributeChange, ignores other ids and updates the text.
 * For updates that are not the first, it also shows a floating tip with any nonzero change.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static Newtonsoft.Json.Serialization.JsonPropertyCollection;

public class AttributeInDia : MonoBehaviour
{
    [SerializeField]
    private AttributeType _Type;

    [SerializeField]
    private Text _text;

    private int _typeId;

    private Vector3 _angle = new Vector3(360, 0, 0);
    private System.Threading.CancellationToken _cancellation;

    private Coroutine _rotate;

    private WaitForEndOfFrame _wait = new WaitForEndOfFrame();

    private int _currValue;

    private Task _task;

    [SerializeField]
    private float _rotateTime;
    private void Awake()
    {
        SingleBase<PlayerEvent>.Instance.PlayerAttributeChange += UpDatePlayerAttribute;
        _typeId = (int)_Type;
    }

    private void OnDestroy()
    {
        SingleBase<PlayerEvent>.Instance.PlayerAttributeChange -= UpDatePlayerAttribute;
    }

    private void UpDatePlayerAttribute(int typeId, int value, int change, bool isFirst)
    {
        if (typeId == _typeId)
        {
            // The first update sets the value silently, with no change tip.
            if (isFirst)
            {
                UpdateData(value);
                return;
            }
            UpdateData(value);
            if (change != 0)
            {
                ValueTipManager.ShowTipRectTransform(_text.transform.position, change);
            }
            
        }
    }

    private void UpdateData(int newValue)
    {
        _currValue = newValue;
        _text.text = newValue.ToString();
    }

    /// <summary>
    /// Coroutine form of the update. It shows a tip for the difference from the last value, spins
    /// the object once around X over _rotateTime seconds, and only then writes the new text. A zero
    /// difference ends it at once, without touching the text.
    /// </summary>
    private IEnumerator UpdateTextRotate(int newValue)
    {
        var rotateTime = 0f;
        var changeValue = newValue - _currValue;
        _currValue = newValue;
        if (changeValue == 0)
        {
            yield break;
        }

        ValueTipManager.ShowTipRectTransform(_text.transform.position, changeValue);
        do
        {
            rotateTime += Time.deltaTime;
            transform.localEulerAngles = Vector3.Lerp(Vector3.zero, _angle, rotateTime / _rotateTime);
            

            yield return _wait;
        } while (rotateTime < _rotateTime);
        _text.text = newValue.ToString();
        yield break;
    }
}
