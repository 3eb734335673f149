/*
 * Maps a stored day index to its day name for display, one way only: ConvertBack never writes a
 * value back.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace PhysicsIxbelia.BusinessLogic.Converter
{
    /// <summary>
    /// Shows ClassTime.DayWeek, 0 for Monday through 6 for Sunday, as the day combo's text.
    /// </summary>
    public class DayOfWeekConverter : IValueConverter
    {
        private static readonly string[] Days = { "Понедельник", "Вторник", "Среда", "Четверг", "Пятница", "Суббота", "Воскресенье" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Index 7, -1, null or any non-int value shows as an empty string instead of throwing.
            return value is int day && day >= 0 && day < Days.Length ? Days[day] : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
