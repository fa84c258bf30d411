using System;
using Newtonsoft.Json;

namespace RenneZo.Mobile
{
    public static class Extensions
    {
        /// <summary>
        /// Writes the exception, with where it happened when given, to the console log.
        /// </summary>
        public static void LogException(this Exception exception, string source = null, string detail = null)
        {
            Console.WriteLine("Exception {0} {1}: {2}", source, detail, exception);
        }

        /// <summary>
        /// The next multiple of step at or after the time, e.g. 10:05 with 15 minutes gives 10:15
        /// and 10:15 stays 10:15.
        /// </summary>
        public static DateTime RoundUp(this DateTime dateTime, TimeSpan step)
        {
            return new DateTime((dateTime.Ticks + step.Ticks - 1) / step.Ticks * step.Ticks, dateTime.Kind);
        }

        /// <summary>
        /// Reads the JSON text as a T; the text "null" gives null.
        /// </summary>
        public static T Deserialize<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
