/*
 * Runs the program as a user or an installer would and checks its start-up behaviour. It covers
 * the entry point without a licence, the FIRSTSTART run in a separate Mono process, and the main
 * window's logging and Help command. The first test calls the entry point on the test thread and
 * steers its forms with a timer that ticks inside the program's own message loop. The last test
 * builds the main window through MainWindowTests.NewWindow and puts a temporary xdg-open script
 * first on PATH to capture what Help opens.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ObteDex;
using Xunit;

namespace ObteDex.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void StartWithoutLicenceShowsTheSplashAndContinueOpensTheMainWindow()
        {
            // The serial exists, as after the installer's FIRSTSTART; there is no app.bin.
            LicenseManagerV1.NapraviSerijskiBrojPrograma();
            string unregistered = null, serial = null;
            bool mainWindowShown = false;
            int ticks = 0;
            // A WinForms Timer created on this thread ticks inside the message loop that the entry
            // point runs below.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                SplashLogon splash = Application.OpenForms.OfType<SplashLogon>().FirstOrDefault();
                ForLabDesigner main = Application.OpenForms.OfType<ForLabDesigner>().FirstOrDefault(f => f.Visible);
                // After 60 ticks, about 18 s at 300 ms, every form is closed so that the entry
                // point returns and the test fails instead of hanging.
                if (++ticks > 60)
                {
                    Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                }
                else if (splash != null)
                {
                    // The splash texts are kept for the assertions before Continue is pressed.
                    unregistered = splash.Controls["labelUnregistered"].Text;
                    serial = splash.Controls["textBoxSerialNumber"].Text;
                    ((Button)splash.Controls["buttonContinue"]).PerformClick();
                }
                else if (main != null)
                {
                    mainWindowShown = true;
                    // Stopped before closing, so no later tick touches the closing window.
                    timer.Stop();
                    main.Close();
                }
            };
            timer.Start();
            // Blocks until the program's last form has closed.
            typeof(ForLabDesigner).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            timer.Dispose();

            Assert.False(LicenseManagerV1.ProgramRegistered);
            Assert.Equal("This copy of the program is not registered.", unregistered);
            // The splash shows the same serial that the licence manager reports, with no #ERR in
            // it.
            Assert.Equal(LicenseManagerV1.GetProgramSerialNumber(), serial);
            Assert.DoesNotContain("#ERR", serial);
            Assert.True(mainWindowShown);
        }

        [Fact]
        public void FirstStartWritesTheSerialKeyOnceAndEndsWithoutAWindow()
        {
            // Mono keeps the machine's registry under MONO_REGISTRY_PATH; a new folder leaves this machine's alone.
            string registry = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Func<string> firstStart = () =>
            {
                // UseShellExecute must be false for EnvironmentVariables to take effect; the
                // executable path is quoted in case it holds spaces.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObteDex.exe") + "\" FIRSTSTART") { UseShellExecute = false };
                start.EnvironmentVariables["MONO_REGISTRY_PATH"] = registry;
                using (Process program = Process.Start(start))
                {
                    // Waits at most 60 s; a run that stayed open with a window would fail here.
                    Assert.True(program.WaitForExit(60000));
                    Assert.Equal(0, program.ExitCode);
                }
                // Single requires exactly one values.xml anywhere under the temporary registry
                // folder.
                return File.ReadAllText(Directory.GetFiles(registry, "values.xml", SearchOption.AllDirectories).Single());
            };
            string key = firstStart();
            Assert.Contains("UnInstallerKeyEx", key);
            // A second FIRSTSTART must leave the stored values exactly as the first one wrote
            // them.
            Assert.Equal(key, firstStart());
        }

        [Fact]
        public void MainWindowLogsToTheFileTheReadmeNamesAndHelpHandsTheIndexPageToXdgOpen()
        {
            // Only the main window's own set-up may write this run's lines.
            log4net.LogManager.GetRepository().ResetConfiguration();
            string logFile = "/usr/share/ObteDex/ObteDex.log";
            // The size before this run; a missing file counts as 0.
            long before = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
            ForLabDesigner w = MainWindowTests.NewWindow();
            // New opens the page setup dialog, which logs the pages it reads.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            DocumentSettingsDialog dialog = new DocumentSettingsDialog(w.mAppSettings);
            dialog.Show();
            dialog.Close();
            // The log grew, so the window's set-up configured the logger again and the dialog
            // wrote to it.
            Assert.True(new FileInfo(logFile).Length > before);

            string bin = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), argument = Path.Combine(bin, "argument");
            Directory.CreateDirectory(bin);
            // The script writes its arguments to a .new file and renames it, so the poll below
            // never reads a half-written file.
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$@\" > " + argument + ".new && mv " + argument + ".new " + argument + "\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Put first, so that this xdg-open is found before any installed one.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                ((ToolStripMenuItem)MainWindowTests.Command(w, "helpToolStripMenuItem")).DropDownItems["helpIndexToolStripMenuItem"].PerformClick();
                // Polls for up to 100 × 100 ms = 10 s, since the click may return before the
                // script has run.
                for (int i = 0; i < 100 && !File.Exists(argument); i++)
                {
                    Thread.Sleep(100);
                }
            }
            finally
            {
                // PATH is restored even when the click throws.
                Environment.SetEnvironmentVariable("PATH", path);
            }
            // Trim drops the newline that echo adds.
            string page = File.ReadAllText(argument).Trim();
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "help", "index.html"), page);
            Assert.True(File.Exists(page));
        }
    }
}
