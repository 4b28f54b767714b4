using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
    ///<summary> EAN-8: seven digits and the check digit.  </summary>
    public class EAN8 : BarCode
    {
        /// <summary>
        /// Seven digits and the check digit 4 computed from them.
        /// </summary>
        public EAN8()
        {
            mDefaultData = "96385074";
        }

        private static String START_CODE = "111";
        private static String STOP_CODE = "111";
        private static String CENTER_CODE = "11111";

        /// <summary>
        /// Indexed by digit: four widths of 7 modules. A left-hand digit (set A) starts with a
        /// space; the right-hand set C is its complement, so the same widths starting with a bar.
        /// </summary>
        private static String[] eanCharacterSet = {
            "3211", "2221", "2122", "1411", "1132", "1231", "1114", "1312", "1213", "3112"
        };

        /// <summary>
        /// Builds the 43 widths: start guard (0-2), four left digits (3-18), centre guard (19-23),
        /// four right digits (24-39) and stop guard (40-42). An 8th digit given by the user is
        /// replaced by the computed check digit.
        /// </summary>
        public override void determineBarCode()
        {
            startWith = 0;
            barCodeString = barCodeString.Substring(0, 7) + getCheckDigit();

            stripes = new int[3 + 4 * 4 + 5 + 4 * 4 + 3];
            int pos = 0;
            fillIn(convertString(START_CODE), stripes, pos);
            pos += 3;
            for (int i = 0; i < 8; i++)
            {
                if (i == 4)
                {
                    fillIn(convertString(CENTER_CODE), stripes, pos);
                    pos += 5;
                }
                fillIn(convertString(eanCharacterSet[barCodeString.ElementAt(i) - '0']), stripes, pos);
                pos += 4;
            }
            fillIn(convertString(STOP_CODE), stripes, pos);
        }

        /// <summary>
        /// The first 7 digits, weighted 3 at zero-based even positions and 1 at odd ones. For
        /// 9638507: (9+3+5+7)*3 + (6+8+0) = 86, so the check digit is 4.
        /// </summary>
        public int getCheckDigit()
        {
            int[] digits = convertString(barCodeString.Substring(0, 7));
            int sum = 0;
            for (int i = 0; i < 7; i++)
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
            // An 8th digit is accepted but not compared; determineBarCode replaces it.
            if (barCodeString.Length == 7 || barCodeString.Length == 8)
            {
                setBarCodeStringValid(true);
                return;
            }
            setBarcodeErrorMessage("error.917");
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
            return 8;
        }

        public override String enterInstruction()
        {
            return "Enter 7 or 8 numeric digits:";
        }

        public override String enterTooltipInstruction()
        {
            return "EAN8. Enter 7 or 8 numeric digits.\nShort EAN for small packages; accepts only digits.\n8-th character, check digit, is automatically calculated if not entered.";
        }

        public override String getBarcodeName()
        {
            return "EAN8";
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
            return 0.013f;
        }

        /// <summary>
        /// Seven modules of quiet zone on each side.
        /// </summary>
        public override int getNominalLeftMargin()
        {
            return 7;
        }

        public override int getNominalRightMargin()
        {
            return 7;
        }

        /// <summary>
        /// 67 modules and two quiet zones of 7: 81 * 0.013 in.
        /// </summary>
        public override float getNominalWidthInch()
        {
            return 1.053f;
        }

        public override float getNominalHeightInch()
        {
            return 0.839f;
        }

        public virtual float getNominalHeightBarsInch()
        {
            return 0.7177f;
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
        /// The start guard (0-2), centre guard (20-22) and stop guard (40-42).
        /// </summary>
        public override bool IsGuardBar(int pIndex)
        {
            return (0 <= pIndex && pIndex <= 2) || (20 <= pIndex && pIndex <= 22) || (40 <= pIndex && pIndex <= 42);
        }

        protected override float GetGuardBarJut()
        {
            return 5f * XDimension;
        }

        /// <summary>
        /// Two groups of four digits, each centred under its half.
        /// </summary>
        public override void drawBarCodeText(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            String left = barCodeString.Substring(0, 4);
            String right = barCodeString.Substring(4, 4);
            float start = barcodeArea.X + LeftQuietZone * 100f;
            float module = XDimension * 100f;
            float y = barcodeArea.Y + barcodeArea.Height - Font.GetHeight();

            using (Brush b = new SolidBrush(pTextColor))
            {
                float x = start + stripes.Where((e, i) => i <= 2).Sum() * module;
                float area = stripes.Where((e, i) => i > 2 && i < 20).Sum() * module;
                g2d.DrawString(left, Font, b, new PointF(x + (area - g2d.MeasureString(left, Font).Width) / 2, y));

                x = start + stripes.Where((e, i) => i <= 22).Sum() * module;
                area = stripes.Where((e, i) => i > 22 && i < 40).Sum() * module;
                g2d.DrawString(right, Font, b, new PointF(x + (area - g2d.MeasureString(right, Font).Width) / 2, y));
            }
        }
    }
}
