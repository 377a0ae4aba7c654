/*
 * Lets a bound boolean drive keyboard focus: when the attached IsFocused value becomes true on an
 * element, Focus is called on it. The first change seen for an element hooks its LostFocus and
 * Unloaded events and records it in a static list, so the handlers are added only once. Losing
 * focus writes false back, and unloading unhooks both handlers and drops the list entry.
 */
using System.Collections.Generic;
using System.Windows;

namespace Rennolix.MvvmHelpers
{
    public class FocusHelper
    {
        private static readonly List<FrameworkElement> s_knownElements = new List<FrameworkElement>();
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusHelper), new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        public static bool GetIsFocused(FrameworkElement obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(FrameworkElement obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement elt = (FrameworkElement)d;

            if (!s_knownElements.Contains(elt))
            {
                HookHandlers(elt);
                s_knownElements.Add(elt);
            }

            if ((bool)e.NewValue)
            {
                elt.Focus();
            }
        }

        private static void HookHandlers(FrameworkElement fe)
        {
            fe.Unloaded += OnUnloaded;
            fe.LostFocus += OnLostFocus;
        }

        private static void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // The property callback only fires when the value changes, so resetting to false here
            // lets a later true refocus the element.
            SetIsFocused((FrameworkElement)sender, false);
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
            fe.LostFocus -= OnLostFocus;
        }
    }
}
