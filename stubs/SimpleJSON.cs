// Stand-in for SimpleJSON, the JSON reader: a read-only JSONNode over System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            // Text that System.Text.Json rejects throws a JsonException here, while SimpleJSON's
            // own parser is lenient and accepts some such text.
            using (var doc = JsonDocument.Parse(aJSON, options))
                return JSONNode.Wrap(doc.RootElement.Clone());
        }
    }

    // A value, object or array of the text; a missing key or index gives a node that == null.
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool exists;

        internal JSONNode() { }

        internal JSONNode(JsonElement e)
        {
            element = e;
            exists = true;
        }

        internal static JSONNode Wrap(JsonElement e)
        {
            // Only arrays get their own class here; an object stays a plain JSONNode, where
            // SimpleJSON makes a JSONObject.
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e) : new JSONNode(e);
        }

        JsonValueKind Kind { get { return exists ? element.ValueKind : JsonValueKind.Undefined; } }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement v;
                if (Kind == JsonValueKind.Object && aKey != null && element.TryGetProperty(aKey, out v))
                    return Wrap(v);
                // This node cannot be assigned to in order to create the key, unlike SimpleJSON's
                // lazy node.
                return new JSONNode();
            }
        }

        public JSONNode this[int aIndex]
        {
            get
            {
                if (Kind == JsonValueKind.Array && aIndex >= 0 && aIndex < element.GetArrayLength())
                    return Wrap(element[aIndex]);
                return new JSONNode();
            }
        }

        // A string unquoted, a number (true, false, null) as written; "" for an object, an array or a missing node.
        public string Value
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Object:
                    case JsonValueKind.Array:
                    case JsonValueKind.Undefined: return "";
                    default: return element.GetRawText();
                }
            }
        }

        public int AsInt
        {
            get
            {
                int i;
                double d;
                if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
                    return i;
                if (double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return (int)d;
                return 0;
            }
        }

        // This node when it is an array, else an empty array that == null.
        public JSONArray AsArray { get { return this as JSONArray ?? new JSONArray(); } }

        public int Count
        {
            get
            {
                switch (Kind)
                {
                    case JsonValueKind.Array: return element.GetArrayLength();
                    case JsonValueKind.Object:
                        int n = 0;
                        foreach (var p in element.EnumerateObject())
                            n++;
                        return n;
                    default: return 0;
                }
            }
        }

        public IEnumerable<JSONNode> Childs
        {
            get
            {
                if (Kind == JsonValueKind.Array)
                    foreach (var e in element.EnumerateArray())
                        yield return Wrap(e);
                else if (Kind == JsonValueKind.Object)
                    foreach (var p in element.EnumerateObject())
                        yield return Wrap(p.Value);
            }
        }

        public static implicit operator string(JSONNode d)
        {
            // A missing node gives "" here, because only a true null reference gives null, while
            // SimpleJSON returns null for any node that == null.
            return ReferenceEquals(d, null) ? null : d.Value;
        }

        public static bool operator ==(JSONNode a, JSONNode b)
        {
            // A JSON null value still counts as existing, so it does not == null here, unlike
            // SimpleJSON's JSONNull.
            bool aNull = ReferenceEquals(a, null) || !a.exists;
            bool bNull = ReferenceEquals(b, null) || !b.exists;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, JSONNode b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return !exists;
            var n = obj as JSONNode;
            return !ReferenceEquals(n, null) && this == n;
        }

        public override int GetHashCode()
        {
            return exists ? base.GetHashCode() : 0;
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray() { }

        internal JSONArray(JsonElement e) : base(e) { }
    }
}
