using System.Diagnostics;
using System.Windows;

namespace ULSDeobfuscator
{
	public partial class App : Application
	{
		/// <summary>
		/// Window and column sizes, kept for the run.
		/// </summary>
		public static Settings GlobalSettings { get; } = new Settings();

		public static void DebugLog(string message)
		{
			Debug.WriteLine(message);
		}
	}
}
