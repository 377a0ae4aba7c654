/*
 * Window that makes its own MainViewModel as the binding source.
 */
using System.Windows;

namespace ULSDeobfuscator
{
	public partial class MainWindow : Window
	{
		public MainWindow()
		{
			InitializeComponent();
			DataContext = new MainViewModel();
		}
	}
}
