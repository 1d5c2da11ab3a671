// Stand-in for LotusAPI's JSON tree; Newtonsoft.Json does the parsing and writing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace LotusAPI
{
    /// <summary>
    /// A node of a JSON tree. json["key"] and node[i] create the member or element on first use.
    /// </summary>
    public class Json
    {
        JToken token;

        public Json() : this(new JObject()) { }

        Json(JToken token) { this.token = token; }

        internal JToken Token { get { return token; } }

        /// <summary>
        /// Puts value in this node's place in the tree.
        /// </summary>
        internal void Set(JToken value)
        {
            if (token.Parent != null)
                token.Replace(value);
            token = value;
        }

        T As<T>() where T : JContainer, new()
        {
            if (!(token is T))
                Set(new T());
            return (T)token;
        }

        public Json this[string key]
        {
            get
            {
                var obj = As<JObject>();
                if (obj[key] == null)
                    obj[key] = JValue.CreateNull();
                return new Json(obj[key]);
            }
            set { this[key].Set(value.token); }
        }

        public Json this[int index]
        {
            get
            {
                var array = As<JArray>();
                while (array.Count <= index)
                    array.Add(JValue.CreateNull());
                return new Json(array[index]);
            }
        }

        public static implicit operator Json(string text) { return new Json(new JValue(text)); }

        public static Json ReadFromFile(string path) { return new Json(JToken.Parse(File.ReadAllText(path))); }

        public void Save(string path) { File.WriteAllText(path, token.ToString(Formatting.Indented)); }
    }

    public static class JsonUtils
    {
        public static T Read<T>(Json json, BindingFlags flags)
        {
            return json.Token.ToObject<T>(Serializer(flags));
        }

        public static void Write(Json json, object obj, BindingFlags flags)
        {
            json.Set(JToken.FromObject(obj, Serializer(flags)));
        }

        static JsonSerializer Serializer(BindingFlags flags)
        {
            return JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new MemberResolver(flags) });
        }

        /// <summary>
        /// Serializes the fields and properties that the flags select.
        /// </summary>
        class MemberResolver : DefaultContractResolver
        {
            readonly BindingFlags flags;

            public MemberResolver(BindingFlags flags) { this.flags = flags; }

            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                return type.GetFields(flags).Cast<MemberInfo>()
                    .Concat(type.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0))
                    .ToList();
            }
        }
    }
}
