/*
 * Raises PropertyChanged for one name or for several in turn, so that derived classes can call
 * these from their setters and bindings read the new value.
 */
using System.ComponentModel;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Base for objects that bindings watch: raises PropertyChanged by property name.
    /// </summary>
    public class BaseNotifyableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertiesChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }
    }
}
