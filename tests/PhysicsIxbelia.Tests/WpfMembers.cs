// There only so that the tests can compile MainViewModel and the converters on Linux, where
// net10.0 has no WPF: the two WPF members that they name.
using System;
using System.Globalization;

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public static class Binding
    {
        public static readonly object DoNothing = new object();
    }
}
