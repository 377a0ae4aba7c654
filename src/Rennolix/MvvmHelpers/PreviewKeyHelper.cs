/*
 * Maps Enter and Escape key presses on an element to commands supplied through two attached
 * properties. The first time either property changes on an element, its PreviewKeyDown and
 * Unloaded events are hooked. A shared static list ensures an element is hooked only once, even
 * when both properties are set. Each key press reads the current property values, so replacing a
 * command later needs no rehooking. Unloading removes both handlers and the list entry.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Rennolix.MvvmHelpers
{
    public class PreviewKeyHelper
    {
        private static readonly List<FrameworkElement> s_knownElements = new List<FrameworkElement>();
        public static readonly DependencyProperty CarriageReturnCommandProperty = DependencyProperty.RegisterAttached("CarriageReturnCommand", typeof(ICommand), typeof(PreviewKeyHelper), new UIPropertyMetadata(OnIsCommandPropertyChanged));
        public static readonly DependencyProperty EscapeCommandProperty = DependencyProperty.RegisterAttached("EscapeCommand", typeof(ICommand), typeof(PreviewKeyHelper), new UIPropertyMetadata(OnIsCommandPropertyChanged));

        public static ICommand GetCarriageReturnCommand(FrameworkElement obj)
        {
            return (ICommand)obj.GetValue(CarriageReturnCommandProperty);
        }

        public static void SetCarriageReturnCommand(FrameworkElement obj, ICommand value)
        {
            obj.SetValue(CarriageReturnCommandProperty, value);
        }

        public static ICommand GetEscapeCommand(FrameworkElement obj)
        {
            return (ICommand)obj.GetValue(EscapeCommandProperty);
        }

        public static void SetEscapeCommand(FrameworkElement obj, ICommand value)
        {
            obj.SetValue(EscapeCommandProperty, value);
        }

        private static void OnIsCommandPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement elt = (FrameworkElement)d;

            if (!s_knownElements.Contains(elt))
            {
                HookHandlers(elt);
                s_knownElements.Add(elt);
            }
        }

        private static void HookHandlers(FrameworkElement fe)
        {
            fe.Unloaded += OnUnloaded;
            fe.PreviewKeyDown += OnPreviewKeyDown;
        }

        /// <summary>
        /// Runs in the tunnelling phase, before the focused child sees the key. Both commands are
        /// executed with a null parameter, and only when CanExecute(null) returns true.
        /// </summary>
        private static void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)sender;

            ICommand carriageCommand = GetCarriageReturnCommand(fe);
            if (carriageCommand != null)
            {
                // Key.Return and Key.Enter are the same enumeration value in WPF, so either test
                // matches the one Enter key.
                if ((e.Key == Key.Return) || (e.Key == Key.Enter))
                {
                    if (carriageCommand.CanExecute(null))
                    {
                        carriageCommand.Execute(null);
                        // Marking the press handled stops the Enter key from reaching the control
                        // that has focus.
                        e.Handled = true;
                    }

                }
            }

            if (!e.Handled)
            {
                ICommand escapeCommand = GetEscapeCommand(fe);
                if (escapeCommand != null)
                {
                    if (e.Key == Key.Escape)
                    {
                        // Unlike Enter, a run Escape command leaves e.Handled false, so the key
                        // press continues on its route.
                        if (escapeCommand.CanExecute(null))
                            escapeCommand.Execute(null);
                    }
                }
            }
        }

        private static void OnUnloaded(object sender, RoutedEventArgs e)
        {
            FrameworkElement fe = (FrameworkElement)sender;
            UnhookHandlers(fe);
            s_knownElements.Remove(fe);
        }

        private static void UnhookHandlers(FrameworkElement fe)
        {
            fe.Unloaded -= OnUnloaded;
            fe.PreviewKeyDown -= OnPreviewKeyDown;
        }
    }
}
