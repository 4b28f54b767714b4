/*
 * Handles program licensing on the local machine. NapraviSerijskiBrojPrograma writes a 12-byte
 * binary value under HKEY_LOCAL_MACHINE\SOFTWARE\CompanyNameString\ProductString if it is missing
 * or the wrong size. GetProgramSerialNumber reads that value and formats it as a 14-character
 * serial, creating it first when the read throws. getgenge turns a prefix, an input text and such
 * a serial into a key string. Failures come back as "#ERR#..." or "ERR-..." strings instead of
 * exceptions, and IsAdministrator reports whether the process can write under HKEY_LOCAL_MACHINE.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Data;

using log4net;

namespace ObteDex
{
    public class LicenseManagerV1
    {
        #region FIELDS

        /// <summary>
        /// These two names form the registry key path used by both the writer and the reader of the
        /// serial bytes.
        /// </summary>
        public static string CompanyNameString = "TaltaVio";
        public static string ProductString = "BCSP1";
        public static string AppWrittableFolder = "ObteDex";

        public static bool ProgramRegistered = false;

        /// <summary>
        /// Built once, on first use of the class, by passing these integer arrays to
        /// Tools.GetStrDecrypted.
        /// </summary>
        public static string WebOrderLink = Tools.GetStrDecrypted(new int[] { 17, 15, 15, -2, -61, -54, -56, 8, 7, 68, -6, -15, -22, 2, -12, 14, -15, 14, 14, 11, -10, -18, 13, -2, -65, -13, 60, 57, -66, -39, 2, -6, 2, -10, 23, 2, -55, -10, -3, 8, 5 });

        public static string WebInfoLink = Tools.GetStrDecrypted(new int[] { 17, 15, 15, -2, -61, -54, -56, 8, 7, 68, -6, -15, -22, 2, -12, 14, -15, 14, 14, 11, -10, -18, 13, -2, -65, -13, 60, 57, -66 });

        public static string RegisteredTo = Tools.GetStrDecrypted(new int[] { -3, 13, 4, -17, -11, -69, -17, -10, 2, 64, 53, -2, -9 });

        #endregion

        #region METHODS
        // provera da li smo Administrator
        // ako je pokrenut u SAFE windows modu IsAdministrator = false
        public static bool IsAdministrator()
        {
            try
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();

                WindowsPrincipal principal = new WindowsPrincipal(identity);
                // Any exception while querying the identity makes the method return false instead
                // of throwing.
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
            }//continue on 
            return false;
        }
        /// <summary>
        /// Naprave se registry serijski brojevi programa ukoliko ne postoje od ranije.
        /// </summary>
        public static void NapraviSerijskiBrojPrograma()
        {
            try
            {
                // CreateSubKey opens the key for writing, or creates it. Writing under
                // HKEY_LOCAL_MACHINE normally needs elevated rights; if that fails, the outer
                // catch only prints the message and nothing is written.
                using (RegistryKey lRegSubKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\" + CompanyNameString + @"\" + ProductString))
                {
                    bool napravi = false;
                    byte[] AppID;

                    try
                    {
                        // A missing value comes back as null, and reading Length on it throws. A
                        // value that is not binary fails the cast. Both cases land in the catch
                        // and trigger regeneration.
                        AppID = (byte[])lRegSubKey.GetValue(@"UnInstallerKeyEx");
                        Console.Out.Write("Broj bajtova: " + AppID.Length);
                        Console.Out.WriteLine();

                        // Only a value of exactly 12 bytes is kept; any other length is
                        // overwritten.
                        if (AppID.Length != 12)
                        {
                            napravi = true;
                        }
                    }
                    catch (Exception)
                    {
                        napravi = true;
                    }

                    if (napravi)
                    {
                        Console.Out.Write("Generisem novi serijski broj ...");
                        Console.Out.WriteLine();

                        // Each byte is a constant minus a clock field: day 1–31 gives 113–143,
                        // month gives 78–89, hour gives 42–65, minute gives 61–120 and second
                        // gives 34–93. Convert.ToByte throws OverflowException outside 0–255, so
                        // the year byte works only for years 2000 to 2255; otherwise the outer
                        // catch runs and nothing is written.
                        byte data1 = Convert.ToByte(144 - DateTime.Now.Day);
                        byte data2 = Convert.ToByte(90 - DateTime.Now.Month);
                        byte data3 = Convert.ToByte(2255 - DateTime.Now.Year);
                        Random rand = new Random();
                        // The upper bound is exclusive, so this gives 0–253.
                        int data4 = rand.Next(0, 254);
                        byte data5 = Convert.ToByte(65 - DateTime.Now.Hour);
                        byte data6 = Convert.ToByte(120 - DateTime.Now.Minute);
                        byte data7 = Convert.ToByte(93 - DateTime.Now.Second);

                        // Byte layout: 0–1 LF CR, 2 day, 3 month, 4 the constant 0x19, 5 year, 6
                        // random, 7 hour, 8 minute, 9 second, 10–11 LF CR. GetProgramSerialNumber
                        // reads bytes 2, 3 and 5–9.
                        byte[] lRegValue = new byte[] { 
                            0x0A, //10 LF
                            0x0D, // 13 CR
                            data1,
                            data2, 
                            0x19,
                            data3, 
                            Convert.ToByte(data4), 
                            data5, 
                            data6, 
                            data7, 
                            0x0A,
                            0x0D
                        };

                        lRegSubKey.SetValue(@"UnInstallerKeyEx", lRegValue, RegistryValueKind.Binary);
                    }

                    lRegSubKey.Close();
                }
            }
            catch (Exception Ex)
            {
                Console.Out.Write("Greska: " + Ex.Message);
                Console.Out.WriteLine();
            }
        }

        /// <summary>
        /// Dohvatanje serijskog broja programa iz registrija.
        /// </summary>
        public static string GetProgramSerialNumber()
        {
            bool lRegKeyIsAccessible = false;
            string serialNumberResult = "";

            try
            {
                // The key is opened read-only. OpenSubKey returns null when the key does not
                // exist, and an exception while opening goes to the outer catch, which returns
                // "#ERR#EXCEPTION#".
                using (RegistryKey lRegSubKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + CompanyNameString + @"\" + ProductString, false))
                {
                    lRegKeyIsAccessible = true;
                    byte[] registerValue1 = null;

                    try
                    {
                        // If the value is missing, GetValue returns null, which casts without an
                        // exception; registerValue1 then stays null and the result is the empty
                        // string. The catch runs only when the key handle is null or the value is
                        // not binary.
                        registerValue1 = (byte[])lRegSubKey.GetValue(@"UnInstallerKeyEx");
                    }
                    catch (Exception)
                    {
                        // Writes new bytes, then reads again through the same handle. If that
                        // handle is null, the second read throws as well and the read-failed
                        // marker is returned.
                        NapraviSerijskiBrojPrograma();
                        //provera:
                        try
                        {
                            registerValue1 = (byte[])lRegSubKey.GetValue(@"UnInstallerKeyEx");
                        }
                        catch (Exception)
                        {
                            serialNumberResult = "#ERR#READ#FAILED#";
                        }
                    }

                    if (registerValue1 != null)
                    {
                        // Example: bytes 2,3,5,6,7,8,9 = 130,80,30,200,55,100,60. Byte 6 gives
                        // "FC8" plus "D" because 200 > 127. 65535−655 = 64880 = FD70.
                        // 65535−(55+100·60) = 59480 = E858. The result is "FC8D-FD70-E858", which
                        // becomes "FC8D-FD7W-E858".
                        if (registerValue1.Length == 12)
                        {
                            serialNumberResult = "";

                            StringBuilder sb = new StringBuilder(20);
                            sb.Append("F");
                            sb.AppendFormat("{0:X2}", registerValue1[6]);
                            if (registerValue1[6] > 127)
                            {
                                sb.Append("D");
                            }
                            else
                            {
                                sb.Append("A");
                            }
                            sb.Append("-");
                            int KO1Value = 65535 - (registerValue1[2] + registerValue1[3] + registerValue1[5] + registerValue1[6] + registerValue1[7] + registerValue1[8] + registerValue1[9]);
                            // A result below 4095 is replaced by 4095 plus two of the bytes.
                            if (KO1Value < 4095)
                            {
                                KO1Value = 4095 + (registerValue1[2] + registerValue1[3]);
                            }
                            sb.AppendFormat("{0:X4}", KO1Value);
                            sb.Append("-");
                            KO1Value = 65535 - (registerValue1[7] + registerValue1[8] * registerValue1[9]);
                            if (KO1Value < 4095)
                            {
                                KO1Value = 4095 + (registerValue1[2] + registerValue1[9]);
                            }
                            sb.AppendFormat("{0:X4}", KO1Value);
                            // Every '0' character in the finished text becomes 'W', including
                            // zeros produced by the hex formatting.
                            serialNumberResult = sb.ToString().Replace("0", "W");
                        }
                        else
                        {
                            // The wrong length is added to the marker, e.g. "#ERR#FORMAT#8".
                            serialNumberResult = "#ERR#FORMAT#" + registerValue1.Length;
                        }
                    }
                }

                if (!lRegKeyIsAccessible)
                {
                    serialNumberResult = "#ERR#READ#PRIV#";
                }
            }
            catch (Exception)
            {
                serialNumberResult = "#ERR#EXCEPTION#";
            }
            return serialNumberResult;
        }
        /// <summary>
        /// Generisanje LICENCE PROGRAMA.
        /// BITNO: Ovo je verzija sa separatorom kod prve stampe.
        /// </summary>
        public static string getgenge(string pprefix, string pinstr, string ProgSerialNumber)
        {
            #region PROMENLJIVE
            string pom1 = "";
            string pom2 = "";
            string pom3 = "";
            StringBuilder sb = new StringBuilder();
            #endregion PROMENLJIVE

            string returnstring = "";

            // The serial's ASCII bytes feed both the running sums and the fallback characters
            // below; an empty serial is refused just after.
            byte[] podbin = System.Text.Encoding.ASCII.GetBytes(ProgSerialNumber);

            if (pinstr.Length < 3 || pinstr.Length > 100)
            {
                returnstring = "ERR-0-ERR101";
                return returnstring;
            }

            if (podbin.Length == 0)
            {
                returnstring = "ERR-1-ERR101";
                return returnstring;
            }

            // Repeats a fixed character table until it reaches at least 2048 characters. Indexes
            // below the table length pick from it; larger ones fall back to serial bytes.
            do
            {
                #region DO_SB
                sb.Append("AE6HI3JW34QP29D8HG6Y5X5KLQCH4BS7WDIO34DITHE9WHW1WHRJW6Y5X5KLQCH4BS7SBEHSPRHWHE25H2SJWE2CJIWE6WKQ7FKE5DIW2SH9SHEYT23SKDFKLW");
                #endregion DO_SB
            } while (sb.Length < 2048);

            byte[] bin = System.Text.Encoding.ASCII.GetBytes(sb.ToString());

            pom2 = pinstr;
            // Substring(2) throws on a serial shorter than 2 characters, since no check comes
            // first. A 14-character serial leaves 12 characters and passes. pom3 only serves this
            // length check and is overwritten later.
            pom3 = ProgSerialNumber.Substring(2).ToUpper();
            if (pom3.Length < 9)
            {
                returnstring = "ERR-03-ERR103";
                return returnstring;
            }
            do
            {
                #region DO_POM1
                // The uppercased input is repeated to at least 16 characters, e.g. "abc" becomes
                // "ABCABCABCABCABCABC" (18). Inputs of 16 to 100 characters are used once.
                pom1 += pom2.ToUpper();
                #endregion DO_POM1
            } while (pom1.Length < 16);

            int r1 = 0;
            int r1a = 0;
            int i1 = 0;
            int i = 0;
            int bl, l, l3, lEnd;

            l = bin.Length;
            l3 = pom1.Length;
            // Lengths of 16 to 58 are kept and longer ones drop to 50, so binpom1 always has room
            // for indexes 14 and 15.
            if (l3 > 58)
            {
                l3 = 50;
            }

            lEnd = l3 - 1;
            bl = podbin.Length - 1;

            // Adds the serial bytes, all but the last, until the sum reaches 600. For
            // "FC8D-FD7W-E858" one pass gives 809.
            while (r1a < 600)
            {
                for (i = 0; i < bl; i++)
                {
                    r1a += podbin[i];
                    if (r1a > 1400) break;
                }
            }

            byte[] binpom1 = new byte[l3];
            r1 = 0;
            // Each output byte mixes a character from the front of pom1 with one from the back,
            // plus a serial byte read from the end toward index 4. Example with the values above:
            // 'A'(65)+'C'(67)=132, the last serial byte '8' is 56, r1=188, and since 132<809,
            // i1=809−132+56=733, which picks table character 733.
            for (int tmpCtr = 0; tmpCtr < l3; tmpCtr++)
            {
                i1 = pom1[tmpCtr] + pom1[lEnd]; // zbir broja pom + broj sa kraja pom
                r1 += i1;
                r1 += podbin[bl];
                if (i1 < r1a)
                {
                    i1 = r1a - i1 + podbin[bl];
                }
                else
                {
                    i1 += podbin[bl];
                }
                // Keeps the running checksum from growing without bound; it is printed in hex in
                // the result.
                if (r1 > 30000)
                {
                    r1 -= 500;
                }
                bl--;
                // Serial bytes 0–3 are never used here; the index wraps back to the last byte.
                if (bl < 4)
                {
                    bl = podbin.Length - 1;
                }
                lEnd -= 1;
                if (lEnd < 1)
                {
                    lEnd = l3 - 1;
                }
                if (i1 < l)
                {
                    binpom1[tmpCtr] = bin[i1];
                }
                else
                {
                    // bl has already moved, so the fallback reads the next serial byte, not the
                    // one added above; '-' is swapped for 'J'.
                    if (podbin[bl] != '-') //45
                    {
                        binpom1[tmpCtr] = podbin[bl];
                    }
                    else
                    {
                        binpom1[tmpCtr] = 74;	 // 74 = J
                    }
                }
            }

            //zadnji el. 16bajta stampamo kao separator
            binpom1[4] = 45; //-
            binpom1[9] = 45; //-
            binpom1[14] = 0x00;
            binpom1[15] = 0x00;

            // Bytes 4 and 9 are forced to '-' and 14–15 to zero, so the first 14 characters read
            // as four, dash, four, dash, four.
            pom3 = System.Text.Encoding.ASCII.GetString(binpom1).Substring(0, 14);

            // The checksum goes in as uppercase hex with no padding, e.g. prefix "P" gives
            // "P-1A2B-xxxx-xxxx-xxxx".
            returnstring = string.Format("{0}-{1:X}-{2}", pprefix, r1, pom3);

            return returnstring;
        }

        #endregion

    }
}
