using System.Diagnostics;
using System.Windows;
using Rennolix.MvvmHelpers;

namespace ULSDeobfuscator
{
	public partial class App : Application
	{
		/// <summary>
		/// Window and column sizes, kept for the run.
		/// </summary>
		public static Settings GlobalSettings { get; } = new Settings();

		/// <summary>
		/// The dialogs that the view models show by key.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			var visualizer = new UIVisualizer();
			visualizer.Register("EditColorRule", typeof(EditColorRuleWindow));
			visualizer.Register("ManageColorRules", typeof(ManageColorRulesWindow));
			ServiceRegistry.Register<IUIVisualizer>(visualizer);
		}

		public static void DebugLog(string message)
		{
			Debug.WriteLine(message);
		}
	}
}
