/*
 * Implements IWebEventListenerGenerator; GetListener throws NotSupportedException for any source
 * file.
 */
using Inter.Net.Controller;
using System.IO;
using Inter.Net.Support.Files;

namespace Inter.Net.ClrOrm
{
    public class WebEventListenerGenerator : IWebEventListenerGenerator
    {
        

        public IWebEventListener GetListener(FileInfo sourceFile)
        {
            throw new System.NotSupportedException();
        }
    }
}
