using log4net.Core;

namespace ObteDex
{
    public class AppSettings
    {
        public bool FileLogOn = false;
        // log4net's ColoredConsoleAppender calls Windows' console API, which Mono lacks.
        public bool ConsoleLogOn = false;
        public Level FileLogLevel = Level.Info;
        public Level ConsoleLogLevel = Level.Info;
        public Enums.MeasurementUnit DefaultMeasurementUnit = Enums.MeasurementUnit.Milimeter;

        // Null until the print preview fills them from the current culture.
        public string NumberFormat;
        public string NumberGroupSeparator;
        public string NumberDecimalSeparator;
        public string DateSeparator;
        public string TimeSeparator;
        public string FullDateTimePattern;
    }
}
