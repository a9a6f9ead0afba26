using Newtonsoft.Json;

public static class CopyExtend
{
    /// <summary>
    /// Deep copy through JSON, so only what Newtonsoft serializes is kept.
    /// </summary>
    public static T Copy<T>(this T obj)
    {
        return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(obj));
    }
}
