using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ObteDex.Printing;

namespace ObteDex
{
    /// <summary>
    /// Base of every element on the design surface. It paints itself through Painter.PaintAll into
    /// a cached image that ResetCacheImage drops. Position and size are kept in pixels (Location,
    /// Size) and in the document's unit (LeftPosition, TopPosition, SizeInUnit); the text of a text
    /// element, the data of a barcode and the path of an image all live in Text.
    /// </summary>
    [Designer(typeof(ControlOsnovaDesigner))]
    public class ControlOsnova : Control
    {
        public float RotationAngle, LeftPosition, TopPosition, LineWidth = 1, ArcStartAngle, ArcSweepAngle,
            CurrentSequenceValue, XDimension, Magnification, BackgroundTransparency;
        public SizeF SizeInUnit;
        public int Opacity = 100, alpha = 255;
        public bool StretchText, glassMode, Drag, ImageSize2Fit, SequenceIncreasingDirection,
            ShowLabel, ShowLabelAbove, AdjustBarcodeSize, FontSizeProportional;
        public string DatabaseColumnName = "", FormatMask, ImageLocationFolder;
        public Color ForegroundColor = Color.Black, BackColorSettable = Color.White;
        public DashStyle DashStyle;
        public Enums.GeometryShape GeometryShapeType;
        public Enums.TextHorizontalAlignment HorizontalAlignment;
        public Enums.TextVerticalAlignment VerticalAlignment;
        public Enums.BarcodeStyle barcodestyle;
        public GUIDesigner designer;

        private Color mFillColor = Color.White;
        private Bitmap mCacheImage;
        private bool mPainting;

        public ControlOsnova()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public bool GlassMode { get { return glassMode; } set { glassMode = value; } }

        /// <summary>
        /// In glass mode (transparent background) the fill reads as transparent; the colour set is kept.
        /// </summary>
        public Color FillColor { get { return glassMode ? Color.Transparent : mFillColor; } set { mFillColor = value; } }

        public string TextData { get { return Text; } }

        public void ResetCacheImage()
        {
            if (mCacheImage != null) { mCacheImage.Dispose(); mCacheImage = null; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The rendering is rebuilt when dropped or when the size changed; while a grip drags the
            // size, the old rendering is stretched until the drag ends.
            if (mCacheImage == null || (!Drag && mCacheImage.Size != ClientSize))
            {
                ResetCacheImage();
                mCacheImage = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                // Painting writes back Font, LineWidth and alpha; the Font write must not repaint.
                mPainting = true;
                try
                {
                    using (Graphics g = Graphics.FromImage(mCacheImage))
                    {
                        Painter.PaintAll(g, this, ClientRectangle, Width / 2, Height / 2, Text, Enums.WorkingArea.FromDesigner);
                    }
                }
                finally { mPainting = false; }
            }
            e.Graphics.DrawImage(mCacheImage, ClientRectangle);
            base.OnPaint(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            if (!mPainting) { base.OnFontChanged(e); }
        }

        // Moves and resizes by mouse or keys change only pixels: the unit values follow, except while
        // a proxy pushes unit values into pixels, and except on an axis whose pixels still are those
        // of its unit value (within the pixel that rounding or truncation leaves).
        protected override void OnLocationChanged(EventArgs e)
        {
            if (!ForLabDesigner.SizeSetPropertyBox)
            {
                PointF p = GetControlDPILocation(this);
                SizeF u = Pixels2Unit(Left, Top);
                if (Math.Abs(p.X - Left) >= 1) { LeftPosition = u.Width; }
                if (Math.Abs(p.Y - Top) >= 1) { TopPosition = u.Height; }
            }
            base.OnLocationChanged(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            if (!ForLabDesigner.SizeSetPropertyBox)
            {
                SizeF p = GetControlDPISize(this), u = Pixels2Unit(Width, Height);
                if (Math.Abs(p.Width - Width) >= 1) { SizeInUnit.Width = u.Width; }
                if (Math.Abs(p.Height - Height) >= 1) { SizeInUnit.Height = u.Height; }
            }
            base.OnSizeChanged(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
        }

        // The arrow keys move the element (BdocLabelDesign's KeyUp) instead of the focus.
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        public static SizeF GetControlDPISize(ControlOsnova pCtrl)
        {
            PointF p = Unit2Pixels(pCtrl.SizeInUnit.Width, pCtrl.SizeInUnit.Height);
            return new SizeF(p.X, p.Y);
        }

        public static PointF GetControlDPILocation(ControlOsnova pCtrl)
        {
            return Unit2Pixels(pCtrl.LeftPosition, pCtrl.TopPosition);
        }

        // Unit values to pixels at the screen's DPI and the zoom, as BdocLabelDesign.AddElement does.
        private static PointF Unit2Pixels(float pX, float pY)
        {
            float zoom = ForLabDesigner.ZoomFactor / 100;
            if (DocumentSettings.ActiveMeasurementUnit == Enums.MeasurementUnit.Inch)
            {
                return new PointF(ConversionLib.Inch2HorizontalPixel(pX, ForLabDesigner.mGraphics) * zoom,
                                  ConversionLib.Inch2VerticalPixel(pY, ForLabDesigner.mGraphics) * zoom);
            }
            return new PointF(ConversionLib.Millimeter2HorizontalPixel(pX, ForLabDesigner.mGraphics) * zoom,
                              ConversionLib.Millimeter2VerticalPixel(pY, ForLabDesigner.mGraphics) * zoom);
        }

        private static SizeF Pixels2Unit(float pX, float pY)
        {
            SizeF u = ConversionLib.ConvertElementPixels2Unit(pX, pY, DocumentSettings.ActiveMeasurementUnit);
            return new SizeF(u.Width / (ForLabDesigner.ZoomFactor / 100), u.Height / (ForLabDesigner.ZoomFactor / 100));
        }

        /// <summary>
        /// A copy of the image turned by pAngle degrees about (pX, pY) on a canvas of the same size;
        /// pHighQuality smooths the turned edges.
        /// </summary>
        public static Bitmap RotateImage(Image pImage, int pX, int pY, float pAngle, bool pHighQuality)
        {
            Bitmap b = new Bitmap(pImage.Width, pImage.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                if (pHighQuality) { g.InterpolationMode = InterpolationMode.HighQualityBicubic; g.SmoothingMode = SmoothingMode.AntiAlias; }
                g.TranslateTransform(pX, pY);
                g.RotateTransform(pAngle);
                g.TranslateTransform(-pX, -pY);
                g.DrawImage(pImage, 0, 0, pImage.Width, pImage.Height);
            }
            return b;
        }

        /// <summary>
        /// Draws a text element whose top-left is pG's origin and whose centre is (pCx, pCy), rotated
        /// about that centre.
        /// </summary>
        public static void DrawTextElement_unused(ControlOsnova pCtrl, Graphics pG, float pCx, float pCy, Enums.WorkingArea pWorkingArea)
        {
            Painter.PaintAll(pG, pCtrl, Rectangle.Round(new RectangleF(0, 0, 2 * pCx, 2 * pCy)), pCx, pCy, pCtrl.TextData, pWorkingArea);
        }
    }
}
