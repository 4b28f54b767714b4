using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
    ///<summary> UPC-A followed by a 5-digit add-on.  </summary>
    public class UPCAAddOn5 : UPCA
    {
        private const String START_CODE = "112";
        private const String CHARACTER_SEPARATOR = "11";

        /// <summary>
        /// Rows are indexed by digit: column 0 the odd parity set, column 1 the even parity set.
        /// </summary>
        private static String[][] eanCharacterSet = {
            new String[]{"3211", "1123"}, new String[]{"2221", "1222"},
            new String[]{"2122", "2212"}, new String[]{"1411", "1141"},
            new String[]{"1132", "2311"}, new String[]{"1231", "1321"},
            new String[]{"1114", "4111"}, new String[]{"1312", "2131"},
            new String[]{"1213", "3121"}, new String[]{"3112", "2113"}
        };

        /// <summary>
        /// Rows are indexed by the add-on checksum, which is not drawn: it picks the parity of each
        /// of the five digits (1 = even).
        /// </summary>
        private static int[][] addOnParity = {
            new int[]{1, 1, 0, 0, 0}, new int[]{1, 0, 1, 0, 0}, new int[]{1, 0, 0, 1, 0},
            new int[]{1, 0, 0, 0, 1}, new int[]{0, 1, 1, 0, 0}, new int[]{0, 0, 1, 1, 0},
            new int[]{0, 0, 0, 1, 1}, new int[]{0, 1, 0, 1, 0}, new int[]{0, 1, 0, 0, 1},
            new int[]{0, 0, 1, 0, 1}
        };

        private String addOnBarcodeString;

        public UPCAAddOn5()
            : base()
        {
            setAddOn(true);
            // Twelve digits and the add-on 51299.
            mDefaultData = "63938200039351299";
        }

        /// <summary>
        /// The last five digits are the add-on; the 11 or 12 before them are validated as UPC-A.
        /// </summary>
        public override void validateBarCodeString()
        {
            if (barCodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            if (barCodeString.Length != 16 && barCodeString.Length != 17)
            {
                setBarcodeErrorMessage("error.916");
                setBarCodeStringValid(false);
                return;
            }
            addOnBarcodeString = barCodeString.Substring(barCodeString.Length - 5);
            barCodeString = barCodeString.Substring(0, barCodeString.Length - 5);
            base.validateBarCodeString();
        }

        public override void determineBarCode()
        {
            base.determineBarCode();
            startWith = 0;

            // Start code (3), five digits (4 each) and four separators (2 each).
            int[] addOnStripes = new int[3 + 5 * 4 + 4 * 2];
            int pos = 0;
            fillIn(convertString(START_CODE), addOnStripes, pos);
            pos += 3;

            // Digits 1, 3 and 5 weighted 3, digits 2 and 4 weighted 9, modulo 10. For 51299:
            // 3*(5+2+9) + 9*(1+9) = 138, so 8.
            int[] digits = convertString(addOnBarcodeString);
            int checkSum = (3 * (digits[0] + digits[2] + digits[4]) + 9 * (digits[1] + digits[3])) % 10;
            int[] parity = addOnParity[checkSum];
            for (int n = 0; n < 5; n++)
            {
                fillIn(convertString(eanCharacterSet[digits[n]][parity[n]]), addOnStripes, pos);
                pos += 4;
                if (n < 4)
                {
                    fillIn(convertString(CHARACTER_SEPARATOR), addOnStripes, pos);
                    pos += 2;
                }
            }

            // One extra element, the space between the UPC-A and the add-on, as in UPCAAddOn2.
            int[] newStripes = new int[stripes.Length + addOnStripes.Length + 1];
            stripes.CopyTo(newStripes, 0);
            newStripes[stripes.Length] = getNominalRightMargin() * 2;
            setAddOnStartIndex(stripes.Length + 1);
            addOnStripes.CopyTo(newStripes, stripes.Length + 1);
            stripes = newStripes;
        }

        public override int maxBarcodeLength()
        {
            return 17;
        }

        public override String enterInstruction()
        {
            return "Enter 16 or 17 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "UPCAAddOn5. Numeric only barcode with 5 digit addon. Retail (books, magazines, price add-on).\nNo spaces allowed!";
        }

        public override String getBarcodeName()
        {
            return "UPCAAddOn5";
        }

        public override String getBarcodeGroupName()
        {
            return "UPCAddOn5";
        }

        public override void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth,
            int leftIndent, int topIndent, Color pTextColor)
        {
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);
            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor,
                addOnBarcodeString);
        }
    }
}
