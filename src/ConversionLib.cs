using System;
using System.Drawing;

using ObteDex.Sticker.Barcode;
using ObteDex.Sticker;

namespace ObteDex
{
	/// <summary>
	/// Conversions between inches, millimeters and pixels.
	/// </summary>
	public class ConversionLib
	{
        /// <summary>
        /// Sets rounding parameters
        /// </summary>
        public const int RoundDecParam = 3;

        /// <summary>
        /// An inch in millimeters 25.4.
        /// </summary>
        private const float millimetersPerInch = 25.4F;
        /// <summary>
        /// A millimeter in inches.
        /// </summary>
        public const float InchesPerMillimeter = 0.03937008F;

        #region Pixel, Millimeter, Inch conversion
        /// <summary>
        /// Converts inch to millimeter
        /// </summary>
        /// <param name="inVal">Value in inch</param>
        /// <returns>Value in millimeter</returns>
        public static float Inch2Millimeter(float inVal)
        {
          
            // Multiplies by 25.4, so 2 inches becomes 50.8 mm.
            return inVal * millimetersPerInch;
        }

        /// <summary>
        /// Converts millimeter to inch
        /// </summary>
        /// <param name="inVal">Value in millimeter</param>
        /// <returns>Value in inch</returns>
        public static float Millimeter2Inch(float inVal)
        {
          
            // Divides by the exact 25.4 rather than multiplying by the rounded
            // InchesPerMillimeter, which keeps round trips with Inch2Millimeter close.
            return inVal / millimetersPerInch;
        }

        /// <summary>
        /// Converts millimeter to horizontal pixels
        /// </summary>
        /// <param name="inVal">Value in millimeter</param>
        /// <returns>Value in horizontal pixels</returns>
        public static float Millimeter2HorizontalPixel(float inVal, Graphics g)
        {
            // Converts to inches first, then scales by the horizontal DPI of the given Graphics;
            // at 96 DPI, 25.4 mm gives 96 pixels. The result depends on the device g belongs to.
            return inVal / millimetersPerInch * g.DpiX;
        }

        /// <summary>
        /// Converts millimeter to vertical pixels
        /// </summary>
        /// <param name="inVal">Value in millimeter</param>
        /// <returns>Value in vertical pixels</returns>
        public static float Millimeter2VerticalPixel(float inVal, Graphics g)
        {
            // Uses DpiY rather than DpiX, since a device can have different horizontal and
            // vertical resolutions.
            return inVal / millimetersPerInch * g.DpiY;
        }

        /// <summary>
        /// Converts inch to horizontal pixels
        /// </summary>
        /// <param name="inVal">Value in inch</param>
        /// <returns>Value in horizontal pixels</returns>
        public static float Inch2HorizontalPixel(float inVal, Graphics g)
        {
            // At 96 DPI, 1.5 inches gives 144 horizontal pixels.
            return inVal * g.DpiX;
        }

        /// <summary>
        /// Converts inch to vertical pixels
        /// </summary>
        /// <param name="inVal">Value in inch</param>
        /// <returns>Value in vertical pixels</returns>
        public static float Inch2VerticalPixel(float inVal, Graphics g)
        {
            return inVal * g.DpiY;
        }

        /// <summary>
        /// Converts horizontal pixels to millimeter
        /// </summary>
        /// <param name="inVal">Value in horizontal pixels</param>
        /// <param name="g">Graphics</param>
        /// <returns>Value in millimeter</returns>
        public static float HorizontalPixel2Millimeter(float inVal, Graphics g)
        {
            // Inverse of Millimeter2HorizontalPixel: at 96 DPI, 48 pixels gives 0.5 inch, which is
            // 12.7 mm.
            return inVal / g.DpiX * millimetersPerInch;
        }

        /// <summary>
        /// Converts horizontal pixels to inch
        /// </summary>
        /// <param name="inVal">Value in horizontal pixels</param>
        /// <returns>Value in inch</returns>
        public static float HorizontalPixel2Inch(float inVal, Graphics g)
        {
            // At 96 DPI, 48 pixels gives 0.5 inch.
            return inVal / g.DpiX;
        }

        /// <summary>
        /// Converts vertical pixels to millimeter
        /// </summary>
        /// <param name="inVal">Value in vertical pixels</param>
        /// <returns>Value in millimeter</returns>
        public static float VerticalPixel2Millimeter(float inVal, Graphics g)
        {
            // Uses DpiY, so it should only be used for heights and y positions.
            return inVal / g.DpiY * millimetersPerInch;
        }

        /// <summary>
        /// Converts vertical pixels to inch
        /// </summary>
        /// <param name="inVal">Value in vertical pixels</param>
        /// <returns>Value in inch</returns>
        public static float VerticalPixel2Inch(float inVal, Graphics g)
        {
            // Vertical counterpart of HorizontalPixel2Inch, using DpiY.
            return inVal / g.DpiY;
        }

        /// <summary>
        /// Converts a pixel position or size on the designer surface into the chosen unit. Each
        /// axis uses its own DPI, and the result is rounded to RoundDecParam (3) decimals.
        /// </summary>
        public static SizeF ConvertElementPixels2Unit(float xpos, float ypos, Enums.MeasurementUnit pMeasurementUnit)
        {
            SizeF retVal = new SizeF();
            // Any unit other than Inch is treated as millimetres.
            if (pMeasurementUnit == Enums.MeasurementUnit.Inch)
            {
                // Uses the shared ForLabDesigner.mGraphics, so it must be set before this is
                // called. At 96 DPI, x = 100 gives 1.04166… inches, which rounds to 1.042.
                retVal.Width = (float)(Math.Round(ConversionLib.HorizontalPixel2Inch(xpos, ForLabDesigner.mGraphics), ConversionLib.RoundDecParam));
                retVal.Height = (float)(Math.Round(ConversionLib.VerticalPixel2Inch(ypos, ForLabDesigner.mGraphics), ConversionLib.RoundDecParam));
            }
            else
            {
                retVal.Width = (float)(Math.Round(ConversionLib.HorizontalPixel2Millimeter(xpos, ForLabDesigner.mGraphics), ConversionLib.RoundDecParam));
                retVal.Height = (float)(Math.Round(ConversionLib.VerticalPixel2Millimeter(ypos, ForLabDesigner.mGraphics), ConversionLib.RoundDecParam));
            }

            return retVal;
        }
        
        #endregion
	}
}
