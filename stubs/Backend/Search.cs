// Stand-in for Azure Cognitive Search: evaluates the OData filters, search text, order and paging the app sends over the listing and user-profile documents.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace RenneZo.Backend
{
    public class FilterException : Exception
    {
        public FilterException(string message) : base(message)
        {
        }
    }

    public static class Search
    {
        static readonly Regex Token = new Regex(@"\s*(geography'[^']*'|'(?:[^']|'')*'|\d{4}-\d{2}-\d{2}T[\d:.]+(?:Z|[+-]\d{2}:\d{2})?|-?\d+(?:\.\d+)?(?:[eE][+-]?\d+)?|[A-Za-z_][\w./]*|[(),:])");

        /// <summary>
        /// Runs a search request body ({search, filter, orderby, top, skip, select, count}) over docs.
        /// </summary>
        public static JsonObject Run(IEnumerable<JsonObject> docs, JsonNode body, string[] searchable)
        {
            var filter = Compile(body.Str("filter"));
            var terms = Terms(body.Str("search"));
            var hits = docs.Where(d => filter(d, null))
                .Select(d => (doc: d, score: Score(d, terms, searchable)))
                .Where(h => h.score > 0).ToList();
            IEnumerable<(JsonObject doc, double score)> sorted = hits;
            var orderBy = body.Str("orderby");
            if (orderBy != "")
            {
                IOrderedEnumerable<(JsonObject doc, double score)> ordered = null;
                foreach (var part in orderBy.Split(','))
                {
                    var words = part.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    Func<(JsonObject doc, double score), object> by = h => Field(h.doc, words[0]);
                    var desc = words.Length > 1 && words[1] == "desc";
                    ordered = ordered == null ? (desc ? hits.OrderByDescending(by, Comparer) : hits.OrderBy(by, Comparer))
                        : (desc ? ordered.ThenByDescending(by, Comparer) : ordered.ThenBy(by, Comparer));
                }
                sorted = ordered;
            }
            else if (terms.Count > 0)
            {
                sorted = hits.OrderByDescending(h => h.score);
            }
            var select = body.Str("select").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var page = sorted.Skip((int)(body.Num("skip") ?? 0)).Take((int)(body.Num("top") ?? 50));
            var value = new JsonArray(page.Select(h =>
            {
                var o = new JsonObject { ["@search.score"] = h.score };
                foreach (var p in h.doc)
                {
                    if (select.Length == 0 || select.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                    {
                        o[p.Key] = p.Value.Copy();
                    }
                }
                return (JsonNode)o;
            }).ToArray());
            var reply = new JsonObject();
            if (body.Bool("count"))
            {
                reply["@odata.count"] = hits.Count;
            }
            reply["value"] = value;
            return reply;
        }

        /// <summary>
        /// Lower-case words of the search text; "*" or nothing means every document. A trailing * is a prefix.
        /// </summary>
        static List<string> Terms(string text)
        {
            // Only runs of letters and digits, each with an optional trailing *, become terms, so
            // quotes, +, -, | and the field or fuzzy syntax that the service's simple and full
            // query syntaxes treat as operators are dropped; queryType and searchMode in the body
            // are never read.
            return Regex.Matches(text.ToLowerInvariant(), @"[\p{L}\p{N}]+\*?").Select(m => m.Value)
                .Where(t => t != "and" && t != "or" && t != "not").ToList();
        }

        static double Score(JsonObject doc, List<string> terms, string[] searchable)
        {
            if (terms.Count == 0)
            {
                return 1;
            }
            var words = searchable.SelectMany(f => Regex.Matches(doc.Str(f).ToLowerInvariant(), @"[\p{L}\p{N}]+").Select(m => m.Value)).ToList();
            var matched = terms.Count(t => t.EndsWith('*') ? words.Any(w => w.StartsWith(t.TrimEnd('*'))) : words.Contains(t));
            // A hit needs every term and scores the number of terms it matched, as with searchMode
            // all; Azure Cognitive Search defaults to searchMode any and ranks hits by a relevance
            // score, not by a term count.
            return matched == terms.Count ? matched : 0;
        }

        // ---- OData $filter: compiled into a predicate over (document, lambda variable value).

        class Parser
        {
            public List<string> Tokens;
            public int At;
            public string Variable;
            public string Peek => At < Tokens.Count ? Tokens[At] : null;
            public string Next()
            {
                if (At >= Tokens.Count)
                {
                    throw new FilterException("Invalid expression: unexpected end of filter.");
                }
                return Tokens[At++];
            }
            public void Expect(string token)
            {
                if (Next() != token)
                {
                    throw new FilterException($"Invalid expression: '{token}' expected at token {At}.");
                }
            }
        }

        public static Func<JsonObject, JsonNode, bool> Compile(string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
            {
                return (d, v) => true;
            }
            var tokens = new List<string>();
            var at = 0;
            while (at < filter.Length && filter.Substring(at).Trim() != "")
            {
                var m = Token.Match(filter, at);
                if (!m.Success || m.Index != at)
                {
                    throw new FilterException($"Invalid expression: syntax error at position {at} in '{filter}'.");
                }
                tokens.Add(m.Groups[1].Value);
                at += m.Length;
            }
            var p = new Parser { Tokens = tokens };
            var result = Or(p);
            if (p.Peek != null)
            {
                throw new FilterException($"Invalid expression: unexpected '{p.Peek}' in '{filter}'.");
            }
            return result;
        }

        static Func<JsonObject, JsonNode, bool> Or(Parser p)
        {
            var left = And(p);
            while (p.Peek == "or")
            {
                p.Next();
                var l = left;
                var r = And(p);
                left = (d, v) => l(d, v) || r(d, v);
            }
            return left;
        }

        static Func<JsonObject, JsonNode, bool> And(Parser p)
        {
            var left = Unary(p);
            while (p.Peek == "and")
            {
                p.Next();
                var l = left;
                var r = Unary(p);
                left = (d, v) => l(d, v) && r(d, v);
            }
            return left;
        }

        static Func<JsonObject, JsonNode, bool> Unary(Parser p)
        {
            if (p.Peek == "not")
            {
                p.Next();
                var inner = Unary(p);
                return (d, v) => !inner(d, v);
            }
            if (p.Peek == "(")
            {
                p.Next();
                var inner = Or(p);
                p.Expect(")");
                return inner;
            }
            // Only any is recognised; a field/all(...) lambda, which the service accepts, is read
            // here as a field path followed by a stray '(', so Compile throws.
            if (p.Peek != null && p.Peek.EndsWith("/any"))
            {
                var field = p.Next()[..^4];
                p.Expect("(");
                if (p.Peek == ")")
                {
                    p.Next();
                    return (d, v) => Field(d, field) is List<object> list && list.Count > 0;
                }
                var outer = p.Variable;
                p.Variable = p.Next();
                p.Expect(":");
                var body = Or(p);
                p.Expect(")");
                p.Variable = outer;
                return (d, v) => d.Get(field) is JsonArray a && a.Any(item => body(d, item));
            }
            if (p.Peek == "geo.intersects")
            {
                var args = Call(p);
                return (d, v) => args[0](d, v) is double[] point && args[1](d, v) is List<double[]> ring && Inside(point, ring);
            }
            var left = Operand(p);
            var op = p.Peek;
            if (op is "eq" or "ne" or "lt" or "le" or "gt" or "ge")
            {
                p.Next();
                var right = Operand(p);
                return (d, v) => Compare(left(d, v), op, right(d, v));
            }
            return (d, v) => left(d, v) is true;
        }

        static List<Func<JsonObject, JsonNode, object>> Call(Parser p)
        {
            p.Next();
            p.Expect("(");
            var args = new List<Func<JsonObject, JsonNode, object>> { Operand(p) };
            p.Expect(",");
            args.Add(Operand(p));
            p.Expect(")");
            return args;
        }

        static Func<JsonObject, JsonNode, object> Operand(Parser p)
        {
            if (p.Peek == "geo.distance")
            {
                var args = Call(p);
                return (d, v) => args[0](d, v) is double[] a && args[1](d, v) is double[] b ? Km(a, b) : null;
            }
            var t = p.Next();
            object constant;
            if (t.StartsWith("geography'"))
            {
                constant = Geography(t[10..^1]);
            }
            else if (t.StartsWith('\''))
            {
                constant = t[1..^1].Replace("''", "'");
            }
            else if (char.IsDigit(t[0]) || t[0] == '-')
            {
                constant = t.Contains('T') ? DateTimeOffset.Parse(t, CultureInfo.InvariantCulture) : double.Parse(t, CultureInfo.InvariantCulture);
            }
            else if (t is "true" or "false")
            {
                constant = t == "true";
            }
            else if (t == "null")
            {
                constant = null;
            }
            else if (char.IsLetter(t[0]) || t[0] == '_')
            {
                if (t == p.Variable)
                {
                    return (d, v) => Value(v);
                }
                // A field the document lacks reads as null and the comparison still runs, whereas
                // the service rejects a filter that names a field not in the index.
                return (d, v) => Field(d, t);
            }
            else
            {
                throw new FilterException($"Invalid expression: unexpected '{t}'.");
            }
            return (d, v) => constant;
        }

        /// <summary>
        /// A field as a comparable value: double, string, bool, point (lon, lat), list, or null.
        /// </summary>
        public static object Field(JsonObject doc, string path)
        {
            var node = doc.Get(path.Replace('/', '.'));
            if (node is JsonObject o && o.Str("type") == "Point" && o.Get("coordinates") is JsonArray c && c.Count == 2)
            {
                return new[] { Json.Double(c[0]), Json.Double(c[1]) };
            }
            return Value(node);
        }

        static object Value(JsonNode node)
        {
            if (node is JsonArray a)
            {
                return a.Select(Value).ToList();
            }
            if (node is not JsonValue v)
            {
                return null;
            }
            return v.GetValueKind() switch
            {
                JsonValueKind.Number => Json.Double(v),
                JsonValueKind.True => true,
                JsonValueKind.False => false,
                JsonValueKind.String => v.GetValue<string>(),
                _ => null
            };
        }

        static bool Compare(object a, string op, object b)
        {
            if (a == null || b == null)
            {
                return op == "eq" ? a == b : op == "ne" && a != b;
            }
            if (a is DateTimeOffset && b is string sb && DateTimeOffset.TryParse(sb, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var db))
            {
                b = db;
            }
            if (b is DateTimeOffset && a is string sa && DateTimeOffset.TryParse(sa, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var da))
            {
                a = da;
            }
            // Values of different types compare unequal here instead of failing, whereas the
            // service rejects at parse time a filter that compares a field with a literal of an
            // incompatible type.
            if (a.GetType() != b.GetType())
            {
                return op == "ne";
            }
            var c = Comparer.Compare(a, b);
            return op switch
            {
                "eq" => c == 0,
                "ne" => c != 0,
                "lt" => c < 0,
                "le" => c <= 0,
                "gt" => c > 0,
                _ => c >= 0
            };
        }

        static readonly Comparer<object> Comparer = Comparer<object>.Create((a, b) =>
            a == null || b == null ? (a == null ? 0 : 1) - (b == null ? 0 : 1)
            : a is string sa && b is string sb ? string.CompareOrdinal(sa, sb)
            : a is IComparable ca && a.GetType() == b.GetType() ? ca.CompareTo(b) : 0);

        /// <summary>
        /// POINT(lon lat) as a point, POLYGON((lon lat, ...)) as its ring.
        /// </summary>
        static object Geography(string text)
        {
            var m = Regex.Match(text, @"^\s*(POINT|POLYGON)\s*\(\(?([^()]*)\)?\)\s*$", RegexOptions.IgnoreCase);
            if (!m.Success)
            {
                throw new FilterException($"Invalid expression: bad geography literal '{text}'.");
            }
            var points = m.Groups[2].Value.Split(',').Select(pair =>
            {
                var xy = pair.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length != 2 || !double.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
                    || !double.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                {
                    throw new FilterException($"Invalid expression: bad coordinates in '{text}'.");
                }
                return new[] { x, y };
            }).ToList();
            if (m.Groups[1].Value.Equals("POINT", StringComparison.OrdinalIgnoreCase))
            {
                if (points.Count != 1)
                {
                    throw new FilterException($"Invalid expression: bad point '{text}'.");
                }
                return points[0];
            }
            return points;
        }

        /// <summary>
        /// Great-circle distance in km between two (lon, lat) points.
        /// </summary>
        public static double Km(double[] a, double[] b)
        {
            double Rad(double deg) => deg * Math.PI / 180;
            var h = Math.Pow(Math.Sin(Rad(b[1] - a[1]) / 2), 2) + Math.Cos(Rad(a[1])) * Math.Cos(Rad(b[1])) * Math.Pow(Math.Sin(Rad(b[0] - a[0]) / 2), 2);
            return 2 * 6371.0088 * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>
        /// Ray casting; the ring's winding order does not matter.
        /// </summary>
        static bool Inside(double[] p, List<double[]> ring)
        {
            var inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i][1] > p[1]) != (ring[j][1] > p[1])
                    && p[0] < (ring[j][0] - ring[i][0]) * (p[1] - ring[i][1]) / (ring[j][1] - ring[i][1]) + ring[i][0])
                {
                    inside = !inside;
                }
            }
            return inside;
        }
    }
}
