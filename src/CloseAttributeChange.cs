/*
 * Close toggle for GameAttributeChange, parameterized with MainMenu; it adds no behavior of its
 * own.
 */
using UnityEngine;

public class CloseAttributeChange : CloseResumeToggle<MainMenu, GameAttributeChange>
{
}
