namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Shows the dialog registered under a key, so view models open windows without knowing them.
    /// </summary>
    public interface IUIVisualizer
    {
        bool? ShowDialog(string key, object dataContext);
    }
}
