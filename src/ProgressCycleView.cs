/*
 * Lays out achievement rows in a content rect and reuses row objects. Each open takes rows from a
 * stack of hidden ones or instantiates new ones, and each close hides every shown row and pushes
 * it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressCycleView : MonoBehaviour
{
    [SerializeField] private AchievementUI _prefab;
    [SerializeField] private RectTransform _contentRect;

    private Stack<AchievementUI> _uis = new Stack<AchievementUI>();
    private List<AchievementUI>  _shows = new List<AchievementUI>();

    public void OnStartShow(List<AchievementProgress> _progresses)
    {
        for (int i = 0; i < _progresses.Count; i++)
        {
            var allAchievement = GetOneUI();
            allAchievement.UpdateShowData(i, _progresses[i]);
            _shows.Add(allAchievement);
        }

        // Forces the layout to rebuild this frame so the new rows are placed at once.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_contentRect);
    }

    public void OnClose()
    {
        // OnClose must run before the next OnStartShow; otherwise shown rows are not reused and
        // new rows are added beside them.
        foreach (var ui in _shows)
        {
            ui.gameObject.SetActive(false);
            _uis.Push(ui);
        }

        _shows.Clear();
    }

    public AchievementUI GetOneUI()
    {
        if (_uis.Count > 0)
        {
            var pop = _uis.Pop();
            pop.gameObject.SetActive(true);
            return pop;
        }

        var instantiate = Instantiate(_prefab, _contentRect).GetComponent<AchievementUI>();
        instantiate.Rect.SetParent(_contentRect);
        // New rows get width 975 and top-centre anchors.
        instantiate.Rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 975);
        instantiate.Rect.anchoredPosition3D = Vector3.zero;
        instantiate.Rect.anchorMin          = new Vector2(0.5f, 1f);
        instantiate.Rect.anchorMax          = new Vector2(0.5f, 1f);
        instantiate.Rect.localPosition      = Vector3.zero;
        instantiate.Rect.localScale         = Vector3.one;
        instantiate.Rect.localEulerAngles   = Vector3.zero;
        return instantiate;
    }
}
