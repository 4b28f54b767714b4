using System.Globalization;
using log4net.Core;

namespace ObteDex
{
    public class AppSettings
    {
        public bool FileLogOn = true;
        // log4net's ColoredConsoleAppender calls Windows' console API, which Mono lacks.
        public bool ConsoleLogOn = false;
        public Level FileLogLevel = Level.Info;
        public Level ConsoleLogLevel = Level.Info;
        public Enums.MeasurementUnit DefaultMeasurementUnit = Enums.MeasurementUnit.Milimeter;

        // The values that the print preview writes here, from the current culture.
        public string NumberFormat = "#,##0.00";
        public string NumberGroupSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
        public string NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        public string DateSeparator = CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
        public string TimeSeparator = CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator;
        public string FullDateTimePattern = CultureInfo.CurrentCulture.DateTimeFormat.FullDateTimePattern;
    }
}
