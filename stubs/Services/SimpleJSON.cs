// Stands in for the SimpleJSON reader (namespace SimpleJSON): JSON.Parse and the node members that src/ uses,
// handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument doc = JsonDocument.Parse(text))
                return new JSONNode(doc.RootElement.Clone());
        }
    }

    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;

        JSONNode() { }

        internal JSONNode(JsonElement e)
        {
            element = e;
            exists = true;
        }

        JsonValueKind Kind { get { return exists ? element.ValueKind : JsonValueKind.Undefined; } }

        public int Count
        {
            get
            {
                if (Kind == JsonValueKind.Array) return element.GetArrayLength();
                int n = 0;
                if (Kind == JsonValueKind.Object)
                    foreach (JsonProperty p in element.EnumerateObject()) n++;
                return n;
            }
        }

        /// <summary>
        /// An int index on an object gives a missing node in this stub. SimpleJSON's JSONObject
        /// answers an int index with its value at that position.
        /// </summary>
        public JSONNode this[int index]
        {
            get
            {
                if (Kind == JsonValueKind.Array && index >= 0 && index < element.GetArrayLength())
                    return new JSONNode(element[index]);
                return new JSONNode();
            }
        }

        public JSONNode this[string key]
        {
            get
            {
                if (Kind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v))
                    return new JSONNode(v);
                return new JSONNode();
            }
        }

        // A string gives its value, anything else its JSON text; a missing node or JSON null gives null.
        public static implicit operator string(JSONNode node)
        {
            if (node == null) return null;
            switch (node.Kind)
            {
                case JsonValueKind.Undefined:
                case JsonValueKind.Null:
                    return null;
                case JsonValueKind.String:
                    return node.element.GetString();
                default:
                    return node.element.GetRawText();
            }
        }
    }
}
