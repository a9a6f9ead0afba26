using UnityEngine;

/// <summary>
/// 玩家重置属性界面
/// </summary>
public class ShowResetAtt : ShowToggle<ResetAttribute>
{
}
