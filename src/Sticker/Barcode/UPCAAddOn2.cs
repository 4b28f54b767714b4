/*
 * UPC-A barcode with a 2-digit supplement. validateBarCodeString splits off the last two
 * characters as the add-on, checks the rest with the UPCA rules, then checks that the add-on is
 * two digits. It must run before determineBarCode, which reads the add-on string it leaves.
 * determineBarCode builds the UPC-A stripes, then appends a gap and 13 add-on widths: start
 * pattern, first digit, separator, second digit. drawBarCodeText prints the main text and then the
 * add-on digits.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using log4net;

namespace ObteDex.Sticker.Barcode
{
    public class UPCAAddOn2 : UPCA
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("UPCAAddOn2");

        /// <summary>
        /// Widths of the add-on start pattern: 1+1+2 = 4 modules.
        /// </summary>
        private static String START_CODE = "112";
        private static String CHARACTER_SEPARATOR = "11";

        /// <summary>
        /// One row per digit 0–9. Each pattern is four widths that total 7 modules, e.g. 3+2+1+1.
        /// Only columns 0 and 1 are chosen below, and column 2 repeats column 0.
        /// </summary>
        protected static String[][] eanCharacterSet = new String[][] {
		    new String[] { "3211", "1123", "3211" }, new String[] { "2221", "1222", "2221" }, new String[] { "2122", "2212", "2122" }, 
            new String[] { "1411", "1141", "1411" }, new String[] { "1132", "2311", "1132" }, new String[] { "1231", "1321", "1231" },
            new String[] { "1114", "4111", "1114" }, new String[] { "1312", "2131", "1312" }, new String[] { "1213", "3121", "1213" }, 
            new String[] { "3112", "2113", "3112" }, 
        };

        private String addOnBarcodeString;

        private int stripesNum;

        public UPCAAddOn2()
            : base()
        {
            setAddOn(true);
            // Fourteen digits: main code "639382000393" and add-on "02".
            mDefaultData = "63938200039302";
        }

        public override void validateBarCodeString()
        {
            // barCodeString is shortened in place, so base validation sees only the main code.
            // Input shorter than 2 characters leaves it empty, which the base refuses.
            addOnBarcodeString = barCodeString.Substring(Math.Max(0, barCodeString.Length - 2));
            // Example: "63938200039302" leaves "639382000393" for the UPCA check and keeps "02" as
            // the add-on.
            barCodeString = barCodeString.Substring(0, Math.Max(0, barCodeString.Length - 2));
            base.validateBarCodeString();

            if (!isBarCodeStringValid())
            {
                return;
            }
            // The add-on is checked only when the main code has passed.
            if (addOnBarcodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            if (addOnBarcodeString.Length != 2)
            {
                setBarcodeErrorMessage("error.905");
                setBarCodeStringValid(false);
                return;
            }
            setBarCodeStringValid(true);
        }

        public override void determineBarCode()
        {
            // Counts add-on modules: 4 for the start, 7 per digit and 2 for the separator, 20 in
            // all.
            stripesNum = 0;
            base.determineBarCode();
            startWith = 0;

            // 3 start widths + 4 + 2 separator + 4 = 13 entries.
            int length = 13;

            int[] tempStripes = new int[length];

            int[] preAdditionStripes = convertString(START_CODE);
            int additionStripesPosition = 0;
            fillIn(preAdditionStripes, tempStripes, additionStripesPosition);
            stripesNum += 4;
            additionStripesPosition += 3;

            // The add-on value mod 4 chooses the column for each digit. "02" gives 2, i.e. {1,0}:
            // digit 0 uses "1123" and digit 2 uses "2122".
            int rule = Convert.ToInt32(addOnBarcodeString) % 4;
            int[][] addOnRules = new int[][] { new int[] { 0, 0 }, new int[] { 0, 1 }, new int[] { 1, 0 }, new int[] { 1, 1 } };
            int[] addOnRule = addOnRules[rule];
            for (int i = 0; i < 2; i++)
            {
                int digit = addOnBarcodeString.ElementAt(i) - '0';
                String code = eanCharacterSet[digit][addOnRule[i]];
                preAdditionStripes = convertString(code);
                fillIn(preAdditionStripes, tempStripes, additionStripesPosition);
                additionStripesPosition += 4;
                
                stripesNum += 7; 

                if (i < 1)
                {
                    preAdditionStripes = convertString(CHARACTER_SEPARATOR);
                    fillIn(preAdditionStripes, tempStripes, additionStripesPosition);
                    additionStripesPosition += 2;
                    stripesNum += 2; 
                }
            }

            // The new array holds the base stripes, one gap entry of twice the nominal right
            // margin, then the 13 add-on widths.
            int[] newStripes = new int[stripes.Length + tempStripes.Length + 1];
            for (int i = 0; i < stripes.Length; i++)
            {
                newStripes[i] = stripes[i];
            }
            newStripes[stripes.Length] = getNominalRightMargin() * 2;

            // Marks the first add-on width, just after the gap.
            setAddOnStartIndex(stripes.Length + 1);

            for (int i = 0; i < tempStripes.Length; i++)
            {
                newStripes[stripes.Length + i + 1] = tempStripes[i];
            }
            stripes = newStripes;
        }

        public override int maxBarcodeLength()
        {
            // 12 main digits plus the 2 add-on digits.
            return 14; 
        }
        
        public override String enterInstruction()
        {
            return "Enter 13 or 14 numeric digits:";

        }
        public override String enterTooltipInstruction()
        {
            return "UPCAddOn2. Numeric only barcode with 2 digit addon. Retail (consumer goods, books, magazines, newspapers).\nNo spaces allowed!";
        }

        public override String getBarcodeName()
        {
            return "UPCAAddOn2";
        }

        public override String getBarcodeGroupName()
        {
            return "UPCAddOn2";
        }

        public override void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth,
            int leftIndent, int topIndent, Color pTextColor)
        {
            // The base draws the main digits; the add-on digits are drawn after it.
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);

            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor, 
                addOnBarcodeString);
        }

    }
}
