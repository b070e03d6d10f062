using System;
using System.Web;

namespace Inter.Net.Extensions
{
    public static class HtmlStringExtensions
    {
        public static string HtmlEncode(this string input)
        {
            return HttpUtility.HtmlEncode(input);
        }

        /// <summary>
        /// "%40" and "+" are replaced before entities are decoded, so every "+" becomes a space and
        /// other percent escapes stay as they are. Example: "a%40b+c&amp;amp;d" becomes "a@b
        /// c&amp;d".
        /// </summary>
        public static string HtmlDecode(this string input)
        {
            //a tribute to more bizarre bugs; for reasons unknown, certain browsers (or perhaps systems) insist on
            //sending certain seemingly normal characters that have a very bad habit of breaking the rest of the form mess
            input = input.Replace("%40", "@");

            //our resident spaceman has arrived
            input = input.Replace("+", " ");

            return HttpUtility.HtmlDecode(input);
        }

        public static string UrlEncode(this string input)
        {
            return HttpUtility.UrlEncode(input);
        }

        public static string UrlDecode(this string input)
        {
            return HttpUtility.UrlDecode(input);
        }
    }
}
