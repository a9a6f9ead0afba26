using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 打开更多选项页面
/// </summary>
public class ShowGameSet : ShowToggle<GameSet>
{
}
