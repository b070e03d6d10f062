/*
 * Contract for taking one accepted HTTP listener context and answering it.
 */
using System.Net;

namespace Inter.Net.Controller
{
	public interface IContextDispatcher
	{
		void Dispatch (HttpListenerContext context);
	}
}
