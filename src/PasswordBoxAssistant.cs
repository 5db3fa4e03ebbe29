/*
 * Lets a PasswordBox's password take part in data binding through attached properties.
 * BindPassword turns the PasswordChanged handler on or off. BoundPassword carries the text in both
 * directions. UpdatingPassword is a private flag that is set while the box itself writes
 * BoundPassword. Typing runs HandlePasswordChanged, which writes BoundPassword, which in turn runs
 * OnBoundPasswordChanged, and the flag makes that callback skip copying the value back into the
 * box. A value set on BoundPassword from elsewhere finds the flag false and is written into the
 * box.
 */
using System.Windows;
using System.Windows.Controls;
using Scada.Common;


namespace Scada.WebEngine.DeploymentTool.Deployment
{
    public static class PasswordBoxAssistant
    {
        /// <summary>
        /// Holds the password text and defaults to the empty string. Changes reach the box only
        /// while BindPassword is true on it.
        /// </summary>
        public static readonly DependencyProperty BoundPassword = 
            DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxAssistant), 
                new PropertyMetadata(string.Empty, OnBoundPasswordChanged));


        /// <summary>
        /// When true, the box's PasswordChanged event is handled and copied into BoundPassword.
        /// Switching it back to false detaches the handler.
        /// </summary>
        public static readonly DependencyProperty BindPassword = DependencyProperty.RegisterAttached("BindPassword", typeof(bool), 
            typeof(PasswordBoxAssistant), new PropertyMetadata(false, OnBindPasswordChanged));

        /// <summary>
        /// True only while HandlePasswordChanged writes BoundPassword, and read by
        /// OnBoundPasswordChanged to tell where the change came from.
        /// </summary>
        private static readonly DependencyProperty UpdatingPassword = DependencyProperty.RegisterAttached("UpdatingPassword",
            typeof(bool), typeof(PasswordBoxAssistant), new PropertyMetadata(false));



        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = d as PasswordBox;

            if (d == null || !GetBindPassword(d))
            {
                return;
            }

            // Detach the handler while the password is set, so that the change in the user interface does not loop back.
            box.PasswordChanged -= HandlePasswordChanged;

            string newPassword = (string)e.NewValue;

            // Skipped when the change came from the box itself, so the text it already holds is
            // not assigned to it again.
            if (!GetUpdatingPassword(box))
            {
                box.Password = newPassword;
            }

            // Reattached after the assignment, so later typing is still reported.
            box.PasswordChanged += HandlePasswordChanged;
        }


        private static void OnBindPasswordChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // Attach the event handler for the password property automatically (when needed).
            if (!(dependencyObject is PasswordBox passwordBox))
            {
                return;
            }

            bool wasBound = (bool)(e.OldValue);
            bool needToBind = (bool)(e.NewValue);

            // The old handler is removed before the new one is added, and the callback fires only
            // when the value actually changes, so the box has at most one subscription.
            if (wasBound)
            {
                passwordBox.PasswordChanged -= HandlePasswordChanged;
            }

            if (needToBind)
            {
                passwordBox.PasswordChanged += HandlePasswordChanged;
            }
        }


        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            var box = sender as PasswordBox;

            // Set the BoundPassword property, to report that the password property is out of date.
            SetUpdatingPassword(box, true);
            // The flag must wrap this write because SetBoundPassword runs OnBoundPasswordChanged
            // before it returns.
            SetBoundPassword(box, box.Password);
            SetUpdatingPassword(box, false);
        }


        /// <summary>
        /// Sets the value of the BindPassword property for the given DependencyObject.
        /// </summary>
        public static void SetBindPassword(DependencyObject dependencyObject, bool value)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            dependencyObject.SetValue(BindPassword, value);
        }

        /// <summary>
        /// Returns the value of the BindPassword property for the given DependencyObject.
        /// </summary>
        public static bool GetBindPassword(DependencyObject dependencyObject)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            return (bool)dependencyObject.GetValue(BindPassword);
        }

        public static string GetBoundPassword(DependencyObject dependencyObject)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            return (string)dependencyObject.GetValue(BoundPassword);
        }

        public static void SetBoundPassword(DependencyObject dependencyObject, string value)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            dependencyObject.SetValue(BoundPassword, value);
        }

        private static bool GetUpdatingPassword(DependencyObject dependencyObject)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            return (bool)dependencyObject.GetValue(UpdatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dependencyObject, bool value)
        {
            ArgumentValidation.Validate("dependencyObject", dependencyObject);
            dependencyObject.SetValue(UpdatingPassword, value);
        }
    }
}
