/// <summary>
/// One level's row, held in LevelData.Levels under its level number.
/// </summary>
public class LevelItem
{
    //升到下一级所需经验
    public int NextLevelExperienceValue;
    //升级获得的属性点
    public int EffectAttributeValue;
}
