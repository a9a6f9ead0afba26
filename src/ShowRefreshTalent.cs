/*
 * Opens the talent-refresh ad popup only while TalentSelect's LookAdCount is below seven.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowRefreshTalent : ShowToggle<RefreshTalentAd>
{
    [SerializeField] TalentSelect _talentSelect;

    protected override void ToggleShow()
    {
        if (_talentSelect.LookAdCount >= 7)
        {
            return;
        }
        base.ToggleShow();
    }
}
