// Stand-in for the Unity engine's JsonUtility: Newtonsoft.Json with Unity's serialization rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializer serialiseur = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new ReglesUnity(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            DateParseHandling = DateParseHandling.None,
        });

        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// A top-level array or list comes out here as a JSON array, whereas Unity serializes only
        /// an object at the top level and writes "{}" for an array or list.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var texte = new StringWriter();
            using (var ecrivain = new JsonTextWriter(texte) { Formatting = prettyPrint ? Formatting.Indented : Formatting.None, Indentation = 4 })
                serialiseur.Serialize(ecrivain, obj);
            return texte.ToString();
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        /// <summary>
        /// Unlike Unity, which throws for a type derived from UnityEngine.Object (such types are
        /// read into an existing instance with FromJsonOverwrite), this stub does not check the
        /// type and builds one anyway.
        /// </summary>
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            using var lecteur = new JsonTextReader(new StringReader(json));
            return serialiseur.Deserialize(lecteur, type);
        }

        /// <summary>Unity's rules: instance fields that are public or [SerializeField], not [NonSerialized] nor readonly, of a type Unity
        /// serializes; no properties. On writing, a null string, list, array or [Serializable] object is written empty, as Unity does.</summary>
        class ReglesUnity : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization ms)
            {
                var types = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && !(typeof(Object).IsAssignableFrom(t) && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
                    types.Insert(0, t);
                return types.SelectMany(t => t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serialisable(f.FieldType))
                    .Select(f =>
                    {
                        JsonProperty p = CreateProperty(f, ms);
                        p.PropertyName = f.Name;
                        p.Readable = p.Writable = true;
                        p.Ignored = false;
                        p.ValueProvider = new ValeurParDefaut(p.ValueProvider, f.FieldType, f.DeclaringType);
                        return p;
                    }).ToList();
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract c = base.CreateObjectContract(type);
                bool sansParametre = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                c.DefaultCreator = sansParametre ? () => Activator.CreateInstance(type, true) : () => RuntimeHelpers.GetUninitializedObject(type);
                c.DefaultCreatorNonPublic = false;
                return c;
            }

            static bool Serialisable(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                if (e != null) return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serialisable(e);
                if (t.IsGenericType || t == typeof(object) || typeof(Object).IsAssignableFrom(t)) return false;
                return t.IsValueType && t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
            }
        }

        class ValeurParDefaut : IValueProvider
        {
            readonly IValueProvider interne;
            readonly Type type, declarant;
            public ValeurParDefaut(IValueProvider i, Type t, Type d) { interne = i; type = t; declarant = d; }
            public void SetValue(object cible, object valeur) => interne.SetValue(cible, valeur);
            public object GetValue(object cible)
            {
                object v = interne.GetValue(cible);
                if (v != null) return v;
                if (type == typeof(string)) return "";
                if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
                if (type.IsGenericType) return Activator.CreateInstance(type);
                // A type holding itself would nest without end: Unity stops there too (depth limit).
                if (type.IsAssignableFrom(declarant)) return null;
                return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
            }
        }
    }
}
