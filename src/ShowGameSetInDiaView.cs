/// <summary>
/// 对话界面点击生成游戏设置界面蒙版
/// </summary>
public class ShowGameSetInDiaView : ShowToggle<GameSet>
{
}
