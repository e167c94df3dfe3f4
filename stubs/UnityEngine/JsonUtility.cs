// Stand-in for Unity's engine (JsonUtility): a plain headless replacement, not Unity itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Reads serialized fields only (never properties); "$id"/"$ref" link entries; arrays and lists are replaced; objects are made with new.</summary>
    public static class JsonUtility
    {
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType) { return Serializer.Fields(objectType, false).Cast<MemberInfo>().ToList(); }
            // As Unity's serializer: never a constructor with parameters; without a parameterless one, an uninitialized object.
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null || c.DefaultCreatorNonPublic) c.DefaultCreator = () => Serializer.New(objectType);
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                return c;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, settings); }
    }
}
