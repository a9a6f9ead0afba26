// Stand-in for the Easy Save plug-in (ES3): keys and their values kept in one JSON file in the persistent data folder.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class ES3
{
    private static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    private static JObject ReadAll()
    {
        if (!File.Exists(FilePath))
        {
            return new JObject();
        }
        return JsonConvert.DeserializeObject<JObject>(File.ReadAllText(FilePath),
            new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
    }

    public static bool KeyExists(string key)
    {
        return ReadAll().ContainsKey(key);
    }

    public static T Load<T>(string key)
    {
        JToken value = ReadAll()[key] ?? throw new KeyNotFoundException("Key \"" + key + "\" was not found in " + FilePath);
        return value.ToObject<T>();
    }

    /// <summary>Saves the value under the key; the file is written at once.</summary>
    public static void Save<T>(string key, T value)
    {
        JObject all = ReadAll();
        all[key] = JToken.FromObject(value);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, all.ToString());
    }
}
