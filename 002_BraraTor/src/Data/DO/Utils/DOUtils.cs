/*
 * Serialization and conversion helpers for the data objects. Newtonsoft JSON is written with
 * embedded type names. Reading it back goes through a binder that accepts only an allowed set of
 * types. DataContract helpers cover XML and contract JSON. The ToDictionary overloads flatten the
 * service's nested dictionary structures into plain Dictionary<string, object> trees, recursing
 * through nested dictionaries and lists.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json.Serialization;
using BraraTor.MMPServiceClient;
using Newtonsoft.Json;
using Miracle.Collections;
using System.Linq;

namespace BraraTor.Data.DO.Utils
{
    public static partial class DOUtils
    {
        /// <summary>
        ///     Configured JSON serializer using NewtonSoft
        ///     100% compatible with MMP
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string SerializeJSON<T>(T obj)
        {
            // A null object gives null rather than the string "null".
            if (obj == null)
                return null;

            // TypeNameHandling.All writes a $type entry with full assembly names. DeserializeJSON
            // needs those entries to restore concrete types inside object-typed values.
            return JsonConvert.SerializeObject(obj, new JsonSerializerSettings {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full
            });
        }

        /// <summary>
        ///     Configured Deserializer of JSON using NewtonSoft
        ///     100% compatible with MMP
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns>Obj</returns>
        public static T DeserializeJSON<T>(string json)
        {
            // A null string gives default(T).
            if (json == null)
                return default(T);

            // Every $type encountered is checked by DOTypeBinder before an instance is created.
            return (T)JsonConvert.DeserializeObject(json, typeof(T), new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.All,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Full,
                SerializationBinder = new DOTypeBinder()
            });
        }

        /// <summary>
        /// Resolves a type the normal way, then rejects any type that IsAllowed refuses by throwing
        /// JsonSerializationException.
        /// </summary>
        private sealed class DOTypeBinder : DefaultSerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = base.BindToType(assemblyName, typeName);
                if (!IsAllowed(type))
                    throw new JsonSerializationException("Type not allowed: " + type.FullName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. A closed generic passes when its definition
            /// is Nullable&lt;&gt;, comes from System.Collections.Generic, or is itself allowed,
            /// and every type argument is allowed. So List&lt;string&gt; passes, while
            /// Dictionary&lt;string, System.IO.FileInfo&gt; fails on FileInfo.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                {
                    Type def = type.GetGenericTypeDefinition();
                    return (def == typeof(Nullable<>) || def.Namespace == "System.Collections.Generic" || IsAllowed(def))
                        && type.GetGenericArguments().All(IsAllowed);
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)
                    || type == typeof(Guid) || type == typeof(object))
                    return true;
                // Other types pass only when their namespace starts with BraraTor or Miracle.
                return type.Namespace != null && (type.Namespace.StartsWith("BraraTor") || type.Namespace.StartsWith("Miracle"));
            }
        }

        /// <summary>
        /// Serializes using the object's runtime type, so a null object throws. The stream bytes
        /// are decoded as UTF-8.
        /// </summary>
        public static string SerializeXML<T>(T obj)
        {
            DataContractSerializer serializer = new DataContractSerializer(obj.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
            }
        }

        /// <summary>
        /// Requires T to have a parameterless constructor. The instance created here is replaced by
        /// the one ReadObject returns.
        /// </summary>
        public static T DeserializeXML<T>(string xml)
        {
            T obj = Activator.CreateInstance<T>();
            var serializer = new DataContractSerializer(typeof(T));

            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xml));
            obj = (T)serializer.ReadObject(ms);
            ms.Dispose();
            return obj;
        }

        /// <summary>
        /// Keys are converted with ToString, and a later pair with the same key string overwrites
        /// an earlier one.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(CustomDictionary customDictionary, string entittyName = "")
        {
            Dictionary<string, object> result = new Dictionary<string, object>();

            foreach (CustomKeyValuePair kvp in customDictionary.data)
                result[kvp.Key.ToString()] = DOUtils.ResolveCustomDictionaryData(kvp.Value, entittyName);

            return result;
        }

        
        /// <summary>
        /// byte[] is checked before the general IEnumerable case; otherwise a byte array would
        /// become a List&lt;object&gt; of single bytes. Strings are likewise kept whole, and other
        /// enumerables become List&lt;object&gt; with each item resolved recursively.
        /// </summary>
        private static object ResolveCustomDictionaryData(object data, string entittyName = "")
        {
            if (data is CustomDictionary)
                return DOUtils.ToDictionary(data as CustomDictionary, "");

            if (data is byte[])
                return data;

            if(data is System.Collections.IEnumerable && !(data is string))
            {
                var list = new List<object>();
                foreach (var item in data as System.Collections.IEnumerable)
                {
                    list.Add(DOUtils.ResolveCustomDictionaryData(item));
                }
                return list;
            }

            return data;
        }

        /// <summary>
        /// The match ignores case, so "Error: Force Update Required" returns true. A null message
        /// throws.
        /// </summary>
        public static bool CheckErrorForceUpdate(String errorMessage)
        {
            if (errorMessage.ToLower().Contains(": force update required"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Works with UnWrap by mutual recursion to unwrap nested items at every level.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(Dictionary<string, GenericDataItem> data)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (string key in data.Keys)
                result[key] = UnWrap(data[key]);
            return result;
        }

        /// <summary>
        /// The plain value of an item; nested dictionaries and lists are unwrapped all the way
        /// down.
        /// </summary>
        private static object UnWrap(GenericDataItem item)
        {
            if (item == null)
                return null;
            if (item.Data is Dictionary<string, GenericDataItem>)
                return ToDictionary((Dictionary<string, GenericDataItem>)item.Data);
            if (item.Data is List<GenericDataItem>)
                return ((List<GenericDataItem>)item.Data).Select(UnWrap).ToList();
            return item.Data;
        }

        /// <summary>
        /// T needs a parameterless constructor, because the serializer is built for the runtime
        /// type of a fresh instance.
        /// </summary>
        public static T DeserializeJSONContract<T>(string json)
        {
            DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
            T obj = Activator.CreateInstance<T>();
            using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(json)))
                obj = (T)new DataContractJsonSerializer(obj.GetType()).ReadObject(stream);
            return obj;
        }

        /// <summary>
        /// Serializes using the object's runtime type and returns the result as UTF-8 text.
        /// </summary>
        public static string SerializeJSONContract<T>(T obj)
        {
            DataContractJsonSerializerSettings jsonSettings = new DataContractJsonSerializerSettings();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(obj.GetType(), jsonSettings);
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
            }
        }
    }
}
