/*
 * SDKChannel for TapTap that initializes TapBootstrap in OnInit with the client ID, client token,
 * server URL and the CN region; its FangChenMi check and quit hooks do nothing.
 */
using TapTap.Bootstrap;
using TapTap.Common;
using UnityEngine;

public class TapSdkManager : SDKChannel
{
    public override void OnInit()
    {
        var commonConfig = new TapConfig.Builder()
            .ClientID(ApplicationConst.ClientId)
            .ClientToken(ApplicationConst.ClientToken)
            .ServerURL("https://yourappid.cloud.tds1.tapapis.cn")
            .RegionType(RegionType.CN)
            .ConfigBuilder();
        TapBootstrap.Init(commonConfig);
    }

    public override void OnFangChenMiCheck()
    {
    }

    public override void OnApplicationQuit()
    {
    }
}
