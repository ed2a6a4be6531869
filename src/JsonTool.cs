using LitJson;
using UnityEngine;

/// <summary>
/// Keeps a model as LitJson text in PlayerPrefs under its type name.
/// </summary>
public static class JsonTool
{
    public static void Save<T>(T model)
    {
        PlayerPrefs.SetString(typeof(T).Name, JsonMapper.ToJson(model));
    }

    public static T Load<T>() where T : new()
    {
        var json = PlayerPrefs.GetString(typeof(T).Name);
        return string.IsNullOrEmpty(json) ? new T() : JsonMapper.ToObject<T>(json);
    }
}
