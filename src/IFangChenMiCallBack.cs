/*
 * Single callback, OnFangChenMiPass, raised when the FangChenMi check passes.
 */
using UnityEngine;

public interface IFangChenMiCallBack
{
    void OnFangChenMiPass();
}
