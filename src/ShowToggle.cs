/*
 * Button component that plays the click sound and shows one panel type, fetched from UIManager on
 * first use and cached after a successful lookup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowToggle<UI> : MonoBehaviour where UI : UIBase
{
    private UI m_ControlUI;

    public UI ControlUI
    {
        get
        {
            if (m_ControlUI == null)
            {
                MonoSingle<UIManager>.Instance.TryGetUI(out m_ControlUI);
            }

            return m_ControlUI;
        }
    }

    private Button _button;
    
    private void Awake()
    {
        _button = GetComponent<Button>();
        _button.onClick.AddListener(ToggleShow);
    }

    protected virtual void ToggleShow()
    {
        MonoSingle<AudioManager>.Instance.PlayButtonClickSfx();
        // Showing a panel that is already showing only logs a message and returns.
        ControlUI.OnShow();
    }
}
