/*
 * SDK hooks for initialization, the FangChenMi check and application quit.
 */
using UnityEngine;

public interface ISDK
{
    void OnInit();
    void OnFangChenMiCheck();
    void OnApplicationQuit();
}
