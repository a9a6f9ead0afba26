/*
 * After the base toggle runs, it clears GameState.IsGaming, so screen touches stop advancing the
 * dialogue.
 */
using UnityEngine;

public class CloseDiaShowTalentSelect : ShowPauseToggle<ShowDia, TalentSelect>
{
    protected override void OnTrigger()
    {
        base.OnTrigger();
        GameState.IsGaming = false;
    }
}
