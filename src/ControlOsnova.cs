using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ObteDex
{
    // SKELETON: members only, filled by issue 3.
    public class ControlOsnova : Control
    {
        public float RotationAngle, LeftPosition, TopPosition, LineWidth = 1, ArcStartAngle, ArcSweepAngle,
            CurrentSequenceValue, XDimension, Magnification, BackgroundTransparency;
        public SizeF SizeInUnit;
        public int Opacity = 100, alpha = 255;
        public bool StretchText, GlassMode, glassMode, Drag, ImageSize2Fit, SequenceIncreasingDirection,
            ShowLabel, ShowLabelAbove, AdjustBarcodeSize, FontSizeProportional;
        public string DatabaseColumnName = "", FormatMask, ImageLocationFolder, TextData;
        public Color FillColor, ForegroundColor, BackColorSettable;
        public DashStyle DashStyle;
        public Enums.GeometryShape GeometryShapeType;
        public Enums.TextHorizontalAlignment HorizontalAlignment;
        public Enums.TextVerticalAlignment VerticalAlignment;
        public Enums.BarcodeStyle barcodestyle;
        public GUIDesigner designer;

        public void ResetCacheImage() { }
        public static SizeF GetControlDPISize(ControlOsnova c) { throw new NotImplementedException(); }
        public static PointF GetControlDPIlocation(ControlOsnova c) { throw new NotImplementedException(); }
        public static Bitmap RotateImage(Image image, int x, int y, float angle, bool b) { throw new NotImplementedException(); }
        public static void DrawTextElement_unused(ControlOsnova c, Graphics g, float cx, float cy, Enums.WorkingArea w) { throw new NotImplementedException(); }
    }
}
