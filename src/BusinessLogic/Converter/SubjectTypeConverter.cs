using System;
using System.Globalization;
using System.Windows.Data;

namespace PhysicsIxbelia.BusinessLogic.Converter
{
    /// <summary>
    /// Shows Subject.Type as the text of the subject tab's type combo, whose index it is.
    /// </summary>
    public class SubjectTypeConverter : IValueConverter
    {
        private static readonly string[] Types = { "Лекция", "Лабораторная", "Практическое (семинарское) занятие" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int type && type >= 0 && type < Types.Length ? Types[type] : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
