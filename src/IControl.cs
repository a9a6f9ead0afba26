/*
 * Two-hook contract for controls: one init hook and one update hook.
 */
using UnityEngine;

public interface IControl
{
    void OnInit();
    void OnUpdate();
}
