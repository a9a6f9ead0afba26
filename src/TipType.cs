/// <summary>
/// Breathe is zero, so an unset TipType uses the opacity change.
/// </summary>
public enum TipType
{
    Breathe,       //光标透明度变化
    UpSlider       //光标滑动
}
