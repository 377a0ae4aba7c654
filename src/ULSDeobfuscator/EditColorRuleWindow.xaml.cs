using System.Windows;
using System.Windows.Data;

namespace ULSDeobfuscator;

/// <summary>
/// Interaction logic for EditColorRuleWindow.xaml
/// </summary>
public partial class EditColorRuleWindow : Window
{
    public EditColorRuleWindow()
    {
        InitializeComponent();

        // TwoWay is needed because Width does not bind two-way by default, so resizes would not be
        // saved.
        Binding b = new Binding( "WindowWidth" ) { Mode = BindingMode.TwoWay };
        SetBinding( WidthProperty, b );

        Binding h = new Binding( "WindowHeight" ) { Mode = BindingMode.TwoWay };
        SetBinding( HeightProperty, h );

        // The rule's colours are read once the window shows, after the caller set the data context.
        Loaded += ( sender, e ) => ( (EditColorRuleViewModel)DataContext ).LoadCommand.Execute( null );
    }
}
