/*
 * Contract for a web server that begins accepting requests when started.
 */
namespace Inter.Net.Server
{
	public interface IWebServer
	{
		void Start ();
	}
}
