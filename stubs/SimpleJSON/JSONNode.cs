// Stand-in for the SimpleJSON library: a JSON tree, read through System.Text.Json and written back as JSON text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        List<string> keys;        // set for an object
        List<JSONNode> items;     // values of an object or an array
        string text;              // a string, number, true, false or null
        bool quoted;              // text was a JSON string
        JSONNode parent;          // a missing entry joins its parent once assigned into
        string key;

        static readonly JsonSerializerOptions Relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static JSONNode Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
                return From(doc.RootElement);
        }

        static JSONNode From(JsonElement e)
        {
            JSONNode node = new JSONNode();
            if (e.ValueKind == JsonValueKind.Object)
            {
                node.keys = new List<string>();
                node.items = new List<JSONNode>();
                foreach (JsonProperty p in e.EnumerateObject()) node[p.Name] = From(p.Value);
            }
            else if (e.ValueKind == JsonValueKind.Array)
            {
                node.items = new List<JSONNode>();
                foreach (JsonElement v in e.EnumerateArray()) node.items.Add(From(v));
            }
            else if (e.ValueKind == JsonValueKind.String) { node.text = e.GetString(); node.quoted = true; }
            else node.text = e.GetRawText();
            return node;
        }

        public static implicit operator JSONNode(string s) { return new JSONNode { text = s, quoted = true }; }

        public JSONNode this[int index]
        {
            get { return items != null && index >= 0 && index < items.Count ? items[index] : new JSONNode { parent = this }; }
            set
            {
                Attach();
                if (items == null) items = new List<JSONNode>();
                if (index >= 0 && index < items.Count) items[index] = value;
                else if (keys == null) items.Add(value);
            }
        }

        public JSONNode this[string name]
        {
            get
            {
                int i = keys == null ? -1 : keys.IndexOf(name);
                return i >= 0 ? items[i] : new JSONNode { parent = this, key = name };
            }
            set
            {
                Attach();
                if (keys == null) { keys = new List<string>(); items = new List<JSONNode>(); }
                int i = keys.IndexOf(name);
                if (i >= 0) items[i] = value;
                else { keys.Add(name); items.Add(value); }
            }
        }

        void Attach()
        {
            if (parent == null) return;
            if (key != null) parent[key] = this; else parent[parent.Count] = this;
            parent = null;
        }

        public int Count { get { return items == null ? 0 : items.Count; } }
        public string Value { get { return text ?? ""; } }
        public double AsDouble
        {
            get { double d; return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0; }
        }
        public int AsInt { get { return (int)AsDouble; } }

        public override string ToString()
        {
            if (items == null) return quoted || text == null ? JsonSerializer.Serialize(text ?? "", Relaxed) : text;
            StringBuilder sb = new StringBuilder(keys != null ? "{" : "[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                if (keys != null) sb.Append(JsonSerializer.Serialize(keys[i], Relaxed)).Append(':');
                sb.Append(items[i]);
            }
            return sb.Append(keys != null ? '}' : ']').ToString();
        }
    }

    public static class JSON
    {
        public static JSONNode Parse(string json) { return JSONNode.Parse(json); }
    }
}
