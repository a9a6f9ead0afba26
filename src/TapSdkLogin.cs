/*
 * Login button component that initializes TapLogin in Awake and runs a TapTap login when it is
 * clicked. On success it fetches the user profile, shows a tip and hides the registered
 * UserAgreement panel; on any failure it logs the error and stops. CanLogin and CantLogin set
 * whether the button takes clicks.
 */
using System;
using TapTap.Common;
using TapTap.Login;
using UnityEngine;
using UnityEngine.UI;

public class TapSdkLogin : MonoSingle<TapSdkLogin>
{
    public Profile UserProfile { get; private set; }

    private Button _tapLoginButton;

    private void Awake()
    {
        TapLogin.Init(ApplicationConst.ClientId);
        _tapLoginButton = GetComponent<Button>();

        _tapLoginButton.onClick.AddListener(AddLogin);
    }

    public void CanLogin()
    {
        _tapLoginButton.interactable = true;
    }

    public void CantLogin()
    {
        _tapLoginButton.interactable = false;
    }

    private async void AddLogin()
    {
        try
        {
            await TapLogin.Login();
            Debug.Log("TapTap 登录成功");
        }
        catch (Exception e)
        {
            // Failures that are not TapExceptions return without logging; TapExceptions log their
            // code and message, and code 80002 writes one more log line.
            if (e is TapException tapException)
            {
                Debug.Log(string.Format("encounter exception:{0} message:{1}", tapException.code, tapException.message));

                switch (tapException.code)
                {
                    case 80002:
                        Debug.Log("登录取消");
                        break;
                }
            }

            return;
        }

        UserProfile = await TapLogin.FetchProfile();
        TipQueue.ShowTipAction("TapTap 登录成功");
        await MonoSingle<UIManager>.Instance._allUIs[typeof(UserAgreement)].OnHide();
    }
}
