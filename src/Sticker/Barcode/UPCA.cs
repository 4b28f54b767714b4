using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
    ///<summary> UPC-A: twelve digits, the number system digit, ten data digits and the check digit.  </summary>
    public class UPCA : BarCode
    {
        /// <summary>
        /// Eleven digits and the check digit 3 computed from them.
        /// </summary>
        public UPCA()
        {
            mDefaultData = "639382000393";
        }

        private static String START_CODE = "111";
        private static String STOP_CODE = "111";
        /// <summary>
        /// The centre guard starts with a space, so the right half begins with a bar.
        /// </summary>
        private static String CENTER_CODE = "11111";

        /// <summary>
        /// Indexed by digit: four widths of 7 modules. A left-hand digit starts with a space; the
        /// right-hand set is its complement, so the same widths starting with a bar.
        /// </summary>
        private static String[] upcCharacterSet = {
            "3211", "2221", "2122", "1411", "1132", "1231", "1114", "1312", "1213", "3112"
        };

        /// <summary>
        /// Builds the 59 widths: start guard (0-2), six left digits (3-26), centre guard (27-31),
        /// six right digits (32-55) and stop guard (56-58). A 12th digit given by the user is
        /// replaced by the computed check digit.
        /// </summary>
        public override void determineBarCode()
        {
            startWith = 0;
            barCodeString = barCodeString.Substring(0, 11) + getCheckDigit();

            stripes = new int[3 + 6 * 4 + 5 + 6 * 4 + 3];
            int pos = 0;
            fillIn(convertString(START_CODE), stripes, pos);
            pos += 3;
            for (int i = 0; i < 12; i++)
            {
                if (i == 6)
                {
                    fillIn(convertString(CENTER_CODE), stripes, pos);
                    pos += 5;
                }
                int digit = barCodeString.ElementAt(i) - '0';
                fillIn(convertString(upcCharacterSet[digit]), stripes, pos);
                pos += 4;
            }
            fillIn(convertString(STOP_CODE), stripes, pos);
        }

        /// <summary>
        /// The first 11 digits, weighted 3 at zero-based even positions and 1 at odd ones. For
        /// 03600029145: (0+6+0+2+1+5)*3 + (3+0+0+9+4) = 58, so the check digit is 2.
        /// </summary>
        public int getCheckDigit()
        {
            int[] digits = convertString(barCodeString.Substring(0, 11));
            int sum = 0;
            for (int i = 0; i < 11; i++)
            {
                sum += i % 2 == 0 ? 3 * digits[i] : digits[i];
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
            // A 12th digit is accepted but not compared; determineBarCode replaces it.
            if (barCodeString.Length == 11 || barCodeString.Length == 12)
            {
                setBarCodeStringValid(true);
                return;
            }
            setBarcodeErrorMessage("error.915");
            setBarCodeStringValid(false);
        }

        public override bool alphaCharsAllowed()
        {
            return false;
        }

        public override bool variableWidthBarcode()
        {
            return false;
        }

        public override int maxBarcodeLength()
        {
            return 12;
        }

        public override String enterInstruction()
        {
            return "Enter 11 or 12 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "UPCA. Enter 11 or 12 numeric digits.\nRetail barcode of North America; accepts only digits.\n12-th character, check digit, is automatically calculated if not entered.";
        }

        public override String getBarcodeName()
        {
            return "UPCA";
        }

        public override String getBarcodeGroupName()
        {
            return "UPC";
        }

        public override String getCharsetinfo()
        {
            return "numbers-only";
        }

        public override float getNominalSizeINCH()
        {
            return 0.013f;
        }

        /// <summary>
        /// Nine modules of quiet zone on each side.
        /// </summary>
        public override int getNominalLeftMargin()
        {
            return 9;
        }

        public override int getNominalRightMargin()
        {
            return 9;
        }

        /// <summary>
        /// 95 modules and two quiet zones of 9: 113 * 0.013 in.
        /// </summary>
        public override float getNominalWidthInch()
        {
            return 1.469f;
        }

        public override float getNominalHeightInch()
        {
            return 1.0208f;
        }

        public virtual float getNominalHeightBarsInch()
        {
            return 0.8996f;
        }

        public override bool autoCheckDigitCalc()
        {
            return true;
        }

        public override float GetPercentChunk()
        {
            return 5f;
        }

        protected override float GetPercentMin()
        {
            return 80f;
        }

        protected override float GetPercentMax()
        {
            return 200f;
        }

        protected override float GetMinBarHeight()
        {
            return PercentMin / 100f * getNominalHeightBarsInch();
        }

        protected override float GetDefaultFontSize()
        {
            return 10f;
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
        /// The start guard with the first digit (0-6), the centre guard (28-30) and the last digit
        /// with the stop guard (52-58) are drawn long.
        /// </summary>
        public override bool IsGuardBar(int pIndex)
        {
            return (0 <= pIndex && pIndex <= 6) || (28 <= pIndex && pIndex <= 30) || (52 <= pIndex && pIndex <= 58);
        }

        protected override float GetGuardBarJut()
        {
            return 5f * XDimension;
        }

        /// <summary>
        /// The number system digit left of the bars and the check digit right of them in a smaller
        /// font, the ten digits between in two groups of five centred under their halves.
        /// </summary>
        public override void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            String first = barCodeString.Substring(0, 1);
            String left = barCodeString.Substring(1, 5);
            String right = barCodeString.Substring(6, 5);
            String last = barCodeString.Substring(11, 1);

            using (Font smallerFont = new Font(Font.Name, 0.8f * Font.SizeInPoints))
            using (Brush b = new SolidBrush(pTextColor))
            {
                float start = barcodeArea.X + LeftQuietZone * 100f;
                float module = XDimension * 100f;
                float smallY = barcodeArea.Y + barcodeArea.Height - smallerFont.GetHeight();
                float y = barcodeArea.Y + barcodeArea.Height - Font.GetHeight();

                g2d.DrawString(first, smallerFont, b, new PointF(start - g2d.MeasureString(first, smallerFont).Width, smallY));

                // Digits 2-6 are elements 7-26, digits 7-11 elements 32-51.
                float x = start + stripes.Where((e, i) => i <= 6).Sum() * module;
                float area = stripes.Where((e, i) => i > 6 && i < 28).Sum() * module;
                g2d.DrawString(left, Font, b, new PointF(x + (area - g2d.MeasureString(left, Font).Width) / 2, y));

                x = start + stripes.Where((e, i) => i <= 31).Sum() * module;
                area = stripes.Where((e, i) => i > 31 && i < 52).Sum() * module;
                g2d.DrawString(right, Font, b, new PointF(x + (area - g2d.MeasureString(right, Font).Width) / 2, y));

                x = start + stripes.Where((e, i) => i <= 58).Sum() * module;
                g2d.DrawString(last, smallerFont, b, new PointF(x, smallY));
            }
        }
    }
}
