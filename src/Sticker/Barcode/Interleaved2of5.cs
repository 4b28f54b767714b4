using System;
using System.Linq;

namespace ObteDex.Sticker.Barcode
{
    /// <summary>
    /// Interleaved 2 of 5: digits in pairs, the first of a pair drawn in the five bars and the
    /// second in the five spaces between them; two of each five are wide.
    /// </summary>
    public class Interleaved2of5 : BarCode
    {
        /// <summary>
        /// Narrow bar, narrow space, narrow bar, narrow space.
        /// </summary>
        private const String START_CODE = "1111";
        /// <summary>
        /// Wide bar, narrow space, narrow bar.
        /// </summary>
        private const String END_CODE = "311";

        /// <summary>
        /// Indexed by digit: the five element widths, 1 narrow and 3 wide (wide to narrow 3:1).
        /// </summary>
        private static String[] digitWidths = {
            "11331", "31113", "13113", "33111", "11313",
            "31311", "13311", "11133", "31131", "13131"
        };

        public Interleaved2of5()
        {
            // An ITF-14 without its check digit; determineBarCode appends 3.
            mDefaultData = "1540014128876";
        }

        /// <summary>
        /// An odd count of digits gets the check digit appended, which makes the count even (13
        /// digits become an ITF-14); an even count is drawn as it is. Then 4 start widths, 10 per
        /// pair of digits and 3 stop widths.
        /// </summary>
        public override void determineBarCode()
        {
            startWith = 0;
            if (barCodeString.Length % 2 == 1)
            {
                barCodeString = barCodeString + getCheckDigit();
            }

            stripes = new int[4 + barCodeString.Length / 2 * 10 + 3];
            fillIn(convertString(START_CODE), stripes, 0);
            int pos = 4;
            for (int i = 0; i < barCodeString.Length; i += 2)
            {
                String bars = digitWidths[barCodeString[i] - '0'];
                String spaces = digitWidths[barCodeString[i + 1] - '0'];
                for (int k = 0; k < 5; k++)
                {
                    stripes[pos++] = bars[k] - '0';
                    stripes[pos++] = spaces[k] - '0';
                }
            }
            fillIn(convertString(END_CODE), stripes, pos);
        }

        /// <summary>
        /// Modulo 10 with weights 3 and 1 from the rightmost digit. For 1540014128876 the sum is
        /// 97, so the check digit is 3.
        /// </summary>
        public int getCheckDigit()
        {
            int[] digits = convertString(barCodeString);
            int sum = 0;
            for (int i = digits.Length - 1, weight = 3; i >= 0; i--, weight = 4 - weight)
            {
                sum += weight * digits[i];
            }
            return (10 - sum % 10) % 10;
        }

        public override void validateBarCodeString()
        {
            if (barCodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            setBarCodeStringValid(true);
        }

        public override bool alphaCharsAllowed()
        {
            return false;
        }

        public override bool variableWidthBarcode()
        {
            return true;
        }

        public override int maxBarcodeLength()
        {
            return 0;
        }

        public override String enterInstruction()
        {
            return "Enter numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "Interleaved 2 of 5. Numeric only barcode, used on cartons (ITF-14).\nAn odd number of digits gets a check digit appended.";
        }

        public override String getBarcodeName()
        {
            return "Interleaved2of5";
        }

        public override String getBarcodeGroupName()
        {
            return getBarcodeName();
        }

        public override String getCharsetinfo()
        {
            return "numbers-only";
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
            return true;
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
    }
}
