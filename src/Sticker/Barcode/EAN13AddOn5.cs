/*
 * Builds an EAN-13 barcode with a five-digit add-on from an 18-digit string. determineBarCode
 * splits the string and lets the EAN13 base class encode the first 13 digits into stripes. It then
 * encodes the last five digits as a separate stripe block whose patterns are chosen by a check
 * digit, and joins the two blocks with one wide gap element. The add-on digits kept in
 * addOnBarcodeString are later drawn as text by drawBarCodeText, so drawing depends on
 * determineBarCode having run first.
 */
using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
    public class EAN13AddOn5 : EAN13
    {
        private const String START_CODE = "112";
        private const String CHARACTER_SEPARATOR = "11";

        private String addOnBarcodeString;
        /// <summary>
        /// Running total of module widths in the add-on: 4 for the start code, 7 per digit and 2
        /// per separator, so 4 + 35 + 8 = 47.
        /// </summary>
        private int stripesNum;

        public EAN13AddOn5()
        {
            setAddOn(true);
            // assign the default data
            mDefaultData="489000810030950199";
        }

        /// <summary>
        /// Needs barCodeString to hold the full 18 digits on each call, because this method
        /// shortens barCodeString to its first 13 digits before the base class encodes it.
        /// </summary>
        public override void determineBarCode()
        {
            stripesNum = 0;
            addOnBarcodeString = barCodeString.Substring(13, 5);//the addon (5 digits)...
            barCodeString = barCodeString.Substring(0, 13);//the EAN (13). Chkdgit will be calculated by the EAN method...
            base.determineBarCode();

            startWith = 0;

            int addOnStripesNum = 31; //START_CODE (3) + 5 characters (4 each) + 4 separators (2 each)

            int[] addOnStripes = new int[addOnStripesNum];

            //add prefix
            int[] entryConverted = convertString(START_CODE);
            int startIndex = 0;
            fillIn(entryConverted, addOnStripes, startIndex);
            stripesNum += 4;
            startIndex += 3; // start code = 3 places

            // generate code section
            // Subtracting 48 turns ASCII digits into values, with weight 3 at positions 0, 2, 4
            // and 9 at 1, 3. For "40599": 3×(4+5+9) + 9×(0+9) = 135, so the check digit is 5.
            int checkDigitSum = 3 * (addOnBarcodeString.ElementAt(0) + addOnBarcodeString.ElementAt(2) + addOnBarcodeString.ElementAt(4) - 3 * 48) + 9 * (addOnBarcodeString.ElementAt(1) + addOnBarcodeString.ElementAt(3) - 2 * 48);
            // For "40599" the sum 135 gives 5, which selects parityTable row {0, 0, 1, 1, 0}.
            int checkDigit = checkDigitSum % 10;
            int[] parityRow0 = new int[] { 1, 1, 0, 0, 0 };
            int[] parityRow1 = new int[] { 1, 0, 1, 0, 0 };
            int[] parityRow2 = new int[] { 1, 0, 0, 1, 0 };
            int[] parityRow3 = new int[] { 1, 0, 0, 0, 1 };
            int[] parityRow4 = new int[] { 0, 1, 1, 0, 0 };
            int[] parityRow5 = new int[] { 0, 0, 1, 1, 0 };
            int[] parityRow6 = new int[] { 0, 0, 0, 1, 1 };
            int[] parityRow7 = new int[] { 0, 1, 0, 1, 0 };
            int[] parityRow8 = new int[] { 0, 1, 0, 0, 1 };
            int[] parityRow9 = new int[] { 0, 0, 1, 0, 1 };
            int[][] parityTable = new int[][] { parityRow0, parityRow1, parityRow2, parityRow3, parityRow4, parityRow5, parityRow6, parityRow7, parityRow8, parityRow9 };
            int[] parity = parityTable[checkDigit];
            for (int n = 0; n < 5; n++) 
            {
                int currentDigit = addOnBarcodeString.ElementAt(n) - 48;
                // parity[n] picks the column of eanCharacterSet for digit n; for "40599" with row
                // {0, 0, 1, 1, 0}, digits 4 and 0 use column 0, the 5 and the first 9 use column
                // 1, and the last 9 uses column 0.
                String currentCode = EAN13.eanCharacterSet[currentDigit][parity[n]];
                entryConverted = convertString(currentCode);
                fillIn(entryConverted, addOnStripes, startIndex);
                startIndex += 4; //4 bars/spaces
                stripesNum += 7;
                // Separators go only between digits, giving four for five digits.
                if (n < 4) 
                {
                    entryConverted = convertString(CHARACTER_SEPARATOR);
                    fillIn(entryConverted, addOnStripes, startIndex);
                    startIndex += 2;
                    stripesNum += 2;
                }
            }

            // Layout is EAN stripes at 0 to L−1, one separator at L and the add-on at L+1 to L+31,
            // where L is the EAN stripe count.
            int[] finalStripes = new int[stripes.Length + addOnStripes.Length + 1];//+1 for the separator
            for (int n = 0; n < stripes.Length; n++) 
            {
                finalStripes[n] = stripes[n];
            }

            //add separator!!!
            finalStripes[stripes.Length] = getNominalRightMargin() * 2;
            // Records where the add-on block starts, one past the separator.
            setAddOnStartIndex(stripes.Length + 1);
            for (int n = 0; n < addOnStripes.Length; n++) 
            {
                finalStripes[stripes.Length + n + 1] = addOnStripes[n]; 
            }

            stripes = finalStripes;

        }
 
        /// <summary>
        /// Digits are checked before length, so an empty string passes the first test and then
        /// fails with error.914, while a string with any non-digit gets error.903 whatever its
        /// length.
        /// </summary>
        public override void validateBarCodeString()
        {
            if (barCodeString.Any(c => c < '0' || c > '9')) {
		setBarcodeErrorMessage("error.903");
			setBarCodeStringValid(false);
			return;
            }
            if (barCodeString.Length == 18)
            {
                setBarCodeStringValid(true);
                return;
            }
            setBarcodeErrorMessage("error.914");
            setBarCodeStringValid(false);
        }

        /*
         * The addon can have up to 5 digits. But the most often version is with 5.
         */
        public override int maxBarcodeLength()
        {
            return 18;
        }

        public override String enterInstruction()
        {
            return "Enter 18 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "EAN13 with addon 5. Enter 18 numeric digits.\nThis industry standard barcode accepts only digits.\n18 characters - no spaces";
        }

        public override string getBarcodeName()
        {
            return "EAN13AddOn5";
        }

        public override void drawBarCodeText(Graphics g2d, System.Drawing.Rectangle barcodeArea, System.Drawing.Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, System.Drawing.Color pTextColor)
        {
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);
            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor, addOnBarcodeString);
        }
    }
}
