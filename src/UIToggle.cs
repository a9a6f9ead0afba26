/*
 * Base for buttons that act on two panels, an anchor panel and a controlled panel, each fetched
 * from UIManager on first use and cached once found. Awake wires a Button, if one is present, to
 * OnTrigger, which subclasses override; Trigger runs the same action from code.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class UIToggle<Anchor, Control> : MonoBehaviour where Anchor : UIBase where Control : UIBase
{
    protected Button m_TriggerButton;

    private Control m_ControlUI;

    private Anchor m_Anchor;


    public Control ControlUI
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

    public Anchor AnchorUI
    {
        get
        {
            if (m_Anchor == null)
            {
                MonoSingle<UIManager>.Instance.TryGetUI(out m_Anchor);
            }

            return m_Anchor;
        }
    }

    protected virtual void Awake()
    {
        // A missing Button is allowed; the toggle can then only be used through Trigger.
        TryGetComponent(out m_TriggerButton);
        if (m_TriggerButton != null)
        {
            m_TriggerButton.onClick.AddListener(OnTrigger);
        }
    }

    public void Trigger()
    {
        OnTrigger();
    }

    protected virtual async void OnTrigger()
    {
    }
}
