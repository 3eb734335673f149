using PhysicsIxbelia.Data;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PhysicsIxbelia.BusinessLogic.Converter
{
    /// <summary>
    /// Shows a DateTime as "HH:mm", and a whole ClassTime as "HH:mm - HH:mm", the form that the
    /// schedule's time filter matches.
    /// </summary>
    public class TimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime time)
                return time.ToString("HH:mm");
            if (value is ClassTime classTime)
                return $"{classTime.StartLesson:HH:mm} - {classTime.EndLesson:HH:mm}";
            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
