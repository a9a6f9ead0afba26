/*
 * Button component that, when clicked or triggered from code, plays the click sound and hides one
 * panel type that it looks up through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloseToggle<UI> : MonoBehaviour where UI : UIBase
{
    private UI m_ControlUI;

    public UI ControlUI
    {
        get
        {
            // The panel is looked up on first access and cached; while no panel of this type is
            // registered the field stays null and the lookup repeats on each access.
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
        _button.onClick.AddListener(ToggleClose);
    }

    public void Trigger()
    {
        ToggleClose();
    }

    protected virtual void ToggleClose()
    {
        MonoSingle<AudioManager>.Instance.PlayButtonClickSfx();
        ControlUI.OnHide();
    }
}
