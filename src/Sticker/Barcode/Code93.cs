using System;
using System.Collections.Generic;
using System.Linq;

namespace ObteDex.Sticker.Barcode
{
    public class Code93 : BarCode
    {
        /// <summary>
        /// Start and stop use the same width pattern, the same one that sits at index 47 of the bar
        /// table.
        /// </summary>
        private const String START_CODE = "111141";
        private const String END_CODE = "111141";
      
        private List<String> barcodes;

        private List<String> characters;

        public Code93()
        {
            barcodes = new List<String>();
            characters = new List<String>();
            makeBarCodes();
            makeCharacters();
            mDefaultData = "ABC123";
        }

        private void makeBarCodes()
        {
            // Each entry lists six bar/space widths in modules and lines up by index with the
            // characters list; both lists must keep 48 entries in the same order.
            String[] bar_widths = { "131112", "111213", "111312", "111411", "121113", "121212", "121311", "111114", "131211",
        "141111", "211113", "211212", "211311", "221112", "221211", "231111", "112113", "112212", "112311", "122112", "132111",
        "111123", "111222", "111321", "121122", "131121", "212112", "212211", "211122", "211221", "221121", "222111", "112122",
        "112221", "122121", "123111", "121131", "311112", "311211", "321111", "112131", "113121", "211131", "121221", "312111",
        "311121", "122211", "111141" };

            for (int i = 0; i < bar_widths.Length; i++)
                barcodes.Add(bar_widths[i]);
        }
        private void makeCharacters()
        {
            // The index of each character is both its bar pattern position and its check value;
            // the last entry "*" is the start/stop symbol, and the four accented letters occupy
            // the shift slots 43–46.
            String[] chars = {"0","1","2","3","4","5","6","7","8","9","A","B","C","D","E","F","G",
                       "H","I","J","K","L","M","N","O","P","Q","R","S","T","U","V","W","X","Y","Z","-",
                       ".", " ", "$", "/", "+", "%", "À", "È", "Ì", "Ò", "*"};

            for (int i = 0; i < chars.Length; i++)
                characters.Add(chars[i]);
        }
        public override void determineBarCode()
        {
            int i = 0;
            startWith = 0;
            // six widths for the start code, six per data character, twelve for the two check characters,
            // six for the end code and one for the final bar.
            int num_stripes = 6 + (6 * getBarCodeString().Length) + 12 + 6 + 1;
            stripes = new int[num_stripes];
            
            // The check characters must be appended before encoding, so this method changes
            // barCodeString and must run only once per value.
            barCodeString = barCodeString + getCheckDigits();
            
            // Start pattern
            int[] rslt = convertString(START_CODE);
            int stripeindex = 0;
            fillIn(rslt, stripes, stripeindex);
            /////////////////////////////////////////////////////////////////////
            // Data ( +check chars)
            int string_length = getBarCodeString().Length;
            String barstring = getBarCodeString();
            for (i = 0; i < string_length; i++)
            {
                // Characters not found in the table are skipped without advancing stripeindex,
                // leaving unused zero widths at the end of stripes.
                String this_char = "" + (barstring.ElementAt(i));
                int index = characters.IndexOf(this_char);
                if (index >= 0)
                {
                    // 6 stripes per character
                    stripeindex = stripeindex + 6;

                    rslt = convertString(barcodes[index]);
                    fillIn(rslt, stripes, stripeindex);
                }
            }
            ////////////////////////
            // End zone
            stripeindex = stripeindex + 6;

            // The extra "1" is the termination bar that follows the stop pattern, making seven
            // widths.
            rslt = convertString(END_CODE + "1");
            fillIn(rslt, stripes, stripeindex);

        }

        /// <summary>
        /// Computes the two check characters (C and K).
        /// Characters are weighted from the right, the weights running
        /// 1, 2, 3 ... and starting over at 1 after 20 for C and after 15 for K.
        /// The weighted sum modulo 47 gives the check character; C is appended
        /// before K is computed.
        /// </summary>
        /// <returns>The two check characters.</returns>
        public String getCheckDigits()
        {
            // taken from http://barcode.tec-it.com/en/Code93ForBarcodeFont?data=TEST93%20&unit=Fit
            int check_sum = 0;
            String check_chars;
            String barstring = getBarCodeString();
            int count = 0;
            for (int index = barstring.Length - 1; index >= 0; index--)
            {
                String this_char = "" + (barstring.ElementAt(index));
                int val = characters.IndexOf(this_char);
                if (val >= 0)
                {
                    // Weights run 1..20 and then wrap to 1, so the 21st character from the right
                    // has weight 1.
                    if (count >= 20) count = 1;
                    else count++;
                    check_sum = check_sum + (val * count);
                }
            }

            // Modulo 47 always yields an index inside the 48-entry list, so "*" can never be
            // chosen as a check character.
            int check_val = check_sum % 47;

            check_chars = characters[check_val] == null ? "" : characters[check_val];
            // C is appended first because the K sum has to include it.
            barstring += check_chars;
            check_sum = 0;
            count = 0;
            for (int index = barstring.Length - 1; index >= 0; index--)
            {
                String this_char = "" + (barstring.ElementAt(index));
                int val = characters.IndexOf(this_char);
                if (val >= 0)
                {
                    // K uses weights 1..15, so C itself gets weight 1 in this sum.
                    if (count >= 15) count = 1;
                    else count++;
                    check_sum = check_sum + (val * count);
                }
            }
            check_val = check_sum % 47;
            check_chars += characters[check_val];
                       

            return check_chars;
        }

