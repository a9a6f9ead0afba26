/*
 * Keeps the player's saved data as a singleton: Awake loads it, or creates and saves a fresh
 * record. The record is stored through ES3 as one JSON string made by Newtonsoft, and it is saved
 * again on achievements, experience gains and application quit. ChangeInitAttribute and
 * ResetAttribute move points between the free pool and the attributes.
 */
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class UserPrefsManager : MonoSingle<UserPrefsManager>
{
    private string filePath;
    public PlayerData PlayerData { get; private set; }

    #region mono
    protected override void Awake()
    {
        base.Awake();
        filePath = Application.persistentDataPath + "/rundata.lanvovio";
        GetPlayerDataAndInit();
    }
    private void Start()
    {

        // Subscribed in Start and removed in OnDestroy, so achievement points arrive only while
        // this object lives.
        SingleBase<PlayerEvent>.Instance.UpAchievement += PlayerAddAgnPtValue;
        SingleBase<PlayerEvent>.Instance.MeetNewEvent += PlayerNewEvent;
    }
    private void OnDestroy()
    {
        SingleBase<PlayerEvent>.Instance.UpAchievement -= PlayerAddAgnPtValue;
        SingleBase<PlayerEvent>.Instance.MeetNewEvent -= PlayerNewEvent;
    }

    #endregion
    /// <summary>
    /// 修改属性点，返回修改后的属性值
    /// </summary>
    /// <param name="typeId"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public int ChangeInitAttribute(int typeId, int value)
    {
        // value may be negative to refund points. Example: 3 free, attribute 2, max 5: value 2
        // leaves 1 free and returns 4; value 4 fails this check and 2 is returned unchanged.
        if (PlayerData.AvailableAgnPtValue - value >= 0)
        {
            int result = PlayerData.Attributes[typeId].Value + value;
            // The new value must stay between 0 and this attribute's configured maximum, else
            // nothing changes.
            if (result >= 0 && result <= MonoSingle<LoadAllData>.Instance.GameInitValueAndLimit.InitAttributesMax[typeId].Value)
            {
                PlayerData.AvailableAgnPtValue -= value;
                PlayerData.Attributes[typeId].Value += value;
                SingleBase<PlayerEvent>.Instance.RemainingAttributeCountChange.Invoke(PlayerData.AvailableAgnPtValue);
                if (PlayerData.AvailableAgnPtValue == 0)
                {
                    AttributeChange.MoreAttribute.Invoke(false);
                }
            }

        }
        return PlayerData.Attributes[typeId].Value;
    }
    /// <summary>
    /// 重置属性
    /// </summary>
    public void ResetAttribute()
    {
        // Every spent point goes back to the free pool and each attribute drops to 0.
        foreach (var v in PlayerData.Attributes)
        {
            PlayerData.AvailableAgnPtValue += v.Value.Value;
            v.Value.Value = 0;
        }
        SingleBase<PlayerEvent>.Instance.RemainingAttributeCountChange.Invoke(PlayerData.AvailableAgnPtValue);
    }
    /// <summary>
    /// 成就加可用属性点数量
    /// </summary>
    /// <param name="achievement"></param>
    private void PlayerAddAgnPtValue(Achievement achievement)
    {
        // Saved at once rather than waiting for quit.
        PlayerData.AvailableAgnPtValue+= achievement.EffectValue;
        SaveUserprefs();
    }
    /// <summary>
    /// 获取userprefs的数据
    /// 为空则创造新的
    /// </summary>
    private void GetPlayerDataAndInit()
    {
        if (LoadUserPrefs(out PlayerData newData))
        {
            PlayerData = newData;
            return;
        }
        else
        {
            // No usable save: a fresh record is stamped with the current time and written at once,
            // so the next start loads it.
            newData =new PlayerData();
            newData.Init();
            PlayerData = newData;
            PlayerData.LastLoginTimestamp = TimeTool.GetTimeStamp(true);
            SaveUserprefs();
        }
    }

    /// <summary>
    /// 从存档读玩家数据
    /// 有返回true
    /// 无返回false
    /// </summary>
    /// <param name="playerData"></param>
    /// <returns></returns>
    bool LoadUserPrefs(out PlayerData playerData)
    {
        //本地没有存档

        if (!ES3.KeyExists("playerdata"))
        {
            // No key yet, as on a first run; the caller then builds a new record.
            playerData = null;
            return false;
        }

        //接口读取
        string _content = ES3.Load<string>("playerdata");
        PlayerData data;
        try
        {
            data = JsonConvert.DeserializeObject<PlayerData>(_content);
        }
        catch (JsonException)
        {
            data = null;
        }
        // A save that is not valid JSON, or whose Attributes are null, counts as missing and gets
        // replaced.
        if (data != null && data.Attributes != null)
        {
            // More than 86400 since the last stamp counts one more login day and moves the stamp
            // to now; the change stays in memory until the next save.
            var currTimeStamp = TimeTool.GetTimeStamp(true) - data.LastLoginTimestamp;
            if (currTimeStamp > 86400L)
            {
                Debug.Log($"currTimeStamp : {currTimeStamp},data.LastLoginTimestamp : {data.LastLoginTimestamp}");
                data.LastLoginTimestamp = TimeTool.GetTimeStamp(true);
                data.LoginDayCount += 1;
                Debug.Log("player login data add");
            }
            playerData = data;
            return true;
        }
        else
        {
            playerData = null;
            return false;
        }
    }
    /// <summary>
    /// 存储用户本地数据
    /// </summary>
    public void SaveUserprefs()
    {
        // The whole PlayerData is written each time as one JSON string under the key LoadUserPrefs
        // reads.
        string data = JsonConvert.SerializeObject(PlayerData);
        ES3.Save<string>("playerdata", data);
        Debug.Log("save user prefs set");
    }
    /// <summary>
    /// 获取RijndaelManaged算法对象
    /// </summary>
    /// <returns></returns>
    private RijndaelManaged GetRijndaelManaged()
    {
        RijndaelManaged _rijndaelManaged = new RijndaelManaged();
        // Key bytes are the UTF-8 text of ApplicationConst.SavePassword; Rijndael accepts only 16,
        // 24 or 32 key bytes, so other lengths throw here.
        _rijndaelManaged.Key = Encoding.UTF8.GetBytes(ApplicationConst.SavePassword);
        _rijndaelManaged.Mode = CipherMode.ECB;
        _rijndaelManaged.Padding = PaddingMode.PKCS7;
        return _rijndaelManaged;
    }
    /// <summary>
    /// 退出时保存用户数据
    /// </summary>
    private void OnApplicationQuit()
    {
        SaveUserprefs();
    }
    private void PlayerNewEvent(int liveTime, EffectEvent lastEvent)
    {
    }
    public void UpdateExp(int exp)
    {
        // Experience adds up and is saved on every call.
        PlayerData.ExperienceValue += exp;
        SaveUserprefs();
    }
}
