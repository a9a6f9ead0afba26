/*
 * Each call starts a coroutine that reuses a free Text or instantiates one under _parent. The
 * coroutine moves the tip upward and fades it over _showTime seconds, then deactivates it and
 * pushes it back for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an attribute change ("+N"/"-N") that rises and fades away where the attribute is shown.
/// </summary>
public class ValueTipManager : MonoSingle<ValueTipManager>
{
    [SerializeField] private Text _prefab;

    [SerializeField] private RectTransform _parent;

    [SerializeField] private float _riseHeight = 80;

    [SerializeField] private float _showTime = 1;

    private readonly Stack<Text> _free = new Stack<Text>();

    public static void ShowTipRectTransform(Vector3 position, int change)
    {
        Instance.StartCoroutine(Instance.ShowTip(position, change));
    }

    private IEnumerator ShowTip(Vector3 position, int change)
    {
        Text tip = _free.Count > 0 ? _free.Pop() : Instantiate(_prefab, _parent);
        tip.gameObject.SetActive(true);
        // The format always gives a sign: 3 shows "+3", -2 shows "-2", and 0 uses the first
        // section, "+0".
        tip.text = change.ToString("+0;-0");
        Color color = tip.color;
        for (float time = 0; time < _showTime; time += Time.deltaTime)
        {
            // Halfway through, with the defaults of 80 and 1 second, the tip sits 40 units above
            // position at half alpha.
            tip.transform.position = position + Vector3.up * (_riseHeight * time / _showTime);
            color.a = 1 - time / _showTime;
            tip.color = color;
            yield return null;
        }

        tip.gameObject.SetActive(false);
        _free.Push(tip);
    }
}
