using System;
using System.Collections.Generic;

namespace RenneZo.Mobile
{
    public static class HttpUtility
    {
        /// <summary>
        /// The link's query values by name, decoded. A name given twice keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(Uri uri)
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in uri.Query.TrimStart('?').Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                var parts = pair.Split(new[] { '=' }, 2);
                values[Decode(parts[0])] = parts.Length > 1 ? Decode(parts[1]) : string.Empty;
            }
            return values;
        }

        static string Decode(string text)
        {
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
