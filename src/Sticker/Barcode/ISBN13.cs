/*
 * Checks EAN-13 data that must start with 978 or 979 and draws an "ISBN:" caption above the bars,
 * centred over them.
 */
using System;
using System.Linq;
using System.Drawing;

namespace ObteDex.Sticker.Barcode
{
  public class ISBN13 : EAN13
  {
    public ISBN13()
    {
      mDefaultData = "9780312979539";
      mShowLabelAbove = true;
    }

    public override void validateBarCodeString()
    {
      base.validateBarCodeString();

      // The prefix is checked only once the base validation has passed.
      if (isBarCodeStringValid()
          && !(barCodeString.Substring(0, 3).Equals("978")) && !(barCodeString.Substring(0, 3).Equals("979")))
      {
        setBarcodeErrorMessage("error.910");
        setBarCodeStringValid(false);
        return; // exit
      }
    }


    protected override string GetLabelTextAbove()
    {
      // Splits the 13 digits 3-9-1: the default data gives "ISBN:978-031297953-9".
      return "ISBN:" + barCodeString.Substring(0, 3) + "-" + barCodeString.Substring(3, 9) + "-" + barCodeString.Substring(12, 1);
    }

    public override void drawBarCodeTextAbove(Graphics g2d, Rectangle barcodeArea, Rectangle stickerSectionPhysicalDimension,
      double pSingleLineWidth,
      int leftIndent, int topIndent, Color pTextColor)
    {
      float barcodeX = barcodeArea.X + LeftQuietZone * 100f;
      float barcodeY = barcodeArea.Y;

      string text = this.LabelTextAbove;

      float scale = 0.8f;

      using (Font textFont = new Font(this.Font.FontFamily, scale * this.Font.SizeInPoints))
      {
        using (Brush textBrush = new SolidBrush(pTextColor))
        {
          SizeF size = g2d.MeasureString(text, textFont);

          // Width of stripes 0 to 58; the caption moves right by half the difference, so bars 300
          // wide and text 120 wide shift it 90.
          int barWidth = stripes.Where((pElement, pIndex) => pIndex <= 58).Sum();
          float barcodeWidth = barWidth * XDimension * 100f;

          barcodeX += (barcodeWidth - size.Width) / 2f;

          g2d.DrawString(text, textFont, textBrush, new PointF(barcodeX, barcodeY));
        }
      }
    }

    public override String getBarcodeName()
    {
      return "ISBN13";
    }
  }
}
