/*
 * Agreement gate before login. On Start, the panel is shown and TapTap login is blocked unless
 * PlayerPrefs already holds the agreement key. The agree button toggles acceptance, switching the
 * checkbox sprite, login availability and the stored key together.
 */
using NaughtyAttributes;
using TapTap.Login;
using UnityEngine;
using UnityEngine.UI;

public class AgreementButton : MonoBehaviour
{
}

public class UserAgreement : UIBase
{
    [SerializeField][BoxGroup("勾选图片素材")] Sprite _selectSprite;
    [SerializeField][BoxGroup("勾选图片素材")] Sprite _unSelectSprite;

    [SerializeField] Image _agreeToggleImage;
    [SerializeField] TapSdkLogin _tapLogin;
    [SerializeField] Button _agreeButton;

    bool _isAgree;
    

    protected override void Register()
    {
        MonoSingle<UIManager>.Instance.Register<UserAgreement>(this);
    }


    protected override void Start()
    {
        base.Start();

        _agreeButton.onClick.AddListener(AgreeUserProtocol);

        // Only the key's presence counts as agreement, whatever value it holds.
        if (!PlayerPrefs.HasKey(ApplicationConst.UserAgreement))
        {
            // On a first run, the panel stays up with login blocked until the player agrees.
            OnShow();
            _isAgree = false;
            _tapLogin.CantLogin();
        }
        else
        {
            _isAgree = true;
            OnHide();
        }
    }

    void AgreeUserProtocol()
    {
        // Each click flips the state, so a second click withdraws consent, blocks login again and
        // deletes the stored key.
        if (_isAgree)
        {
            _isAgree = false;
            _agreeToggleImage.sprite = _unSelectSprite;
            _tapLogin.CantLogin();
            PlayerPrefs.DeleteKey(ApplicationConst.UserAgreement);
        }
        else
        {
            _isAgree = true;
            _agreeToggleImage.sprite = _selectSprite;
            _tapLogin.CanLogin();
            PlayerPrefs.SetInt(ApplicationConst.UserAgreement, 1);
        }
    }
}
