using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 点击打开命运之轮
/// </summary>
public class ShowFateWheel : ShowPauseToggle<MainMenu, FateWheel>
{
}
