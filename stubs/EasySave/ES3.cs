// Stand-in for Easy Save 3 (global namespace): typed keys in JSON files under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

public static class ES3
{
    /// <summary>Public fields and properties; the engine's value types (Vector3, Quaternion, Color...) by their fields only.</summary>
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
        TypeInfoResolver = new DefaultJsonTypeInfoResolver
        {
            Modifiers =
            {
                info =>
                {
                    if (info.Kind != JsonTypeInfoKind.Object || !info.Type.IsValueType || info.Type.Namespace != "UnityEngine") return;
                    for (var i = info.Properties.Count - 1; i >= 0; i--)
                        if (!(info.Properties[i].AttributeProvider is FieldInfo))
                            info.Properties.RemoveAt(i);
                },
            },
        },
    };

    public static void Save<T>(string key, T value, string filePath)
    {
        var settings = new ES3Settings(filePath, null);
        var file = Read(settings);
        file[key] = Entry(value);
        Write(settings, file);
    }

    /// <summary>The default when the file or the key does not exist.</summary>
    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        var file = Read(new ES3Settings(filePath, null));
        if (!(file[key] is JsonObject entry)) return defaultValue;
        var stored = Type.GetType((string)entry["__type"] ?? "");
        var type = stored != null && typeof(T).IsAssignableFrom(stored) ? stored : typeof(T);
        return (T)JsonSerializer.Deserialize(entry["value"], type, options);
    }

    public static bool KeyExists(string key, string filePath) => Read(new ES3Settings(filePath, null)).ContainsKey(key);

    public static bool FileExists(string filePath) => File.Exists(new ES3Settings(filePath, null).FullPath);

    public static void DeleteDirectory(string directoryPath)
    {
        var path = new ES3Settings(directoryPath, null).FullPath;
        if (Directory.Exists(path)) Directory.Delete(path, true);
    }

    /// <summary>
    /// Values go through System.Text.Json, so private fields marked [SerializeField] are not
    /// stored, unlike Easy Save, which saves them along with public fields.
    /// </summary>
    internal static JsonObject Entry<T>(T value) => new JsonObject
    {
        ["__type"] = $"{(value?.GetType() ?? typeof(T)).FullName}, {(value?.GetType() ?? typeof(T)).Assembly.GetName().Name}",
        ["value"] = JsonSerializer.SerializeToNode(value, value?.GetType() ?? typeof(T), options),
    };

    internal static JsonObject Read(ES3Settings settings) =>
        File.Exists(settings.FullPath) ? JsonNode.Parse(File.ReadAllText(settings.FullPath)).AsObject() : new JsonObject();

    internal static void Write(ES3Settings settings, JsonObject file)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(settings.FullPath));
        File.WriteAllText(settings.FullPath, file.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }
}

public class ES3Settings
{
    public string path;

    public ES3Settings(string path = null, ES3Settings settings = null) => this.path = path ?? settings?.path ?? "SaveFile.es3";

    /// <summary>A relative path lives under Application.persistentDataPath.</summary>
    internal string FullPath => Path.Combine(Application.persistentDataPath, path);
}

/// <summary>Keys written here reach the file, beside its other keys, only on Save.</summary>
public class ES3Writer : IDisposable
{
    private readonly ES3Settings settings;
    private readonly Dictionary<string, JsonObject> pending = new Dictionary<string, JsonObject>();

    private ES3Writer(ES3Settings settings) => this.settings = settings;

    public static ES3Writer Create(ES3Settings settings) => new ES3Writer(settings);

    public void Write<T>(string key, T value) => pending[key] = ES3.Entry(value);

    public void Save()
    {
        var file = ES3.Read(settings);
        foreach (var entry in pending) file[entry.Key] = entry.Value;
        ES3.Write(settings, file);
        pending.Clear();
    }

    public void Dispose() => pending.Clear();
}
