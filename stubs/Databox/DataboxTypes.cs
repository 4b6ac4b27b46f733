// Working replacement for the Databox data store: the typed field values (IntType, FloatType, StringType,
// BoolType, ResourceType) and the entries' ordered dictionary.
using System.Text.Json.Nodes;
using UnityEngine;

namespace Databox
{
    public abstract class DataboxType
    {
        internal abstract JsonNode ToJson();
        internal DataboxType Copy() { return (DataboxType)MemberwiseClone(); }

        internal static DataboxType FromJson(string type, JsonNode value)
        {
            switch (type)
            {
                case "IntType": return new IntType(value.GetValue<int>());
                case "FloatType": return new FloatType(value.GetValue<float>());
                case "StringType": return new StringType(value.GetValue<string>());
                case "BoolType": return new BoolType(value.GetValue<bool>());
                case "ResourceType": return new ResourceType(value.GetValue<string>());
                default: throw new System.FormatException("Databox: unknown type " + type);
            }
        }
    }

    public class IntType : DataboxType
    {
        public int Value;
        public IntType() { }
        public IntType(int value) { Value = value; }
        internal override JsonNode ToJson() { return JsonValue.Create(Value); }
    }

    public class FloatType : DataboxType
    {
        public float Value;
        public FloatType(float value) { Value = value; }
        internal override JsonNode ToJson() { return JsonValue.Create(Value); }
    }

    public class StringType : DataboxType
    {
        public string Value;
        public StringType(string value) { Value = value; }
        internal override JsonNode ToJson() { return JsonValue.Create(Value); }
    }

    public class BoolType : DataboxType
    {
        public bool Value;
        public BoolType() { }
        public BoolType(bool value) { Value = value; }
        internal override JsonNode ToJson() { return JsonValue.Create(Value); }
    }

    /// <summary>A field that names an asset; Load gives it from the engine's Resources.</summary>
    public class ResourceType : DataboxType
    {
        public string resourcePath;
        public ResourceType(string resourcePath) { this.resourcePath = resourcePath; }
        public Object Load() { return Resources.Load(resourcePath); }
        internal override JsonNode ToJson() { return JsonValue.Create(resourcePath); }
    }
}

namespace Databox.Dictionary
{
    /// <summary>Entries in the order they were added.</summary>
    public class OrderedDictionary<TKey, TValue> : System.Collections.Generic.OrderedDictionary<TKey, TValue>
    {
    }
}

