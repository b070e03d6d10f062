/*
 * Exposes a CookieCollection as a lazy IEnumerable<Cookie>, casting each element as it is reached
 * so LINQ can run over the cookies.
 */
using System.Collections.Generic;
using System.Net;

namespace Inter.Net.Extensions
{
    public static class CookiesExtensions
    {
        public static IEnumerable<Cookie> ToEnumerable(this CookieCollection collection)
        {
            var enumerator = collection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return (Cookie)enumerator.Current;
            }
        }
    }
}
