using UnityEngine;

/// <summary>
/// Unity's current Android activity, for the channel SDKs.
/// </summary>
public class MainActivity : MonoSingle<MainActivity>
{
    public AndroidJavaObject Main { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Main = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
