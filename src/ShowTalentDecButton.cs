/*
 * Long-press detector for a talent button. Pointer down starts a coroutine that adds each frame's
 * time to _time. Pointer up stops it and shows the registered TalentItem's info if the press
 * lasted longer than _pressTime. Register must supply the item first. For example, with _pressTime
 * 0.5, a release after 0.6 seconds shows the info, while a quick tap does not.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 天赋选择界面天赋技能按钮
/// </summary>
public class ShowTalentDecButton : MonoBehaviour,IPointerUpHandler,IPointerDownHandler
{
    [SerializeField] float _pressTime;

    TalentItem _talentItem;
    Coroutine _timer;
    float _time;

    bool _isShow;
    bool _isPressDown;
    WaitForEndOfFrame _wait = new WaitForEndOfFrame();

    public void Register(TalentItem talentItem)
    {
        _talentItem = talentItem;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (_timer != null)
        {
            StopCoroutine(_timer);
        }

        if (_time > _pressTime)
        {
            _talentItem.ShowTalentInfo();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isPressDown = true;
        _timer = StartCoroutine(TimerProgress());
    }

    //计时器
    IEnumerator TimerProgress()
    {
        _time = 0;
        do
        {
            _time += Time.deltaTime;
            yield return _wait;
        } while (_isPressDown);
    }
}
