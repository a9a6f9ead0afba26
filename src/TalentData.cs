/*
 * Plain data types for talents read from JSON. Each talent carries attribute effects and two
 * weights: RandomProbability is its random-draw weight, while RandomWeight groups talents in
 * LoadAllData.
 */
using System.Collections.Generic;

public class EffectAttribute
{
    public int EffectAttributeId;
    public int EffectAttributeValue;
}

public class Talent : IRandomWight
{
    public int Id;
    //天赋类型
    //1、只能在开局生效的
    //2、只能在游戏中生效
    //3、开局生效和游戏中生效
    public int TalentType;
    public string Name;
    public string Describe;
    public string EffectDescribe;
    public string Local_String_Id;
    public EffectAttribute[] Effects;
    
    //本群权重
    public int RandomWeight;
    //正式权重
    public int RandomProbability;
    
    public int Wight => RandomProbability;
}

public class TalentList
{
    public List<Talent> Talents;
}
