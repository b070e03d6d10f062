using System;
using System.IO;

namespace Inter.Net.Logging
{
	/// <summary>
	/// Writes each message to the console and appends it to the text dump in the working folder.
	/// </summary>
	public class ConsoleLoggerWithTextDump : ILogger
	{
		public const string DumpFile = "log.txt";

		public void Log (string message)
		{
			var line = string.Format ("[{0:u}] {1}", DateTime.Now, message);
			Console.WriteLine (line);
			// The relative name puts the dump in the working folder, and it is created on first
			// write.
			File.AppendAllText (DumpFile, line + Environment.NewLine);
		}
	}
}
