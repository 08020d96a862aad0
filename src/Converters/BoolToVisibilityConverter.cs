/*
 * A WPF converter that maps true, false and null to three Visibility values set from XAML, and it
 * works in one direction only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Evleria.Quavolio.SearchPlugin.Converters
{
    /// <summary>
    /// Converts boolean value to Visibility.Visible or Visibility.Collapsed.
    /// </summary>
    [ValueConversion(typeof(bool?), typeof(Visibility))]
    public class BoolToVisibilityConverter : IValueConverter
    {
        public Visibility TrueResult { get; set; }

        public Visibility FalseResult { get; set; }

        public Visibility NullResult { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a bool, such as a string, is treated as null and returns
            // NullResult. A result left unset is Visible, because Visible is the enum's zero
            // value.
            bool? boolValue = value as bool?;
            if (boolValue == null)
            {
                return this.NullResult;
            }
            return !boolValue.Value ? this.FalseResult : this.TrueResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // ConvertBack always throws, so use this converter only in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
