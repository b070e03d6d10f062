using System.Collections.Specialized;

namespace Inter.Net.HttpEvents
{
    /// <summary>
    /// Of the parameters listed here, PathParams are parameters that
    /// are strictly deeper into a directory than a controller
    /// So if a controller is bound at web/api, then the path web/api/myKey/userId
    /// has two PathParams cooresponding to param[0] = myKey and param[1] = userId.
    /// Query parameters are held in Pairs and can be read with the string indexer.
    /// </summary>
    public class EventParams
    {
        public readonly string[] PathParams;
        public readonly NameValueCollection Pairs;

        /// <summary>
        /// Throws IndexOutOfRangeException when fewer path segments were captured than the index
        /// asks for.
        /// </summary>
        public string this[int index] { get{return PathParams[index];} }
        /// <summary>
        /// NameValueCollection returns null for a missing key and joins repeated keys with commas.
        /// </summary>
        public string this[string key] { get{return Pairs[key];} }

        public EventParams(string[] path, NameValueCollection query)
        {
            this.PathParams = path;
            this.Pairs = query;
        }
    }
}
