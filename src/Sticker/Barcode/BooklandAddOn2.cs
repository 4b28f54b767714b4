/*
 * Extends the Bookland barcode with a two-digit add-on symbol placed to the right of the main
 * code. Validation splits the last two input characters off as the add-on and passes the rest to
 * Bookland's own checks. validateBarCodeString must therefore run before determineBarCode, which
 * parses the stored add-on. determineBarCode lets the base build the main stripe widths, then
 * appends a gap and the add-on's start code, two digit patterns and separator, and records where
 * the add-on begins. Text drawing draws the base text and then the add-on digits.
 */
using System;
using System.Linq;
using System.Drawing;


namespace ObteDex.Sticker.Barcode 
{
	/// <summary>
	/// Bookland barcode with a 2 digit add-on.
	/// </summary>
    public class BooklandAddOn2 : Bookland
    {
        #region Constructor & Init
        public BooklandAddOn2():base()
		{
			// The sample input has 12 digits, and validation takes its last two as the add-on.
			mDefaultData = "015600131402";
			setAddOn(true);
		}
	    #endregion Constructor & Init

        #region Determine Barcode
        /// <summary>
        /// Each character of these strings becomes one stripe entry, and the offset advances by one
        /// per character. The start code gives 3 entries, and the separator gives 2.
        /// </summary>
        private static string START_CODE = "112";
		private static string CHARACTER_SEPARATOR = "11";
		private string addOnBarcodeString = null;
		private int stripesNum = 0;
			
		public override void determineBarCode()
		{
			// stripesNum is reset first because determineBarCode can run more than once on the
			// same instance.
			stripesNum = 0;
			base.determineBarCode();
			startWith = 0;
			
			// The entries add up as 3 for the start, 4 for the first digit, 2 for the separator
			// and 4 for the second digit, giving 13. The module counts add up to 4 + 7 + 2 + 7 =
			// 20.
			int addOnStripesLength = 13; // start code + 2 characters + separator
			int[] addOnStripes = new int[addOnStripesLength];
			int [] binary;
			int offset = 0;
			
			binary = convertString(START_CODE);
			fillIn(binary, addOnStripes, offset);
			stripesNum+=4;
			offset +=3;
			
			// The add-on value mod 4 picks the parity pair. For "14", 14 % 4 = 2 selects {1,0}, so
			// the first digit uses pattern set 1 and the second uses set 0.
			int checkNumb = Convert.ToInt32(addOnBarcodeString)%4;
			int[][] booklandParityTable =
			{
				new int[] {0,0},
				new int[] {0,1},
				new int[] {1,0},
				new int[] {1,1}
			};
			int[] indicatingParityTable = booklandParityTable[checkNumb];
			for (int i=0; i<2; i++)
			{
				// Subtracting 48, the character code of '0', turns the digit character into its
				// index in the character set.
				int intChar = addOnBarcodeString.ElementAt(i) - 48;
				string code = EAN13.eanCharacterSet[intChar][indicatingParityTable[i]];
				binary = convertString(code);
				fillIn(binary, addOnStripes, offset);
				offset+=4;
				stripesNum+=7;

				// The separator goes only between the two digits, never after the last one.
				if (i < 1)
				{
					binary = convertString(CHARACTER_SEPARATOR);
					fillIn(binary, addOnStripes, offset);
					offset+=2;
					stripesNum+=2;
				}
			}
			
			// The one extra slot holds the gap, so the add-on begins at stripes.Length + 1, which
			// is the index passed to setAddOnStartIndex.
			int[] temp = new int[stripes.Length + addOnStripes.Length + 1];
			for (int i=0; i<stripes.Length; i++)
			{
				temp[i] = stripes[i];
			}
			// gap before the add-on
			temp[stripes.Length] = getNominalRightMargin() * 2;
			setAddOnStartIndex(stripes.Length+1);
			for (int i=0; i<addOnStripes.Length; i++)
			{
				temp[stripes.Length+i+1] = addOnStripes[i];
			}
			stripes = temp;
		}

        public override int maxBarcodeLength()
		{
			// 13 digits for the main code plus 2 for the add-on.
			return 13+2;
		}

		public override void validateBarCodeString()
		{
			// The last two characters are split off as the add-on before base validation. A
			// shorter string leaves the base empty, which the base refuses.
			addOnBarcodeString = barCodeString.Substring(Math.Max(0, barCodeString.Length-2));
            // For "015600131402", the add-on is "02" and the base validates "0156001314".
            barCodeString = barCodeString.Substring(0, Math.Max(0, barCodeString.Length - 2));
			base.validateBarCodeString();
			if (!isBarCodeStringValid()) return;

            // addon specific
            // addon is always numeric
            // A non-digit in the add-on is reported as error.903.
            if (addOnBarcodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }

            if (addOnBarcodeString.Length == 2)
            {
                setBarCodeStringValid(true);
                return;
            }

            setBarcodeErrorMessage("error.911"); // ISBN with 2 chars addon
            setBarCodeStringValid(false);
        }

        #endregion Determine Barcode

        #region Additional Informations
        public override string enterInstruction()
        {
            return "Enter 11, 12 or 15 digits:";
        }

        public override string enterTooltipInstruction()
        {
            return "Bookland with 2 digits addon.";
        }
        public override string getBarcodeName()
        {
            return ("BooklandAddOn2");
        }
        public override string getBarcodeGroupName()
        {
            return getBarcodeName();
        }
        public override string getCharsetinfo()
        {
            return "Numbers-only. The ISBN with 2 digits addon consists of 15 digits - EAN standard";
        }
        #endregion Info

        #region Barcode Text
        /// <summary>
        /// addOnBarcodeString is only set by validateBarCodeString, so validation must have run
        /// before the add-on text can be drawn.
        /// </summary>
        public override void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            base.drawBarCodeText(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor);
            drawBarCodeTextAddOn(g2d, barcodeArea, stickerSectionPhysicalDimension, pSingleLineWidth, leftIndent, topIndent, pTextColor, addOnBarcodeString);
        }
        #endregion Barcode Text
    }
}
