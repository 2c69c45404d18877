// Stand-in for the SimpleJSON library: a tree of JSON nodes read by key or position; the text
// itself is parsed by System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    /// <summary>
    /// A node of the tree. A key or index that is not there gives a node that equals null,
    /// converts to a null string, has Value "", Count 0 and reads 0/false from the As* members.
    /// </summary>
    public abstract class JSONNode
    {
        static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip
        };

        static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public virtual JSONNode this[int aIndex]
        {
            get { return JSONNull.Missing; }
        }

        public virtual JSONNode this[string aKey]
        {
            get { return JSONNull.Missing; }
        }

        public virtual string Value
        {
            get { return string.Empty; }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public double AsDouble
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
            }
        }

        public float AsFloat
        {
            get { return (float)AsDouble; }
        }

        public int AsInt
        {
            get
            {
                int i;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : (int)AsDouble;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                // A value that is not true or false counts as true here only when it parses as a
                // non-zero number, so "0", "yes" and "abc" all read false; SimpleJSON instead
                // reads any non-empty value as true, so "0" and "yes" read true there.
                return bool.TryParse(Value, out b) ? b : AsDouble != 0;
            }
        }

        public JSONArray AsArray
        {
            get { return this as JSONArray; }
        }

        public JSONClass AsObject
        {
            get { return this as JSONClass; }
        }

        /// <summary>Gives the tree read from the text, or null when the text is empty or not JSON.</summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(aJSON, ParseOptions))
                {
                    return Build(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, Build(p.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        arr.Add(Build(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                case JsonValueKind.Null:
                    return JSONNull.Null;
                default:
                    return new JSONData(e.GetRawText(), false);
            }
        }

        internal static string Quote(string s)
        {
            return JsonSerializer.Serialize(s, WriteOptions);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? JSONNull.Null : new JSONData(s);
        }

        public static bool operator ==(JSONNode a, object b)
        {
            bool aNull = a is null || a is JSONNull;
            bool bNull = b is null || b is JSONNull;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    /// <summary>A JSON array.</summary>
    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : JSONNull.Missing; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public void Add(JSONNode aItem)
        {
            items.Add(aItem ?? JSONNull.Null);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                sb.Append(i > 0 ? "," : "").Append(items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    /// <summary>A JSON object; its values can also be read by position, in the order of the text.</summary>
    public class JSONClass : JSONNode
    {
        readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : JSONNull.Missing; }
        }

        public override JSONNode this[string aKey]
        {
            get
            {
                int i = IndexOf(aKey);
                return i < 0 ? JSONNull.Missing : items[i].Value;
            }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>Adds the value under the key, or replaces the value already there.</summary>
        public void Add(string aKey, JSONNode aItem)
        {
            KeyValuePair<string, JSONNode> pair = new KeyValuePair<string, JSONNode>(aKey, aItem ?? JSONNull.Null);
            int i = IndexOf(aKey);
            if (i < 0)
            {
                items.Add(pair);
            }
            else
            {
                items[i] = pair;
            }
        }

        int IndexOf(string aKey)
        {
            return items.FindIndex(p => p.Key == aKey);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            for (int i = 0; i < items.Count; i++)
            {
                sb.Append(i > 0 ? "," : "").Append(Quote(items[i].Key)).Append(':').Append(items[i].Value.ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    /// <summary>A string, number or true/false value, kept as its text.</summary>
    public class JSONData : JSONNode
    {
        readonly string data;
        readonly bool quoted;

        public JSONData(string aData)
            : this(aData, true)
        {
        }

        internal JSONData(string aData, bool aQuoted)
        {
            data = aData;
            quoted = aQuoted;
        }

        public override string Value
        {
            get { return data; }
        }

        public override string ToString()
        {
            return quoted ? Quote(data) : data;
        }
    }

    /// <summary>A JSON null, or a key or index that is not there; both equal null.</summary>
    internal sealed class JSONNull : JSONNode
    {
        public static readonly JSONNull Null = new JSONNull(false);
        public static readonly JSONNull Missing = new JSONNull(true);

        readonly bool missing;

        JSONNull(bool aMissing)
        {
            missing = aMissing;
        }

        public override string ToString()
        {
            return missing ? string.Empty : "null";
        }
    }
}
