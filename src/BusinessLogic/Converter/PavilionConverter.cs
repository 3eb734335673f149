using PhysicsIxbelia.Data;
using System;
using System.Globalization;
using System.Windows.Data;

namespace PhysicsIxbelia.BusinessLogic.Converter
{
    /// <summary>
    /// Shows a Pavilion as its Marking and Auditorium joined with no separator.
    /// </summary>
    public class PavilionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Pavilion pavilion ? pavilion.Marking + pavilion.Auditorium : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
