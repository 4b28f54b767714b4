/*
 * Builds log4net output in code: a size-rolling file appender and a colored console appender, each
 * added only when its flag is on and filtered by its own level threshold. The constructor stores
 * the settings and configures at once; ReConfigure takes new flags and levels from the app
 * settings, clears the repository and the logger's appenders, and builds the enabled appenders
 * again.
 */
using System;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Core;
using log4net.Util;
using log4net.Repository.Hierarchy;
using log4net;

namespace ObteDex
{
    class LogConfigurator
    {
        public ILog Log { get; set; }
        public Boolean FileLogOn { get; set; }
        public Level FileLogLevel { get; set; }
        public Boolean ConsoleLogOn { get; set; }
        public Level ConsoleLogLevel { get; set; }
        public String LogFilename { get; set; }
        private Boolean mConfigured = false;

        public LogConfigurator(ILog pLog, bool pFileLogOn, Level pFileLogLevel, bool pConsoleLogOn, Level pConsoleLogLevel, string pLogFilename)
        {
            Log = pLog;
            FileLogOn = pFileLogOn;
            FileLogLevel = pFileLogLevel;
            ConsoleLogOn = pConsoleLogOn;
            ConsoleLogLevel = pConsoleLogLevel;
            LogFilename = pLogFilename;

            Configure();
        }

        private void ConfigureFileLogging()
        {
            // The pattern gives the date, thread, method, level padded to five characters, logger
            // name, method again, then the message and a newline.
            String sLayout = "%d [%t] %method %-5p %c.%method >%m%n";
            PatternLayout oPatternLayout = new PatternLayout(sLayout);

            RollingFileAppender oFileAppender = new RollingFileAppender();
            oFileAppender.Name = "FileAppnder";
            oFileAppender.Layout = oPatternLayout;
            oFileAppender.File = LogFilename;
            oFileAppender.AppendToFile = true;
            oFileAppender.MaximumFileSize = "10MB";
            // With zero backups no rolled files are kept, so reaching 10MB starts the log file
            // over.
            oFileAppender.MaxSizeRollBackups = 0;
            oFileAppender.Threshold = FileLogLevel;
            oFileAppender.RollingStyle = RollingFileAppender.RollingMode.Size;

            // ActivateOptions applies the properties set above, and log4net needs it before the
            // appender is used.
            oFileAppender.ActivateOptions();

            // Attaches the appender to the root logger; when both flags are on, the console
            // appender is added alongside this one, not in place of it.
            BasicConfigurator.Configure(oFileAppender);
            mConfigured = true;
        }

        private void ConfigureColorConsoleLogging()
        { 
            String sLayout = "%d [%t] %method %-5p %c.%method >%m%n";
            ColoredConsoleAppender oConsoleAppender = new ColoredConsoleAppender();
            oConsoleAppender.Threshold = ConsoleLogLevel;
            oConsoleAppender.Layout = new PatternLayout(sLayout);


            // Each level gets a bright foreground color, and Fatal also gets a red background.
            ColoredConsoleAppender.LevelColors debugColor = new ColoredConsoleAppender.LevelColors();
            debugColor.Level = Level.Debug;
            debugColor.ForeColor = ColoredConsoleAppender.Colors.Cyan | ColoredConsoleAppender.Colors.HighIntensity;
            oConsoleAppender.AddMapping(debugColor);

            ColoredConsoleAppender.LevelColors infoColor = new ColoredConsoleAppender.LevelColors();
            infoColor.Level = Level.Info;
            infoColor.ForeColor = ColoredConsoleAppender.Colors.Green | ColoredConsoleAppender.Colors.HighIntensity;
            oConsoleAppender.AddMapping(infoColor);

            ColoredConsoleAppender.LevelColors warnColor = new ColoredConsoleAppender.LevelColors();
            warnColor.Level = Level.Warn;
            warnColor.ForeColor = ColoredConsoleAppender.Colors.Purple | ColoredConsoleAppender.Colors.HighIntensity;
            oConsoleAppender.AddMapping(warnColor);

            ColoredConsoleAppender.LevelColors errColor = new ColoredConsoleAppender.LevelColors();
            errColor.Level = Level.Error;
            errColor.ForeColor = ColoredConsoleAppender.Colors.Red | ColoredConsoleAppender.Colors.HighIntensity;
            oConsoleAppender.AddMapping(errColor);

            ColoredConsoleAppender.LevelColors fatalColor = new ColoredConsoleAppender.LevelColors();
            fatalColor.Level = Level.Fatal;
            fatalColor.BackColor = ColoredConsoleAppender.Colors.Red;
            fatalColor.ForeColor = ColoredConsoleAppender.Colors.White | ColoredConsoleAppender.Colors.HighIntensity;
            oConsoleAppender.AddMapping(fatalColor);

            oConsoleAppender.ActivateOptions();
            BasicConfigurator.Configure(oConsoleAppender);
            mConfigured = true;

        }

        public void Configure()
        {
            if (FileLogOn == true)
            {
                ConfigureFileLogging();
            }

            if (ConsoleLogOn == true)
            {
                ConfigureColorConsoleLogging();

            }

        }

        /// <summary>
        /// LogFilename is not taken from the settings, so the file appender writes to the same file
        /// as before.
        /// </summary>
        public void ReConfigure(AppSettings pAppSettings)
        {
            FileLogOn = pAppSettings.FileLogOn;
            FileLogLevel = pAppSettings.FileLogLevel;
            ConsoleLogOn = pAppSettings.ConsoleLogOn;
            ConsoleLogLevel = pAppSettings.ConsoleLogLevel;

            // Clearing the configuration first keeps the rebuilt appenders from being added on top
            // of the old ones, which would log each message twice.
            log4net.LogManager.GetRepository().ResetConfiguration();

            ((Logger)Log.Logger).RemoveAllAppenders();
            mConfigured = false;
            Configure();

        }
    }

}
