// Stand-in for the Unity engine's JsonUtility and PlayerPrefs. JsonUtility keeps the engine's rule: the public
// and [SerializeField] fields of serialisable types, no properties, no dictionaries; an engine object is written
// as its instance id and read back as null. PlayerPrefs live in a JSON file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint) =>
            obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);

        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) => Serialized.Fields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                Type type = property.PropertyType;
                Type element = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : null;
                if (typeof(Object).IsAssignableFrom(type)) property.Converter = new ObjectReference();
                else if (element != null && typeof(Object).IsAssignableFrom(element)) property.ItemConverter = new ObjectReference();
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Serialized.New(objectType);
                return contract;
            }
        }

        sealed class ObjectReference : JsonConverter
        {
            public override bool CanConvert(Type objectType) => true;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
                new JObject { ["instanceID"] = ((Object)value).GetInstanceID() }.WriteTo(writer);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken.Load(reader);
                return null;
            }
        }
    }

    public static class PlayerPrefs
    {
        static JObject values;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static JObject Values => values ?? (values = File.Exists(FilePath) ? JObject.Parse(File.ReadAllText(FilePath)) : new JObject());

        public static bool HasKey(string key) => Values[key] != null;
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) ? (int)Values[key] : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => HasKey(key) ? (float)Values[key] : defaultValue;
        public static string GetString(string key, string defaultValue = "") => HasKey(key) ? (string)Values[key] : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save() => File.WriteAllText(FilePath, Values.ToString());

        static void Set(string key, JToken value)
        {
            Values[key] = value;
            Save();
        }
    }
}
