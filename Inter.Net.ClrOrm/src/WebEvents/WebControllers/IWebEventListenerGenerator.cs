/*
 * Builds a web event listener from a source file.
 */
using Inter.Net.HttpEvents;
using System.IO;
using Inter.Net.Controller;
namespace Inter.Net.ClrOrm
{
    interface IWebEventListenerGenerator
    {

        IWebEventListener GetListener(FileInfo sourceFile);

    }
}
