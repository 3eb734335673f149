/*
 * Turns the stored week-parity flag into its display text, one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PhysicsIxbelia.BusinessLogic.Converter
{
    /// <summary>
    /// Shows ClassTime.EvenNumberedWeek as the parity combo's text.
    /// </summary>
    public class ParityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // true gives the even-week text, false the odd-week text, and null or any non-bool an
            // empty string.
            return value is bool even ? (even ? "Четная" : "Нечетная") : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
