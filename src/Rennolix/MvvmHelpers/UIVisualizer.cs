using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Maps each key to a window type; the window is made anew for each showing, over the active
    /// window, and closes when its view model asks.
    /// </summary>
    public class UIVisualizer : IUIVisualizer
    {
        private readonly Dictionary<string, Type> _windowTypes = new Dictionary<string, Type>();

        public void Register(string key, Type windowType)
        {
            _windowTypes[key] = windowType;
        }

        public bool? ShowDialog(string key, object dataContext)
        {
            var window = (Window)Activator.CreateInstance(_windowTypes[key]);
            window.DataContext = dataContext;
            window.Owner = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? Application.Current.MainWindow;

            EventHandler<bool?> onCloseRequest = (sender, dialogResult) => window.DialogResult = dialogResult;
            var viewModel = dataContext as BaseViewModel;
            if (viewModel != null)
                viewModel.CloseRequest += onCloseRequest;
            try
            {
                return window.ShowDialog();
            }
            finally
            {
                if (viewModel != null)
                    viewModel.CloseRequest -= onCloseRequest;
            }
        }
    }
}
