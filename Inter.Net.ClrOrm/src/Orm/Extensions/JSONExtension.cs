/*
 * Wraps Newtonsoft.Json so any value converts to a JSON string and back through extension calls.
 */
using Newtonsoft.Json;

namespace Inter.Net.ClrOrm
{
    public static class JSON
    {
        public static string stringify<T>(this T obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T parse<T>(this string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }
    }
}
