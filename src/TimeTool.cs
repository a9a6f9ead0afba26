using System;

public static class TimeTool
{
    /// <summary>
    /// Unix time, in seconds when isSecond, else in milliseconds.
    /// </summary>
    public static long GetTimeStamp(bool isSecond)
    {
        return isSecond ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() : DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}
