/*
 * Singleton that picks the platform SDK channel from ApplicationConst.SdkChannelType in Awake,
 * initializes it and passes application quit on to it. It also loads an ad ID table from an asset
 * bundle in StreamingAssets and resolves named ad IDs for the current channel. It relays a
 * FangChenMi check: the caller passes a callback, the channel runs the check, and the channel
 * later calls PassFangChenMi.
 */
using System.Collections;
using NaughtyAttributes;
using Newtonsoft.Json;
using UnityEngine;

public class SDKManager : MonoSingle<SDKManager>
{
    [SerializeField] [BoxGroup("广告SDK平台")] private CSJSdkManager _adChannel;


    #region 广告ID

    /// <summary>
    /// Each property reads the table again on every access, so none of them can be used before
    /// LoadAdData has finished.
    /// </summary>
    public string SettingBanner => GetSdkAdId("SDK_AD_ID_013");


    public string LevelUpReward => GetSdkAdId("SDK_AD_ID_012");

    public string LevelUpBanner => GetSdkAdId("SDK_AD_ID_011");


    public string FateWheelReward => GetSdkAdId("SDK_AD_ID_010");

    public string FateWheelBanner => GetSdkAdId("SDK_AD_ID_009");


    public string TalentSelectBanner => GetSdkAdId("SDK_AD_ID_001");

    public string TalentSelectReward => GetSdkAdId("SDK_AD_ID_002");


    public string MoreAttributeBanner => GetSdkAdId("SDK_AD_ID_003");

    public string MoreAttributeReward => GetSdkAdId("SDK_AD_ID_004");

    public string GamingBanner => GetSdkAdId("SDK_AD_ID_005");

    public string GamingReward => GetSdkAdId("SDK_AD_ID_006");


    public string CloseAccountBanner => GetSdkAdId("SDK_AD_ID_007");

    public string CloseAccountReward => GetSdkAdId("SDK_AD_ID_008");


    #endregion

    public SDKChannel Channel { get; private set; }

    public CSJSdkManager AD => _adChannel;

    protected override void Awake()
    {
        base.Awake();
        InitSdk();
        Channel.OnInit();
        StartCoroutine(LoadAdData());
    }

    private void OnApplicationQuit()
    {
        Channel.OnApplicationQuit();
    }

    private void InitSdk()
    {
        // Only Taptap and Hykb assign Channel; for any other value it stays null.
        switch (ApplicationConst.SdkChannelType)
        {
            case SDKChannelType.Taptap:
                Channel = new TapSdkManager();
                break;
            case SDKChannelType.Hykb:
                Channel = new HykbSdkManager();
                break;
        }
    }

    private IEnumerator LoadAdData()
    {
        var assetBundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/addata");
        Debug.Log("load event from local file start");
        // The coroutine resumes once the asset has loaded; Unload(false) then frees the bundle
        // while keeping the assets already loaded from it.
        var request = assetBundle.LoadAssetAsync<TextAsset>(GameConst.AppSdkAdId);
        yield return request;
        _appAdidConfig = JsonConvert.DeserializeObject<AppAdidConfig>((request.asset as TextAsset)?.text);
        assetBundle.Unload(false);
    }


    private AppAdidConfig _appAdidConfig;

    public string GetSdkAdId(string adid)
    {
        // Looks up the current channel's table first and then the given key, for example
        // SDK_AD_ID_013 in the active channel's table for SettingBanner.
        return _appAdidConfig.ChannelAdIds[ApplicationConst.SdkChannelType][adid];
    }


    #region 防沉迷检测

    /// <summary>
    /// 防沉迷回调对象
    /// </summary>
    private IFangChenMiCallBack _fangChenMiCallBack;


    public void CheckFangChenMi(IFangChenMiCallBack callBack)
    {
        Channel.OnFangChenMiCheck();
        _fangChenMiCallBack = callBack;
    }

    /// <summary>
    /// The channel calls this when its check passes; it does nothing while no callback has been
    /// registered.
    /// </summary>
    public void PassFangChenMi()
    {
        _fangChenMiCallBack?.OnFangChenMiPass();
    }

    #endregion
}