        /// <summary>
        /// Can the barcode use alphabetical characters?
        /// </summary>
        /// <returns></returns>
        public override Boolean alphaCharsAllowed()
        {
            return true;
        }

        /// <summary>
        /// Is this a variable or fixed length barcode?
        /// </summary>
        /// <returns></returns>
        public override Boolean variableWidthBarcode()
        {
            return true;
        }


        // The maximum number of characters the barcode can accept.
        public override int maxBarcodeLength()
        {
            // Zero is returned here to mean no fixed maximum, which fits a variable-length
            // symbology.
            return 0;
        }

        // Panel prompt:
        public override String enterInstruction()
        {
            return "Enter alphanumeric chars:";
        }

        // description shown on info panel
        public override String enterTooltipInstruction()
        {
            return "Code93. High density barcode, approximately 30 percent shorter than Code39. "
             + "Supported chars ("
             + "A - Z uppercase, "
             + "0 - 9, "
             + "dollar sign ($), "
             + "period (.), "
             + "slash (/), "
             + "percent (%), "
             + "space ( ), "
             + "plus, (+), and "
             + "minus (-)"
             + ")";
        }


        public override String getBarcodeName()
        {
            return "Code93";
        }

        public override String getBarcodeGroupName()
        {
            return getBarcodeName();
        }

        public override String getCharsetinfo()
        {
            return "Alpha numeric: "
             + "A - Z uppercase, "
             + "0 - 9, "
             + "dollar sign ($), "
             + "period (.), "
             + "slash (/), "
             + "percent (%), "
             + "space ( ), "
             + "plus, (+), and "
             + "minus (-).";
        }


        /// <summary>
        /// Get the nominal size for this barcode.
        /// </summary>
        /// <returns></returns>
        public override float getNominalSizeINCH()
        {
            return 0.015f;
        }

        /// <summary>
        /// Return the nominal left margin for the barcode.
        /// </summary>
        /// <returns></returns>
        public override int getNominalLeftMargin()
        {
            return 10;
        }

        /// <summary>
        /// Return the nominal right margin for the barcode.
        /// </summary>
        /// <returns></returns>
        public override int getNominalRightMargin()
        {
            return 10;
        }

        /// <summary>
        /// Get the width of this type barcode
        /// </summary>
        /// <returns></returns>
        public override float getNominalWidthInch()
        {
            return 0.0f;
        }

        /// <summary>
        /// Get the height of this type barcode
        /// </summary>
        /// <returns></returns>
        public override float getNominalHeightInch()
        {
            return 0.807f;
        }

        // Does this bar code calculate a check digit automatically if not included?
        public override Boolean autoCheckDigitCalc()
        {
            return false;
        }

    
        public  void GetPercentRange(out Single oPercentMin, out Single oPercentMax)
        {
            oPercentMin = 50; // Minimum percent.
            oPercentMax = 200; // Maximum percent.
        }

        // This is the percentage chunk that should be increased or decreased when changing the magnification.
        public override Single GetPercentChunk()
        {
            return 25; // %
        }

        public override Single GetMinLeftQuietZone()
        {
            return 0.25f; // in
        }

        public override Single GetMinRightQuietZone()
        {
            return 0.25f; // in
        }

        protected override Single GetMinBarHeight()
        {
            // Bar height is at least 15% of the overall width and never below 0.25; e.g. a width
            // of 3 gives 0.45.
            return Math.Max(0.15f * OverallWidth, 0.25f);
        }

        protected override Single GetPercentMin()
        {
            return 50.0f;
        }

        protected override Single GetPercentMax()
        {
            return 200.0f;
        }

        /// <summary>
        /// Human readable text: the barcode string without the two check characters.
        /// </summary>
        /// <returns></returns>
        protected override String GetLabelText()
        {
            // With less than 3 characters there is nothing left once the check characters are stripped off.
            if (this.barCodeString != null && this.barCodeString.Length < 3)
                return "";

            return this.barCodeString == null ? "" : this.barCodeString.Substring(0, barCodeString.Length - 2);
        }

        /// <summary>
        /// validate the string character that will be used in this string
        /// </summary>
        public override void validateBarCodeString()
        {
            // ElementAt(0) throws on an empty string, so this method requires at least one
            // character.
            int length = barCodeString.Length;
            
            // strip a leading or trailing start/stop character.
            String this_char = "" + (barCodeString.ElementAt(0));
            int val1 = characters.IndexOf(this_char);

            this_char = "" + (barCodeString.ElementAt(length - 1));
            int val2 = characters.IndexOf(this_char);
            // A leading or trailing "*" is stripped once; any "*" still inside, or any character
            // not in the table, marks the value invalid with error.902. A lone "*" is kept, so it
            // is refused too.
            if (val1 == characters.Count - 1 && length > 1)
                barCodeString = barCodeString.Substring(1);

            if (val2 == characters.Count - 1 && length > 1)
                barCodeString = barCodeString.Substring(0, barCodeString.Length - 1);

            length = barCodeString.Length;
            for (int index = 0; index < length; index++)
            {
                this_char = "" + (barCodeString.ElementAt(index));
                val1 = characters.IndexOf(this_char);
                if (val1 == -1 || val1 == characters.Count -1)
                {
                    setBarcodeErrorMessage("error.902");
                    setBarCodeStringValid(false);
                    return;
                }
            }
            setBarCodeStringValid(true);
        }
    }
}
