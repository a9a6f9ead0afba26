/*
 * Choice of next operation: show something or close it.
 */
using UnityEngine;

public enum NextOperate
{
    Show,
    Close
}
