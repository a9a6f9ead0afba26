/// <summary>
/// Build settings of the app: sdk channel, sign-in ids and the save key.
/// </summary>
public static class ApplicationConst
{
    public static readonly SDKChannelType SdkChannelType = SDKChannelType.Taptap;

    public const string ClientId     = "demo0client0id01";
    public const string ClientToken  = "demo0client0token0000001";
    public const string HykbClientId = "10001";

    public static readonly bool Release = false;

    /// <summary>
    /// 16 ASCII bytes, a valid AES key size.
    /// </summary>
    public const string SavePassword = "k3Vq8Zp1Lm6Tx0Rw";

    /// <summary>
    /// PlayerPrefs key kept once the user agreement is accepted.
    /// </summary>
    public const string UserAgreement = "UserAgreement";
}
