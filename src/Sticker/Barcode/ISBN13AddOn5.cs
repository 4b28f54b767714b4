/*
 * Narrows the EAN-13 plus add-on barcode to ISBN input, accepting only strings that pass the
 * parent checks and start with 978 or 979. It also adds a formatted ISBN line drawn above the
 * bars. That label text is cut from the 13 EAN digits and centred over the first stripes.
 */
using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
    public class ISBN13AddOn5 : EAN13AddOn5
    {

        public ISBN13AddOn5() 
        {
            // assign the default data
            mDefaultData="978140911537340599";
            mShowLabelAbove = true;
        }

        /// <summary>
        /// With the default data "978140911537340599" this gives "ISBN:978-140911537-3"; it needs
        /// at least 13 characters in barCodeString.
        /// </summary>
        protected override string GetLabelTextAbove()
        {
            return "ISBN:" + barCodeString.Substring(0, 3) + "-" + barCodeString.Substring(3, 9) + "-" + barCodeString.Substring(12, 1);
        }

        public override void drawBarCodeTextAbove(Graphics g2d, System.Drawing.Rectangle barcodeArea, System.Drawing.Rectangle stickerSectionPhysicalDimension, double pSingleLineWidth, int leftIndent, int topIndent, System.Drawing.Color pTextColor)
        {
            float X = barcodeArea.X + LeftQuietZone * 100;
            float Y = barcodeArea.Y;
            String text = LabelTextAbove;
            float fontRatio = 0.8f;
            using (Font font = new Font(Font.FontFamily, fontRatio * Font.SizeInPoints)) 
            {
                using (Brush brush = new SolidBrush(pTextColor)) 
                {
                    SizeF size = g2d.MeasureString(text, font);
                    //width of the first part of the barcode for posting the text...
                    int firstPart = stripes.Where<int>(delegate(int pElement, int pIndex) { return pIndex <= 58; }).Sum();
                    float firstHalfWidth = firstPart * XDimension * 100;
                    //center the text over the first part
                    X += (firstHalfWidth - size.Width) / 2;
                    //draw the string
                    g2d.DrawString(text, font, brush, new PointF(X, Y));
                }
            }
        }

        public override void validateBarCodeString()
        {
            base.validateBarCodeString();
            // The prefix is checked only when the parent rules passed, so a bad length or a
            // non-digit keeps the parent's error.
            if (isBarCodeStringValid())
            {
                if (!barCodeString.Substring(0, 3).Equals("978") && !barCodeString.Substring(0, 3).Equals("979"))
                {
                    setBarcodeErrorMessage("error.910");
                    setBarCodeStringValid(false);
                    return;
                }
            }
        }

        public override string getBarcodeName()
        {
            return "ISBN13AddOn5";
        }

    }
}
