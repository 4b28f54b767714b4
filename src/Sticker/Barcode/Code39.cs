/*
 * Encodes a text into Code39 stripe widths for a barcode sticker and supplies this symbology's
 * input rules, sizes and label text to the BarCode base class. The constructor fills two parallel
 * lists, so a character's position in one list selects its nine-element pattern in the other.
 * validateBarCodeString wraps the input in "*" frame characters and rejects anything outside the
 * first 43 characters. determineBarCode relies on that frame: it skips the first and last
 * characters and writes the fixed start and end patterns in their place. GetLabelText strips the
 * same frame for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
 
namespace ObteDex.Sticker.Barcode
{
    public class Code39 : BarCode
    {
        // Values for code characters
        private const String START_CODE = "121121211";
        private const String END_CODE = "121121211";

        /// <summary>
        /// Bar/space patterns, indexed in step with characters, so entry i encodes characters[i].
        /// </summary>
        private List<String> barcodes;
        /// <summary>
        /// Encodable characters in the same order as barcodes; index 43 is "*", which is accepted
        /// only as the start/stop frame.
        /// </summary>
        private List<String> characters;
	 
        public Code39()
        {
            barcodes = new List<String>();
            characters = new List<String>();
		 
            makeBarCodes();
            makeCharacters();
		 
            // assign the default data
            mDefaultData="ABC123";
	   			
        }

        /** 
	 * The bar code elements.
	 * 1=thin bar/space, 2=thick bar/space.
	 */
	 private void makeBarCodes() 
        {
            // Holds 44 patterns of nine digits each; the last one equals START_CODE, matching "*"
            // as the final entry of makeCharacters.
            String[] entry = {"111221211", "211211112", "112211112", "212211111", "111221112",
                    "211221111", "112221111", "111211212", "211211211", "112211211", "211112112",
                    "112112112", "212112111", "111122112", "211122111", "112122111", "111112212",
                    "211112211", "112112211", "111122211", "211111122", "112111122", "212111121",
                    "111121122", "211121121", "112121121", "111111222", "211111221", "112111221",
                    "111121221", "221111112", "122111112", "222111111", "121121112", "221121111",
                    "122121111", "121111212", "221111211", "122111211", "121212111", "121211121",
                    "121112121", "111212121", "121121211"};
            for (int i = 0; i < entry.Length; i++) {
                barcodes.Add(entry[i]);
            }
	 }

        /** The characters encoded by the bar codes */
	 private void makeCharacters() 
        {
            // There are 44 entries, so IndexOf returns 0 to 43, and any character not listed,
            // including lowercase letters, returns -1.
            String[] entry = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9",
                    "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K",
                    "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V",
                    "W", "X", "Y", "Z", "-", ".", " ", "$", "/", "+", "%",
                    "*"};
            for (int i = 0; i < entry.Length; i++) {
                characters.Add(entry[i]);
            }
	 }

	 /// <summary>
	 /// Builds stripes as ten elements per character of the framed string: a nine-element pattern
	 /// followed by an appended "1" that adds a thin gap. Example: "*AB*" (length 4) gives 40
	 /// stripes, with the start pattern at 0, A at 10, B at 20 and the end pattern at 30.
	 /// </summary>
	 public override void determineBarCode() 
        {
            startWith = 0;

            // the number of stripes is the following:
            // start-code (10)  +  all the barcodechars (10 each) + end-code (10) 
            int numberOfStripes = ((10) + ((getBarCodeString().Length - 2) * 10) + (10));

            stripes = new int[numberOfStripes];
		 
            // Generate code for the Start-Sign...
            int[] entryConverted = convertString(START_CODE + "1");
            int startIndex = 0;
            fillIn(entryConverted, stripes, startIndex);
            int sum = 0;
            int barCodeStringLength = getBarCodeString().Length;
            String workString = getBarCodeString();
            // Starts at 1 and stops before the last index, so the "*" frame characters are not
            // encoded as data; the start and end patterns come from START_CODE instead.
            for (int i = 1; i < (barCodeStringLength - 1);i++)
            {
                String currentToken = ""+ workString.ElementAt(i);
                int idx = characters.IndexOf(currentToken);
                // A character missing from the list writes no pattern and does not advance
                // startIndex; validateBarCodeString rejects such characters first.
                if (idx>=0)
                {
                    startIndex+=10;
                    entryConverted = convertString(barcodes[idx]+"1");
                    fillIn(entryConverted, stripes, startIndex);
                    sum+=idx;
                }
            }

            // Generate code for the END-Sign
            startIndex+=10;
            entryConverted = convertString(START_CODE + "1");
            fillIn(entryConverted, stripes, startIndex);

	 }

        /// <summary>
        /// Adds a missing leading or trailing "*" before checking, so "AB" and "*AB" both become
        /// "*AB*"; barCodeString stays changed even when validation then fails.
        /// </summary>
        public override void validateBarCodeString()
        {
            int stringLength = barCodeString.Length;
            // add the start and stop codes if not present
            String currentToken = ""+barCodeString.ElementAt(0);
            int idx = characters.IndexOf(currentToken);
            currentToken = "" + barCodeString.ElementAt(stringLength - 1);
            int idxEnd = characters.IndexOf(currentToken);
            // Index 43 is "*", the last entry of characters.
            if (idx != 43) {//if it's not * character, I add it to the begining of the string
                barCodeString = "*" + barCodeString;
            }
            if (idxEnd != 43) {//if it's not * character, I add it to the end of the string
                barCodeString = barCodeString + "*";
            }
            stringLength = barCodeString.Length;
            // validate the entered string 
            for (int i = 1; i < stringLength - 1; i++)//just for the manually entered string
            {
                currentToken = ""+barCodeString.ElementAt(i);
                idx = characters.IndexOf(currentToken);
                // Inner characters must be listed and must not be "*" (index 43); the first
                // failure sets error.902 and stops the check.
                if (idx == -1 || idx >= 43)
                {
                    setBarcodeErrorMessage("error.902");
                    setBarCodeStringValid(false);
                    return;
                }
            }
            setBarCodeStringValid(true);

        }

        public override bool alphaCharsAllowed()
        {
            return true;
        }

        public override bool variableWidthBarcode()
        {
            return true;
        }

        public override int maxBarcodeLength()
        {
            return 43;
        }

        public override String enterInstruction()
        {
            return "Enter up to 43 alphanum chars:";
        }

        public override String enterTooltipInstruction()
        {
            return "Code39. An alphanumeric bar code type which can encode capital letters, numbers and 7 special characters.";
        }

        public override String getBarcodeName()
        {
            return "Code39";
        }

        public override String getBarcodeGroupName()
        {
            return getBarcodeName();
        }

        public override String getCharsetinfo()
        {
            return "capital letters, numbers and 7 special characters.";
        }

        public override float getNominalSizeINCH()
        {
            return 0.015f;
        }

        public override int getNominalLeftMargin()
        {
            return 10;
        }

        public override int getNominalRightMargin()
        {
            return 10;
        }

        public override float getNominalWidthInch()
        {
            return 0f;
        }

        public override float getNominalHeightInch()
        {
            return 0.807f;
        }

        public override bool autoCheckDigitCalc()
        {
            return false;
        }

        /// <summary>
        /// Converts the margin from modules to inches: 0.015 × 10 = 0.15 on each side.
        /// </summary>
        public float getNominalLeftMarginInch()
        {
            return getNominalSizeINCH() * getNominalLeftMargin();
        }

        public float getNominalRightMarginInch()
        {
            return getNominalSizeINCH() * getNominalRightMargin();
        }

        /// <summary>
        /// Gives the same 50 to 200 range that GetPercentMin and GetPercentMax return.
        /// </summary>
        public void GetPercentRange(out float oPercentMin, out float oPercentMax)
        {
            oPercentMin = 50;
            oPercentMax = 200;
        }

        public override float GetPercentChunk()
        {
            return 25;
        }

        public override float GetMinLeftQuietZone()
        {
            return 0.1f;
        }

        public override float GetMinRightQuietZone()
        {
            return 0.1f;
        }

        /// <summary>
        /// Takes the larger of 15% of OverallWidth and 0.25, so a width of 2 gives 0.3 while a
        /// width of 1 falls back to 0.25.
        /// </summary>
        protected override float GetMinBarHeight()
        {
            return Math.Max(0.15f * OverallWidth, 0.25f);
        }

        protected override float GetPercentMin()
        {
            return 50;
        }

        protected override float GetPercentMax()
        {
            return 200;
        }

        /// <summary>
        /// Drops the first and last characters, which are the "*" frame added by validation, so
        /// "*AB*" shows as "AB"; null or strings shorter than 3 yield an empty label.
        /// </summary>
        protected override string GetLabelText()
        {
            if (barCodeString == null || barCodeString.Length < 3)
            {
                return "";
            }
            return barCodeString.Substring(1, barCodeString.Length - 2);
        }
    }
}
