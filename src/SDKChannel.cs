/// <summary>
/// Base for platform SDK channels, with the init, FangChenMi check and application quit hooks that
/// SDKManager calls.
/// </summary>
public abstract class SDKChannel : ISDK
{
    public abstract void OnInit();
    public abstract void OnFangChenMiCheck();
    public abstract void OnApplicationQuit();
}
