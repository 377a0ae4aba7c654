/*
 * Builds the color rules window and binds its width and height two-way to WindowWidth and
 * WindowHeight on its data context.
 */
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ULSDeobfuscator
{
	public partial class ManageColorRulesWindow : Window
	{
		public ManageColorRulesWindow()
		{
			InitializeComponent();

			// Set bindings
			var widthBinding = new System.Windows.Data.Binding("WindowWidth") { Mode = System.Windows.Data.BindingMode.TwoWay };
			// Two-way mode lets a user's resize write the new size back to the source property
			// instead of only reading it.
			this.SetBinding(WidthProperty, widthBinding);
			var heightBinding = new System.Windows.Data.Binding("WindowHeight") { Mode = System.Windows.Data.BindingMode.TwoWay };
			this.SetBinding(HeightProperty, heightBinding);
		}
	}
}
