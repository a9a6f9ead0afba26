/*
 * Shows unlocked achievements one at a time as a sliding banner. ShowAchievement adds them to a
 * queue and starts ShowQueue when no loop is running. ShowQueue dequeues and awaits ShowItem until
 * the queue is empty, and it rechecks the count on each pass, so items queued during the loop are
 * still shown. _isShowing keeps a second loop from starting.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class AchievementPrompt : MonoSingle<AchievementPrompt>
{
    private RectTransform _rect;
    private CanvasGroup _canvas;
    private Queue<Achievement> _achievements = new Queue<Achievement>();
    private bool _isShowing = false;
    private float _hideTime = 5f;
    private Vector3 _defaultPos;

    private Vector3 _showPos;
    [SerializeField]
    private Text _actitle;

    protected override void Awake()
    {
        base.Awake();
        _rect = GetComponent<RectTransform>();
        _canvas = GetComponent<CanvasGroup>();
        // This rest position is reapplied after each banner. Only its X differs from the shown
        // position, because the tween moves X alone.
        _defaultPos = new Vector3(960, 871f, 0);
        _showPos = new Vector3(120, 871, 0);
    }
    public void ShowAchievement(List<Achievement> _newUnlockAchi)
    {
        _newUnlockAchi.ForEach(ac =>
        {
            _achievements.Enqueue(ac);
        });
        if (_isShowing == false)
        {
            ShowQueue();
        }
    }

    private async void ShowQueue()
    {
        _isShowing = true;
        while (_achievements.Count > 0)
        {
            var achi = _achievements.Dequeue();
            await ShowItem(achi);
        }
        _isShowing = false;
    }

    private async Task ShowItem(Achievement achievement)
    {
        _actitle.text = achievement.Name;
        _canvas.alpha = 1;

        // Each banner takes 3 seconds: a 0.5 s slide, a 1.5 s hold and a 1 s fade. The position
        // reset runs on completion, so the next banner starts from rest.
        Sequence seq = DOTween.Sequence();
        seq.Append(_rect.DOAnchorPos3DX(_showPos.x, 0.5f, false));
        seq.AppendInterval(1.5f);
        seq.Append(_canvas.DOFade(0, 1));
        await seq.OnComplete(() =>
        {
            _rect.anchoredPosition3D = _defaultPos;
        }).AsyncWaitForCompletion();
        
    }

}
