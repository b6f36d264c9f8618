// Stand-in for Unity's UnityEngine.JsonUtility: Unity's field rules (public or [SerializeField] fields, [Serializable] nested types, arrays and List<T>) over Newtonsoft.Json.
//
// Not written: properties, static/const/readonly/[NonSerialized] fields, dictionaries, nested arrays/lists,
// non-[Serializable] classes, UnityEngine.Object references and UnityEvents. Enums are numbers; a null string is
// written as "" and a null nested [Serializable] object as one with default values. On reading, missing keys keep
// the field's value, unknown keys are ignored and a value of the wrong kind leaves the field as it was.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        public static string ToJson(object obj)
        {
            return obj == null ? "" : WriteObject(obj, obj.GetType(), 0).ToString(Formatting.None);
        }

        public static T FromJson<T>(string json) { return (T)(FromJson(json, typeof(T)) ?? default(T)); }

        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type.IsAbstract || typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = Serialization.Create(type);
            ReadObject(Parse(json), obj, type, 0);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            // Among engine objects, only a MonoBehaviour is accepted here. Unity also overwrites
            // ScriptableObject instances.
            if (objectToOverwrite is Object && !(objectToOverwrite is MonoBehaviour))
                throw new ArgumentException("Engine types cannot be overwritten from JSON outside of the Editor.");
            ReadObject(Parse(json), objectToOverwrite, objectToOverwrite.GetType(), 0);
        }

        static JObject Parse(string json)
        {
            JToken token;
            try
            {
                using (JsonTextReader r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                {
                    token = JToken.ReadFrom(r);
                    while (r.Read())
                        if (r.TokenType != JsonToken.Comment) throw new JsonReaderException("The document root must not be followed by other values.");
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            JObject o = token as JObject;
            if (o == null) throw new ArgumentException("JSON must represent an object type.");
            return o;
        }

        static bool IsJsonType(Type t)
        {
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEvent).IsAssignableFrom(t)) return false;
            Type e = Serialization.ElementType(t);
            return e == null || IsJsonType(e);
        }

        static JObject WriteObject(object obj, Type t, int depth)
        {
            JObject o = new JObject();
            foreach (FieldInfo f in Serialization.Fields(t))
            {
                if (!IsJsonType(f.FieldType)) continue;
                JToken v = WriteValue(f.GetValue(obj), f.FieldType, depth);
                if (v != null) o[f.Name] = v;
            }
            return o;
        }

        static JToken WriteValue(object v, Type t, int depth)
        {
            if (t == typeof(string)) return new JValue((string)v ?? "");
            if (t.IsEnum) return new JValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            if (t == typeof(char)) return new JValue((int)(char)v);
            if (t.IsPrimitive) return new JValue(v);
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                JArray a = new JArray();
                if (v != null)
                    foreach (object item in (IList)v)
                    {
                        JToken j = WriteValue(item, e, depth + 1);
                        if (j != null) a.Add(j);
                    }
                return a;
            }
            if (depth >= MaxDepth) return null;
            return WriteObject(v ?? Serialization.Create(t), t, depth + 1);
        }

        static void ReadObject(JObject o, object target, Type t, int depth)
        {
            foreach (FieldInfo f in Serialization.Fields(t))
            {
                JToken token;
                if (!IsJsonType(f.FieldType) || !o.TryGetValue(f.Name, out token)) continue;
                object value;
                if (TryRead(token, f.FieldType, f.GetValue(target), depth, out value)) f.SetValue(target, value);
            }
        }

        static bool TryRead(JToken token, Type t, object current, int depth, out object value)
        {
            value = null;
            JValue jv = token as JValue;
            if (t == typeof(string))
            {
                if (token.Type != JTokenType.String) return false;
                value = (string)jv.Value;
                return true;
            }
            if (t == typeof(bool))
            {
                if (token.Type != JTokenType.Boolean) return false;
                value = jv.Value;
                return true;
            }
            if (t.IsEnum || t.IsPrimitive)
            {
                if (token.Type != JTokenType.Integer && token.Type != JTokenType.Float) return false;
                try
                {
                    if (t.IsEnum) value = Enum.ToObject(t, Convert.ToInt64(jv.Value, CultureInfo.InvariantCulture));
                    else if (t == typeof(char)) value = (char)Convert.ToInt32(jv.Value, CultureInfo.InvariantCulture);
                    else value = Convert.ChangeType(jv.Value, t, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (OverflowException)
                {
                    return false;
                }
            }
            Type e = Serialization.ElementType(t);
            if (e != null)
            {
                JArray a = token as JArray;
                if (a == null) return false;
                IList list = t.IsArray ? Array.CreateInstance(e, a.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < a.Count; i++)
                {
                    object item;
                    if (!TryRead(a[i], e, null, depth + 1, out item)) item = e == typeof(string) ? "" : Serialization.IsPlain(e) || e.IsValueType ? Serialization.Create(e) : null;
                    if (t.IsArray) list[i] = item;
                    else list.Add(item);
                }
                value = list;
                return true;
            }
            JObject o = token as JObject;
            if (o == null || depth >= MaxDepth) return false;
            value = current ?? Serialization.Create(t);
            ReadObject(o, value, t, depth + 1);
            return true;
        }
    }
}
