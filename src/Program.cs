/*
 * Starts the WinForms application. It installs a handler for exceptions on the UI thread, reads
 * command-line flags, and then decides registration. With a first-start flag it generates a
 * program serial number and returns without a window unless a first-run flag is also present.
 * Otherwise it reads a stored license file and marks the program registered only when the stored
 * code matches one computed from the product string, the stored name and the serial number.
 * Unregistered runs show a splash form built from a registry key before the main form, while
 * registered runs open the main form directly.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.Security.AccessControl;
using ObteDex.Printing;

namespace ObteDex
{
    static class Program
    {
        #region Main
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // It is attached before any Application.Run, so exceptions thrown in form event
            // handlers reach OnUncaughtException from the first window onward.
            Application.ThreadException += new ThreadExceptionEventHandler(OnUncaughtException);
            // Off Windows the OLE DB factory is the stand-in of stubs/OleDbStandIn; on Windows that assembly is absent.
            Type.GetType("ObteDex.Stubs.OleDbStandInFactory, OleDbStandIn")?.GetMethod("Register").Invoke(null, null);
            // Both visual-style calls must come before any window is created;
            // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
            // exists.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool FISTSTART = false;
            bool FISTRUN = false;

            // Matching uses Contains and is case-sensitive, so any argument holding the flag as a
            // substring, such as "/FIRSTSTART=1", sets it, but "firststart" does not.
            if (args.Length > 0)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (args[i].Contains("FIRSTSTART"))
                    {
                        FISTSTART = true;
                    }

                    if (args[i].Contains("FIRSTRUN"))
                    {
                        FISTRUN = true;
                    }
                }
            }
            //provera da li je program registrovan
            LicenseManagerV1.ProgramRegistered = false;
            // With FIRSTSTART alone, the serial number is generated and Main returns, so no form
            // is ever shown.
            if (FISTSTART && !FISTRUN)
            {
                LicenseManagerV1.NapraviSerijskiBrojPrograma();

                return;
            }
            else if (FISTSTART)
            {
                // With both flags, the serial number is generated and execution continues with
                // ProgramRegistered still false, so the splash path below runs.
                LicenseManagerV1.NapraviSerijskiBrojPrograma();
            }
            else
            {
                // Any failure while reading or comparing the license, such as a missing file or a
                // null field, is swallowed and leaves ProgramRegistered false.
                try
                {
                    a9 NacinRegistrovan = new a9();
                    // The license file sits under the machine-wide application data folder, e.g.
                    // CommonApplicationData\<AppWrittableFolder>\app.bin.
                    string pLicenseFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData)
                             + "\\" + LicenseManagerV1.AppWrittableFolder + "\\app.bin";

                    NacinRegistrovan = a9.Deserialize(pLicenseFilePath);
                    // Both stored fields must be longer than three characters, and the upper-cased
                    // stored code must equal the value getgenge computes from the product string,
                    // the upper-cased stored name and this machine's serial number.
                    if (NacinRegistrovan != null && NacinRegistrovan.a1.Length > 3 &&
                        NacinRegistrovan.a2.Length > 3
                        && NacinRegistrovan.a2.ToUpper().Equals(LicenseManagerV1.getgenge(
                                                                    LicenseManagerV1.ProductString,
                                                                    NacinRegistrovan.a1.ToUpper(),
                                                                    LicenseManagerV1.GetProgramSerialNumber())))
                    {
                        LicenseManagerV1.ProgramRegistered = true;
                        LicenseManagerV1.RegisteredTo = NacinRegistrovan.a1;
                    }

                }
                catch (Exception)
                {
                }
            }

            if (!LicenseManagerV1.ProgramRegistered)
            {
                RegistryKey pKey1 = null;


                // OpenSubKey returns null when the key does not exist, so SplashLogon can receive
                // a null key through either path.
                try
                {
                    //Open the key for read access
                    pKey1 = Registry.LocalMachine.OpenSubKey("SOFTWARE\\" + LicenseManagerV1.CompanyNameString + "\\" + LicenseManagerV1.ProductString + "\\",
                                                              RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ExecuteKey);
                }
                catch (Exception pEx)
                {
                    //Exceptions such as System.Security.SecurityException are possible
                    pKey1 = null;
                    // The message text is built at run time by Tools.GetStrDecrypted and wraps the
                    // exception message.
                    MessageBox.Show(Tools.GetStrDecrypted(new int[] { -18, 13, 13, -3, -5, -69, 11, -10, -15, 49, 53, -3, -16, -80, 1, 17, -4, 16, 13, -4, -5, -87, 14, -2, 5, 4, 54, 58, -10, -4, -79, -79 }) + pEx.Message + "\r\n" + Tools.GetStrDecrypted(new int[] { -7, 13, 10, -11, -5, -4, 6, -79, -13, 46, 58, -74, -3, -80, -12, 14, -5, 29, 4, 9, 3, -18, -55, -71, -31, -4, 50, 45, 2, -18, -80, -12, 14, -5, 29, -4, -2, 2, -87, 15, -2, -12, -8, -19, 63, 4, -7, 0, 0, 17, 1, -55, 15, 0, -15, -15, -55, -57, -65 }));
                    Application.Exit();
                }

                SplashLogon fs1 = new SplashLogon(pKey1);
                Application.Run(fs1);

                // Application.Run blocks until its form closes, so the main form opens only after
                // the splash closes, and it opens regardless of what happened in the splash.
                Application.Run(new ForLabDesigner());
            }
            else
            {
                Application.Run(new ForLabDesigner());
            }
        }
        #endregion

        #region OnUncaughtException
        /// <summary>
        /// Because it handles ThreadException without exiting, the application keeps running after
        /// the message box is dismissed.
        /// </summary>
        static void OnUncaughtException(object sender, ThreadExceptionEventArgs e)
        {
            string pMessage = "ForLab Barcode Magician - Program Error:\r\nPlease report this error to: support@vendor.example\r\n\r\n";
            System.Windows.Forms.MessageBox.Show(pMessage + e.Exception.Message + "\r\n" + "2. " +
            e.Exception.Source + "\r\n\r\n" + "3." + e.Exception.StackTrace, "OnUncaughtException");
        }
        #endregion

    }
}
