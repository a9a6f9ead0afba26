/*
 * Close toggle for the AutoRead panel; AutoRead triggers it when its reward ad closes.
 */
using UnityEngine;

public class CloseAutoReadAd : CloseToggle<AutoRead>
{
}
