/*
 * Contract for writing one log message to wherever an implementation sends it.
 */
namespace Inter.Net.Logging
{
	public interface ILogger
	{
		void Log (string message);
	}
}
