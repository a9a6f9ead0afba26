/*
 * SDKChannel that drives an Android FangChenMi SDK through JNI. OnFangChenMiCheck builds a
 * parameter object and initializes the SDK with a Java listener proxy, whose onFcm callback either
 * reports a pass to SDKManager or closes the app. OnApplicationQuit exits the SDK launch activity
 * and releases the SDK through the class handle that the check stores. OnInit does nothing.
 */
using UnityEngine;

public class HykbSdkManager : SDKChannel
{
    private AndroidJavaClass fcmSDKClass;
    
    public override void OnFangChenMiCheck()
    {
        // Each setter call returns the Java builder, so the chain runs on one builder object, and
        // build produces the parameter object that is passed to initSDK.
        AndroidJavaObject fcmParam = new AndroidJavaObject("com.m3839.union.fcm.UnionFcmParam$Builder")
            .Call<AndroidJavaObject>("setGameId", ApplicationConst.HykbClientId)
            .Call<AndroidJavaObject>("setDefaultPassword", "8888")
            .Call<AndroidJavaObject>("setContact", "110@qq.test")
            .Call<AndroidJavaObject>("setOrientation", 1)
            .Call<AndroidJavaObject>("build");
        fcmSDKClass = new AndroidJavaClass("com.m3839.union.fcm.UnionFcmSDK");
        fcmSDKClass.CallStatic("initSDK", MonoSingle<MainActivity>.Instance.Main, fcmParam, new UnionFcmListenerProxy());
        // Debug mode is on whenever ApplicationConst.Release is false.
        fcmSDKClass.CallStatic("setDebug", !ApplicationConst.Release);
    }

    public override void OnApplicationQuit()
    {
        var launchActivity = new AndroidJavaClass("com.m3839.fcm.sdk.LaunchActivity");
        launchActivity.CallStatic("exit");
        fcmSDKClass.CallStatic("releaseSDK");
        Debug.Log("destroy : hykb sdk");
    }

    public override void OnInit()
    {
    }

    internal class UnionFcmListenerProxy : AndroidJavaProxy
    {
        public UnionFcmListenerProxy() : base("com.m3839.union.fcm.UnionFcmListener")
        {
        }

        void onFcm(int code, string msg)
        {
            Debug.Log("code = " + code + ",msg = " + msg);
            // Code 100 wraps the SDK's user object and reports a pass to SDKManager; code 2005
            // finishes the main activity, exits the launch activity and quits the app only when
            // the static launchActivity is set; other codes are only logged.
            if (code == 100)
            {
                new HykbFcm.UnionFcmUser(new AndroidJavaClass("com.m3839.union.fcm.UnionFcmSDK").CallStatic<AndroidJavaObject>("getUser"));
                MonoSingle<SDKManager>.Instance.PassFangChenMi();
            }
            else if (code == 2005)
            {
                Debug.Log("exit app");
                AndroidJavaClass launchActivity = new AndroidJavaClass("com.m3839.fcm.sdk.LaunchActivity");
                AndroidJavaObject launchobject = launchActivity.GetStatic<AndroidJavaObject>("launchActivity");
                MonoSingle<MainActivity>.Instance.Main.Call("finish");
                launchActivity.CallStatic("exit");
                if (launchobject == null) Debug.Log("launchobject 为空");
                else
                {
                    Debug.Log("launchobject 不为空");
                    Application.Quit();
                }
            }
        }
    }
}
