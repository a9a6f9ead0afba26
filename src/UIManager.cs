/*
 * Registry of panels keyed by type, so that toggles and other code can find a panel by its class.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoSingle<UIManager>
{
    public Dictionary<Type, UIBase> _allUIs = new();

    public bool TryGetUI<UI>(out UI ui) where UI : UIBase
    {
        if (_allUIs.TryGetValue(typeof(UI), out var value))
        {
            ui = value as UI;
            return true;
        }

        ui = null;
        return false;
    }

    public void Register<UI>(UI ui) where UI : UIBase
    {
        Debug.Log($"{ui.GetType()} register ed");
        // The key is the generic argument, not ui.GetType(); registering again under the same type
        // replaces the earlier panel.
        if (_allUIs.TryGetValue(typeof(UI), out var value))
        {
            _allUIs[typeof(UI)] = ui;
        }
        else
        {
            _allUIs.Add(typeof(UI), ui);
        }
    }
}
