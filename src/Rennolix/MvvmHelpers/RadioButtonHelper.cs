/*
 * Gives RadioButtons an attached, two-way-bindable IsChecked value that follows the checked state
 * within a group. The first change of that value on a button files it under its group name in a
 * static map and subscribes to its Checked and Unloaded events. A true value checks the button.
 * When any tracked button raises Checked, every other button in its group gets the attached value
 * false and the sender gets true, so bindings see the new state. Unloading removes the button from
 * the map and list and unhooks both events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Rennolix.MvvmHelpers
{
    public class RadioButtonHelper : DependencyObject
    {
        private static readonly Dictionary<string, List<RadioButton>> s_group2ButtonsMap = new Dictionary<string, List<RadioButton>>();
        private static readonly List<RadioButton> s_knownButtons = new List<RadioButton>();
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.RegisterAttached("IsChecked", typeof(bool?), typeof(RadioButtonHelper), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault | FrameworkPropertyMetadataOptions.Journal, new PropertyChangedCallback(IsCheckedChanged)));

        private static void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            UncheckOtherButtonsInGroup((RadioButton)sender);
        }

        public static bool? GetIsChecked(RadioButton d)
        {
            return (bool?)d.GetValue(IsCheckedProperty);
        }

        public static void SetIsChecked(RadioButton d, bool? value)
        {
            d.SetValue(IsCheckedProperty, value);
        }

        public static void IsCheckedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            RadioButton rb = d as RadioButton;
            if (rb == null)
                throw new Exception("IsChecked attached property only works on a FrameworkElement type");

            RememberRadioButton(rb);

            // Only true is pushed to the control. False or null leave rb.IsChecked untouched;
            // unchecking is driven by UncheckOtherButtonsInGroup writing false to the sibling
            // buttons.
            if ((bool?)e.NewValue == true)
            {
                rb.IsChecked = true;
            }
        }

        private static void RememberRadioButton(RadioButton rb)
        {
            string groupName = GetGroupName(rb);
            // The known list prevents subscribing twice. The group lookup below then either
            // creates the group's list or appends to it.
            if (s_knownButtons.Contains(rb))
                return;

            s_knownButtons.Add(rb);
            if (!s_group2ButtonsMap.TryGetValue(groupName, out List<RadioButton> group))
            {
                s_group2ButtonsMap[groupName] = new List<RadioButton>() { rb };
                RegisterButtonEvents(rb);
            }
            else if (!group.Contains(rb))
            {
                group.Add(rb);
                RegisterButtonEvents(rb);
            }
        }

        private static void RegisterButtonEvents(RadioButton rb)
        {
            rb.Unloaded += OnButtonUnloaded;
            rb.Checked += OnRadioButtonChecked;
        }

        private static void OnButtonUnloaded(object sender, RoutedEventArgs e)
        {
            ForgetRadioButton((RadioButton)sender);
        }

        private static void ForgetRadioButton(RadioButton rb)
        {
            s_group2ButtonsMap[GetGroupName(rb)].Remove(rb);
            s_knownButtons.Remove(rb);
            UnregisterButtonEvents(rb);
        }

        private static void UnregisterButtonEvents(RadioButton rb)
        {
            rb.Unloaded -= OnButtonUnloaded;
            rb.Checked -= OnRadioButtonChecked;
        }

        private static void UncheckOtherButtonsInGroup(RadioButton rb)
        {
            // Example: buttons A, B and C in group "none"; checking B sets A and C to false and B
            // to true. Writing B's own true re-enters IsCheckedChanged, which finds B already
            // known.
            List<RadioButton> group = s_group2ButtonsMap[GetGroupName(rb)];
            foreach (RadioButton button in group)
            {
                if (button != rb)
                {
                    SetIsChecked(button, false);
                }
            }
            SetIsChecked(rb, true);
        }

        private static string GetGroupName(RadioButton elt)
        {
            string name = elt.GroupName;
            // All buttons without a GroupName share the single "none" bucket.
            if (string.IsNullOrEmpty(name))
                name = "none";
            return name;
        }
    }
}
