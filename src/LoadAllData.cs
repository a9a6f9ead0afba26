/*
 * Loads the game's configuration at startup from the gamedata asset bundle in StreamingAssets, one
 * JSON text asset after another: events, talents, levels, attributes, shared constants and
 * achievements. Events are filtered into EventContainer on a worker thread before the talents
 * load. Once everything is read, the talents are grouped by RandomWeight into LevelTalents.
 * LoadDataSuccess is sent last, so listeners should treat these properties as unset until it
 * arrives.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

public class LoadAllData : MonoSingle<LoadAllData>
{
    public EffectEventList EventList      { get; private set; }
    public TalentList      TalentList     { get; private set; }
    public LevelData       LevelData      { get; private set; }
    public AttributeList   AttributeList  { get; private set; }

    public GameInitValueAndLimit GameInitValueAndLimit { get; private set; }
    public AchievementContainer  Achievements          { get; private set; }

    private bool _loading;

    /// <summary>
    /// The talent lists are created before the loading coroutine starts, so they exist as empty
    /// lists while loading runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        BestTalentList   = new List<Talent>();
        NormalTalentList = new List<Talent>();
        StartCoroutine(LoadEventData());
    }

    /// <summary>
    /// Keyed by RandomWeight. Each list holds the talents that share that weight, in the order they
    /// appear in TalentList.
    /// </summary>
    public Dictionary<int, List<Talent>> LevelTalents = new Dictionary<int, List<Talent>>();
    public List<Talent>                  BestTalentList { get; private set; }
    public List<Talent>                  NormalTalentList { get; private set; }

    public List<RandomCondition> RandomConditions = new List<RandomCondition>();
    private IEnumerator LoadEventData()
    {
        var bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/" + "gamedata");
        Debug.Log("load event from local file start");
        var eventAssets = bundle.LoadAssetAsync<TextAsset>(GameConst.EventFileName);
        // Each yield waits for the asynchronous asset request to finish before its text is parsed.
        yield return eventAssets;

        EventList = JsonConvert.DeserializeObject<EffectEventList>((eventAssets.asset as TextAsset)?.text);
        var filterTask = FilterDataAsync();
        // The coroutine checks the Task once per frame, so the main thread stays free while events
        // are filtered; talents load only after filtering ends.
        yield return new WaitUntil(() => filterTask.IsCompleted);
        Debug.Log("load Talent from local file start");
        var talentData = bundle.LoadAssetAsync<TextAsset>(GameConst.TalentFileName);
        yield return talentData;
        TalentList = JsonConvert.DeserializeObject<TalentList>((talentData.asset as TextAsset)?.text);
        Debug.Log("load Talent from local file end");

        Debug.Log("load level from local file start");
        var levelData = bundle.LoadAssetAsync<TextAsset>(GameConst.LevelFileName);
        yield return levelData;
        LevelData = JsonConvert.DeserializeObject<LevelData>((levelData.asset as TextAsset)?.text);
        Debug.Log("load level from local file end");

        Debug.Log("load attribute from local file start");
        var attributeData = bundle.LoadAssetAsync<TextAsset>(GameConst.AttributeFileName);
        yield return attributeData;
        AttributeList = JsonConvert.DeserializeObject<AttributeList>((attributeData.asset as TextAsset)?.text);
        Debug.Log("load attribute from local file start");
        
        //公共配置
        var constantsData = bundle.LoadAssetAsync<TextAsset>(GameConst.ConstantsFileName);
        yield return constantsData;
        GameInitValueAndLimit =
            JsonConvert.DeserializeObject<GameInitValueAndLimit>((constantsData.asset as TextAsset)?.text);
        
        //成就
        var achievementData = bundle.LoadAssetAsync<TextAsset>(GameConst.AchievementFileName);
        yield return achievementData;
        Achievements = JsonConvert.DeserializeObject<AchievementContainer>((achievementData.asset as TextAsset)?.text);
        
        // Unload(false) frees the bundle but keeps the TextAssets already loaded from it.
        bundle.Unload(false);
        
        foreach (var t in TalentList.Talents) {
            // For example, talents a, b and c with weights 1, 1 and 2 give LevelTalents {1: [a,
            // b], 2: [c]}.
            if (LevelTalents.TryGetValue(t.RandomWeight, out var levelTalents)) {
                levelTalents.Add(t);
            }
            else {
                LevelTalents.Add(t.RandomWeight, new List<Talent> { t });
            }
        }
        MonoSingle<EventSystemManager>.Instance.Send<LoadDataSuccess>();
        Debug.Log("load event from local file end");
    }

    private async Task FilterDataAsync()
    {
        // Only events whose CanUse is true are added, and the loop runs on a thread-pool thread.
        // GroupAllDay runs after the await, once every usable event has been added.
        await Task.Run(() =>
        {
            Debug.Log("filter event by time start ");
            foreach (var effectEvent in EventList.GameEvents.Values) {
                if (effectEvent.CanUse) SingleBase<EventContainer>.Instance.AddEffectEvent(effectEvent);
            }
            Debug.Log("filter event by time end ");
        });
        //时间不止0点，所以需要单独分组
        SingleBase<EventContainer>.Instance.GroupAllDay();
    }
}

/// <summary>
/// Sent by LoadEventData after all data has loaded.
/// </summary>
public class LoadDataSuccess : GameEvent { }
