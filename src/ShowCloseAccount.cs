/*
 * Show toggle from ShowDia to CloseAccount that chooses NextOperate.Show as its next operation.
 */
using UnityEngine;

public class ShowCloseAccount : ShowPauseToggle<ShowDia, CloseAccount>
{
    protected override NextOperate _nextOperate => NextOperate.Show;
}
