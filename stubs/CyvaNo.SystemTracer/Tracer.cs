// Stand-in for the maker's tracing library CyvaNo.SystemTracer: the program's folder, a run log
// file there, condition checks that write to that log, and a delay that keeps the window alive.
using System;
using System.IO;
using System.Windows.Forms;

namespace CyvaNo.SystemTracer
{
	/// <summary>
	/// Where the program runs from; the run log is kept there.
	/// </summary>
	public class TracerConfiguration
	{
		private static string _appRoot = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');

		/// <summary>
		/// The program's folder until Configure sets another.
		/// </summary>
		public static string AppRoot
		{
			get { return _appRoot; }
		}

		public static void Configure(string appRoot)
		{
			_appRoot = appRoot.TrimEnd('\\', '/');
		}
	}

	/// <summary>
	/// The run log: one dated line per entry, in AppRoot.
	/// </summary>
	public class TracerLog
	{
		public const string LOG_FILE = "Run.log";

		public static void WriteError(string message)
		{
			File.AppendAllText(Path.Combine(TracerConfiguration.AppRoot, LOG_FILE),
				DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " ERROR " + message + Environment.NewLine);
		}
	}

	public class TracerAssert
	{
		/// <summary>
		/// A false condition is written to the run log with its level; nothing is thrown.
		/// </summary>
		public static void CheckCondition(bool condition, string message, int level)
		{
			if (!condition)
				TracerLog.WriteError("(" + level + ") " + message);
		}
	}

	public class TracerTimer
	{
		/// <summary>
		/// Waits that many milliseconds while the window keeps handling its events.
		/// </summary>
		public void Delay(int milliseconds)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (DateTime.Now < end)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}
	}
}
