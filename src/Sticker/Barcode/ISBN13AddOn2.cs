/*
 * Extends EAN13AddOn2 for ISBN numbers. It supplies a 15-digit default and turns on a label above
 * the bars, formatted from the first 13 digits and centred over the first 59 stripe elements.
 * Validation runs the base checks first and then also requires a 978 or 979 prefix.
 */
using System.Drawing;
using System.Linq;

namespace ObteDex.Sticker.Barcode
{
    public class ISBN13AddOn2 : EAN13AddOn2
    {
        public ISBN13AddOn2()
        {
            mDefaultData = "978009949966403";
            mShowLabelAbove = true;
        }

        protected override string GetLabelTextAbove()
        {
            // Splits the digits into groups of 3, 9 and 1 and ignores everything after index 12,
            // so it needs at least 13 characters. The default 978009949966403 gives
            // ISBN:978-009949966-4.
            return "ISBN:" + barCodeString.Substring(0, 3) + "-" + barCodeString.Substring(3, 9) + "-" + barCodeString.Substring(12, 1);
        }

        public override void drawBarCodeTextAbove(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, Color pTextColor)
        {
            float x = barcodeArea.X + this.LeftQuietZone * 100;
            float y = barcodeArea.Y;
            string wholeNumberStr = LabelTextAbove;

            var fontSizeMultiplier = 0.8f;
            using (var font = new System.Drawing.Font(Font.FontFamily, fontSizeMultiplier * Font.SizeInPoints))
            {
                using (Brush brush = new SolidBrush(pTextColor))
                {
                    //char centering
                    SizeF textSize = g2d.MeasureString(wholeNumberStr, font);

                    // Sums the widths of stripe elements 0 to 58 and scales them by XDimension ×
                    // 100, the same scaling as the quiet-zone offset, so the label is centred over
                    // that span and not over any later stripes.
                    var charWithElementIndexLower58stripeSum = stripes.Where((pElement, pIndex) => (pIndex <= 58)).Sum();
                    var charWithElementIndexLower58stripeWidth = charWithElementIndexLower58stripeSum * XDimension * 100;

                    x += (charWithElementIndexLower58stripeWidth - textSize.Width) / 2;
                    g2d.DrawString(wholeNumberStr, font, brush, new PointF(x, y));
                }
            }
        }

        override public void validateBarCodeString()
        {
            base.validateBarCodeString();
            if (isBarCodeStringValid())
            {
                // Checked only when the base validation passed; any other prefix gives error.910.
                if (!barCodeString.Substring(0, 3).Equals("978") && !barCodeString.Substring(0, 3).Equals("979"))
                {
                    setBarcodeErrorMessage("error.910");
                    setBarCodeStringValid(false);
                }
            }
        }

        public override string getBarcodeName()
        {
            return "ISBN13AddOn2";
        }
    }
}
