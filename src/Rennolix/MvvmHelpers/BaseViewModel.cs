using System;

namespace Rennolix.MvvmHelpers
{
    /// <summary>
    /// Base for the view model of a window: RaiseCloseRequest asks the window that shows it to
    /// close with the given dialog result.
    /// </summary>
    public class BaseViewModel : BaseNotifyableObject
    {
        public event EventHandler<bool?> CloseRequest;

        protected void RaiseCloseRequest(bool? dialogResult)
        {
            CloseRequest?.Invoke(this, dialogResult);
        }
    }
}
