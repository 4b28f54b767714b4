/*
 * Turns a 12- or 13-digit string into EAN-13 element widths and draws the digits under the bars.
 * validateBarCodeString accepts digits-only input of length 12 or 13. determineBarCode recomputes
 * the check digit with getCheckDigit and fills the 59-element stripes array in order: start guard,
 * six left digits, centre guard, six right digits, stop guard. For each left digit, the first
 * digit chooses the eanCharacterSet column through leftFieldMap. drawBarCodeText and IsGuardBar
 * rely on that fixed layout; the remaining overrides supply sizing, margin and font values.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Drawing.Text;

namespace ObteDex.Sticker.Barcode
{
///<summary> Provides access to an EAN13 barcode font and encoding.  </summary>         
    public class EAN13 : BarCode
    {
        public EAN13()
        {
            // The default ends in its check digit: getCheckDigit on 489000810030 gives 9.
            mDefaultData = "4890008100309"; //#BOXSTICKER - Default data
        }

        #region format specific constants

        /// <summary>
        /// Each pattern string lists element widths, one character per element; the start and stop
        /// guards are three single-width elements.
        /// </summary>
        private static string START_CODE = "111";
        private static string STOP_CODE = "111";
        private static string CENTER_CODE = "11111";

        #endregion

        #region format specific elements

        /// <summary>
        /// The row is the digit value. Columns 0 and 1 are the two left-half encodings, column 2
        /// serves every right-half digit, and each four-width pattern adds up to 7.
        /// </summary>
        protected static string[][] eanCharacterSet = {
                                      new string[]{"3211", "1123", "3211"},
                                      new string[]{"2221", "1222", "2221"},
                                      new string[]{"2122", "2212", "2122"},
                                      new string[]{"1411", "1141", "1411"},
                                      new string[]{"1132", "2311", "1132"},

                                      new string[]{"1231", "1321", "1231"},
                                      new string[]{"1114", "4111", "1114"},
                                      new string[]{"1312", "2131", "1312"},
                                      new string[]{"1213", "3121", "1213"},
                                      new string[]{"3112", "2113", "3112"}
        };

        /// <summary>
        /// The row is the first digit of the code, and each of the six entries picks column 0 or 1
        /// for the matching left-half digit. The first digit gets no bars of its own and is carried
        /// only by this choice.
        /// </summary>
        private static int[][] leftFieldMap =  {
                                 new int[]{0, 0, 0, 0, 0, 0},
                                 new int[]{0, 0, 1, 0, 1, 1},
                                 new int[]{0, 0, 1, 1, 0, 1},
                                 new int[]{0, 0, 1, 1, 1, 0},
                                 new int[]{0, 1, 0, 0, 1, 1},
                                 new int[]{0, 1, 1, 0, 0, 1},
                                 new int[]{0, 1, 1, 1, 0, 0},
                                 new int[]{0, 1, 0, 1, 0, 1},
                                 new int[]{0, 1, 0, 1, 1, 0},
                                 new int[]{0, 1, 1, 0, 1, 0},                                 
                             };


        #endregion


        #region Methods

        public override void determineBarCode()
        {
            startWith = 0;
            // A 12-digit value gets its check digit appended. A longer one keeps its first 12
            // digits, and any entered 13th digit is replaced, so the string must hold at least 12
            // digits.
            if (barCodeString.Length == 12)              
               barCodeString = barCodeString + getCheckDigit();
            else
                barCodeString = barCodeString.Substring(0,12) + getCheckDigit();
            
            // 3 + 24 + 5 + 24 + 3 = 59 elements: start at 0-2, left digits at 3-26, centre at
            // 27-31, right digits at 32-55, stop at 56-58.
            int stripeLength = 3 + 4 * 6 + 5 + 4 * 6 + 3;
            stripes = new int[stripeLength];

            int[] stripe;

            int pos = 0;
            stripe = convertString(START_CODE);
            fillIn(stripe, stripes, pos);
            pos += 3;

            int sL;
            sL = getBarCodeString().Length;

            String barcodeString;
            barcodeString = getBarCodeString();
            int first;

            // For 4890008100309, the first digit 4 selects map 0,1,0,0,1,1.
            first = barcodeString.ElementAt(0) - 48; 
            int[] map = leftFieldMap[first];
            String code;

            for (var i = 0; i < 6; i++)
            {
                // The left-half digits are characters 2 to 7; character 1 only chose the map.
                var digit = barcodeString.ElementAt(i +1) - 48;
                code = eanCharacterSet[digit][map[i]];
                stripe = convertString(code);
                fillIn(stripe, stripes, pos);
                pos = pos + 4;
            }

            stripe = convertString(CENTER_CODE);
            fillIn(stripe, stripes, pos);
            pos = pos + 5;

            for (var i = 6; i < 12; i++)
            {
                var digit = barcodeString.ElementAt(i + 1) - 48;
                // The right-half digits are characters 8 to 13, including the check digit, and all
                // use column 2.
                code = eanCharacterSet[digit][2];
                stripe = convertString(code);
                fillIn(stripe, stripes, pos);
                pos = pos + 4;
            }


            stripe = convertString(STOP_CODE);
            fillIn(stripe, stripes, pos);
        }


        /// <summary>
        /// Weights the first 12 digits alternately 1 and 3, starting with 1, and returns what
        /// brings the total up to a multiple of 10. For 489000810030, the odd indices hold
        /// 8,0,0,1,0,0, summing to 9, times 3 is 27. The even indices hold 4,9,0,8,0,3, summing to
        /// 24. 27 + 24 = 51, giving 9.
        /// </summary>
        public int getCheckDigit()
        {
            Int32 i;
            
            // A 13th character is ignored, so an entered check digit never affects the result.
            var digitString = getBarCodeString().Length == 12 ? getBarCodeString() : getBarCodeString().Substring(0, 12);

            int[] digits;
            digits = convertString(digitString);

            var evenSum = 0;
            for (i = 11; i > 0; i = i - 2)
            {
                evenSum = evenSum + digits[i];

            }

            evenSum = evenSum * 3;
            var oddSum = 0;
            for (i = 10; i >= 0; i = i - 2)
            {
                oddSum = oddSum + digits[i];
            }

            int sum;
            sum = evenSum + oddSum;

            // A total already divisible by 10 gives 0 rather than 10, keeping the result in 0-9.
            return 10 - sum % 10 == 10 ? 0 : 10 - sum % 10;
        }

        public override void validateBarCodeString()
        {
            // Digits only; length is checked below.
            if (barCodeString.Any(c => c < '0' || c > '9'))
            {
                setBarcodeErrorMessage("error.903");
                setBarCodeStringValid(false);
                return;
            }
            
            
            
            
            // 13 digits are accepted without checking the 13th, because determineBarCode
            // overwrites it.
            if((barCodeString.Length == 12) || (barCodeString.Length == 13))
            {
                setBarCodeStringValid(true);
                return;
            }            
                
            setBarcodeErrorMessage("error.904");
            setBarCodeStringValid(false);

        }

        public override bool alphaCharsAllowed()
        {
            return false;
        }

        //EAN13 barcode is non-resizable      
        public override bool variableWidthBarcode()
        {
            return false;
        }

        public override Int32 maxBarcodeLength()
        {
            return 12;
        }

        public override string enterInstruction()
        {
            return "Enter 12 or 13 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "EAN13. Enter 12 or 13 numeric digits.\nThis industry standard barcode accepts only digits.\n13-th character, check digit, is automatically calculated if not entered.";
        }
                
        public override String getBarcodeName()
        {
              return "EAN13";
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
            return 0.013F;
        }

        public override int getNominalLeftMargin()
        {
            return 11;
        }

        public override int getNominalRightMargin()
        {
            return 7;
        }

         //measured in INCH dimensions of the barcode with quiet zone using BarcodeTruck software
        public override float getNominalWidthInch()
        {
            return 1.4681F;
        }
        
        //measured in INCH dimensions of the barcode with quiet zone using BarcodeTruck software
        public override float getNominalHeightInch() { return 1.0208F; } //#BOXSTICKER
        
        
        // it show only for barcodes, who's checkDigitCalculation is automatic
        public override bool autoCheckDigitCalc()
        {
            return true;
        }

        //measured in INCH dimensions of the barcode with quiet zone using BarcodeTruck software
        public virtual float getNominalHeightBarsInch() { return 0.8996F; }

        public float getNominalLeftMarginInch()
        {
            // 0.013 * 11 = 0.143 inch.
            return getNominalSizeINCH() * getNominalLeftMargin();            
        }

        public float getNominalRightMarginInch()
        {
            // 0.013 * 7 = 0.091 inch.
            return getNominalSizeINCH() * getNominalRightMargin();
        }

        public override float GetPercentChunk()
        {
            return 5F;
        }

        protected override float GetPercentMin()
        {
            return 80F;
        }

        protected override float GetPercentMax()
        {
            return 200F;
        }

        protected override float GetMinBarHeight()
        {
            // With a PercentMin of 80 this is 0.8 * 0.8996, about 0.72 inch.
            return (PercentMin / 100f) * getNominalHeightBarsInch();            
        }

        protected override float GetDefaultFontSize()
        {
            return 10F;
        }

        protected override string GetDefaultFontName()
        {
            return "OCR A Extended";
        }

        protected override bool GetHasGuardBars()
        {
            return true;
        }

        /// <summary>
        /// The indices follow the layout from determineBarCode: start guard 0-2, the middle three
        /// of the five centre elements 28-30, and stop guard 56-58.
        /// </summary>
        public override bool IsGuardBar(int pIndex)
        {
            bool result = false;
            if (((pIndex == 0 | pIndex == 1 | pIndex == 2) || pIndex == 28 || pIndex == 29 | pIndex == 30) || pIndex == 56 | pIndex == 57 | pIndex == 58)
            {
                result = true;
            }
            return result;
        }

        protected override float GetGuardBarJut()
        {            
            // The jut scales with the X-dimension, at five times it.
            return 5F * XDimension;
        }

        /// <summary>
        /// Reads barCodeString characters 1-13 and stripes 0-58, so determineBarCode must have run.
        /// All groups share one baseline, a font height above the bottom of barcodeArea. Each
        /// horizontal position is the left edge plus the scaled quiet zone plus summed widths times
        /// XDimension times 100.
        /// </summary>
        public override void drawBarCodeText(System.Drawing.Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            String before = barCodeString.Substring(0, 1);
            String left = barCodeString.Substring(1, 6);
            String right = barCodeString.Substring(7, 6);
            
            var stripeBefore = stripes.Where ((pElement, pIndex) => (pIndex <= 2));
            Int32 lengthBefore = stripeBefore.Sum();
            float leftValue = barcodeArea.X + LeftQuietZone * 100F;
            float width = g2d.MeasureString(before, Font).Width;
            // The first digit is right-aligned just outside the start guard.
            leftValue -= width;
            float topValue = barcodeArea.Y + barcodeArea.Height - Font.GetHeight();
            String text = before;

            using (Brush b = new SolidBrush(pTextColor))
            {
                g2d.DrawString(text, Font, b, new PointF(leftValue, topValue));

                //left side of code digits                        
                leftValue = barcodeArea.X + LeftQuietZone * 100F;                
                leftValue += XDimension * lengthBefore * 100f;
                // The left group is centred over elements 3-27: the six left digits plus the first
                // centre element.
                var areaXLeftValue = stripes.Where ((pElement, pIndex) => ( (pIndex > 2 ) && (pIndex < 28) ) );
                Int32 areaLeft = areaXLeftValue.Sum();

                text = left;

                width = g2d.MeasureString(text, Font).Width;
                leftValue += ((areaLeft) * XDimension * 100f - width) / 2;


                g2d.DrawString(text, Font, b, new PointF(leftValue, topValue));


                //right side of code digits
                leftValue = barcodeArea.X + LeftQuietZone * 100F;

                // The right group starts after elements 0-30 and is centred over 31-55: the last
                // centre element plus the six right digits.
                var lengthLeftValue = stripes.Where((pElement, pIndex) => ((pIndex <= 30)));
                Int32 lengthLeft = lengthLeftValue.Sum();
                leftValue += XDimension * lengthLeft * 100;

                
                text = right;

                width = g2d.MeasureString(text, Font).Width;
                var areaXRightValue = stripes.Where((pElement, pIndex) => ( ( (pIndex > 30)) && (pIndex < 56) ));

                Int32 areaRight = areaXRightValue.Sum();
                leftValue += ((areaRight) * XDimension * 100f - width) / 2;
                g2d.DrawString(text, Font, b, new PointF(leftValue, topValue));
                


            }
            
        }

        #endregion Methods


    }
}
