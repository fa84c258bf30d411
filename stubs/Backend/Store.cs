// Stand-in for the backend's document database: named collections of JSON documents kept as posted, in memory and in one JSON file.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RenneZo.Backend
{
    public class Store
    {
        public static readonly JsonNodeOptions Options = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
        readonly string path;
        readonly JsonObject data;

        public Store(string path)
        {
            this.path = path;
            data = File.Exists(path) ? Parse(File.ReadAllText(path)).AsObject() : new JsonObject(Options);
        }

        public static JsonNode Parse(string json)
        {
            return string.IsNullOrWhiteSpace(json) ? null : JsonNode.Parse(json, Options);
        }

        /// <summary>
        /// The live documents of a collection (callers change them in place, then Save).
        /// </summary>
        public List<JsonObject> All(string collection)
        {
            return data[collection] is JsonArray a ? a.Select(n => n.AsObject()).ToList() : new List<JsonObject>();
        }

        /// <summary>
        /// Replaces the document with the same id, else the one with the same key fields, else adds it.
        /// A missing id gets a new one, written under the casing the client used.
        /// </summary>
        public JsonObject Put(string collection, JsonObject doc, params string[] key)
        {
            var list = data[collection] as JsonArray;
            if (list == null)
            {
                data[collection] = list = new JsonArray();
            }
            var id = doc.Str("Id");
            var old = list.Select(n => n.AsObject()).FirstOrDefault(d => id != "" ? d.Str("Id") == id
                : key.Length > 0 && key.All(k => d.Str(k) == doc.Str(k)));
            if (id == "")
            {
                doc.Set("Id", old?.Str("Id") is string oldId && oldId != "" ? oldId : Guid.NewGuid().ToString());
            }
            if (old != null)
            {
                if (!ReferenceEquals(old, doc))
                {
                    list[list.IndexOf(old)] = doc;
                }
            }
            else
            {
                list.Add(doc);
            }
            Save();
            return doc;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class Json
    {
        /// <summary>
        /// Reads a dotted path, ignoring case; null when any part is missing.
        /// </summary>
        public static JsonNode Get(this JsonNode node, string path)
        {
            foreach (var part in path.Split('.'))
            {
                node = node is JsonObject o && o.TryGetPropertyValue(part, out var v) ? v : null;
            }
            return node;
        }

        /// <summary>
        /// The value at path as text ("" when missing or null).
        /// </summary>
        public static string Str(this JsonNode node, string path)
        {
            var v = node.Get(path);
            return v is JsonValue jv && jv.GetValueKind() == JsonValueKind.String ? jv.GetValue<string>() : v?.ToJsonString() ?? "";
        }

        public static double? Num(this JsonNode node, string path)
        {
            var v = node.Get(path);
            if (v is JsonValue jv && jv.GetValueKind() == JsonValueKind.Number)
            {
                return Double(jv);
            }
            return double.TryParse(node.Str(path).Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? d : null;
        }

        public static double Double(JsonNode number)
        {
            return double.Parse(number.ToJsonString(), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool Bool(this JsonNode node, string path)
        {
            return node.Str(path).Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        public static IEnumerable<string> Strs(this JsonNode node, string path)
        {
            return node.Get(path) is JsonArray a ? a.Select(n => n is JsonValue ? n.GetValue<object>().ToString() : n?.ToJsonString()) : Enumerable.Empty<string>();
        }

        /// <summary>
        /// Sets a member, keeping the casing of an existing one.
        /// </summary>
        public static JsonObject Set(this JsonObject o, string name, JsonNode value)
        {
            o[name] = value;
            return o;
        }

        public static JsonNode Copy(this JsonNode node)
        {
            return node == null ? null : Store.Parse(node.ToJsonString());
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
