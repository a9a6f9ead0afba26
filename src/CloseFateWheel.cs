/// <summary>
/// 点击关闭命运之轮
/// </summary>
public class CloseFateWheel : CloseResumeToggle<MainMenu, FateWheel>
{
}
