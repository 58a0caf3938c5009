// Part of the engine stand-in: UnityEngine.JsonUtility, Unity's JSON serializer (serializable fields only) over Newtonsoft.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>As Unity's: a top-level collection is an object without serialized fields.</summary>
        public static string ToJson(object obj) => obj == null ? "" : obj is IEnumerable ? "{}" : JsonConvert.SerializeObject(obj, Settings);

        /// <summary>As Unity's: the JSON must be an object, and a collection type takes none of it.</summary>
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default;
            if (!(JToken.Parse(json) is JObject o)) throw new ArgumentException("JSON must represent an object type.");
            return typeof(IEnumerable).IsAssignableFrom(typeof(T)) ? (T)Activator.CreateInstance(typeof(T), true) : o.ToObject<T>(JsonSerializer.Create(Settings));
        }

        /// <summary>The fields Unity serializes, base class first: public or [SerializeField], not readonly or [NonSerialized]; no properties.</summary>
        sealed class FieldsResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                for (var t = type; t != null; t = t.BaseType)
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized));
                return fields;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
