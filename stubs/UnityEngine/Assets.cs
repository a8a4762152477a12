// Stand-in for Unity's asset bundles and JsonUtility. A bundle file here is plain text, one asset
// name a line; loading an asset gives a blank placeholder of the asked type named after it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        string[] m_AssetNames;
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest request = new AssetBundleCreateRequest();
            if (File.Exists(path))
            {
                List<string> names = new List<string>();
                foreach (string line in File.ReadAllLines(path))
                    if (line.Trim().Length > 0) names.Add(line.Trim());
                request.assetBundle = new AssetBundle { name = Path.GetFileName(path), m_AssetNames = names.ToArray() };
                s_Loaded.Add(request.assetBundle);
            }
            // Done at once here; Unity finishes the load on a later frame.
            request.Complete();
            return request;
        }
        public string[] GetAllAssetNames() { return (string[])m_AssetNames.Clone(); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest request = new AssetBundleRequest();
            if (Array.IndexOf(m_AssetNames, name) >= 0) request.asset = Placeholder(name, type);
            request.Complete();
            return request;
        }
        static Object Placeholder(string name, Type type)
        {
            Object asset;
            if (type == typeof(AudioClip)) asset = AudioClip.Create(name, 44100, 1, 44100, false);
            else asset = (Object)Activator.CreateInstance(type);
            asset.name = Path.GetFileNameWithoutExtension(name);
            return asset;
        }
        /// <summary>
        /// unloadAllLoadedObjects is ignored and loaded assets stay usable, unlike Unity, where
        /// true destroys them.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { s_Loaded.Remove(this); m_Destroyed = true; }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

    public static class JsonUtility
    {
        /// <summary>As Unity's serializer: public and [SerializeField] fields only, no properties.</summary>
        static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };
        static void FieldsOnly(JsonTypeInfo typeInfo)
        {
            if (typeInfo.Kind != JsonTypeInfoKind.Object) return;
            for (int i = typeInfo.Properties.Count - 1; i >= 0; i--)
                if (!(typeInfo.Properties[i].AttributeProvider is FieldInfo field) || field.IsNotSerialized) typeInfo.Properties.RemoveAt(i);
        }
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), s_Options); }
        /// <summary>Unreadable JSON throws ArgumentException, as Unity's does.</summary>
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, s_Options); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }
}
