/*
 * Renders label designer elements (text, barcodes, images and geometric shapes) onto a GDI+
 * Graphics, both on the designer canvas and for other output. PaintAll is the entry point. It
 * finds the largest rectangle that still fits the control's client area after rotation. When the
 * angle is non-zero it saves the Graphics state and rotates about a point the caller gives. It
 * then dispatches on the control's runtime type to one of the Draw*ElementZ methods and restores
 * the transform afterwards. In designer mode those methods also rescale by DPI and
 * ForLabDesigner.ZoomFactor and overlay a database marker on column-bound elements, while most
 * failures are drawn in place as red text through DrawTextMessage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Globalization;
using System.Linq;


using log4net;

using ObteDex.Utility;
using ObteDex.Sticker;


namespace ObteDex.Printing
{
    #region class Painter
    /// <summary>
    /// Holds only static helpers and a logger, so calls share no state of their own. They do change
    /// the passed Graphics (transform, smoothing, text hints) and, in some paths, the control
    /// itself: ctrl.Font, ctrl.alpha and ctrl.LineWidth are written during drawing and keep those
    /// values for later paints.
    /// </summary>
    public static class Painter
    {
        #region instance variables
        /// <summary>
        /// Defines the log4net logger for this class
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("Painter");
        #endregion

        #region ConvertToRadians
        #region ConvertToRadians(double angle)
        /// <summary>
        /// Converts to radians.
        /// </summary>
        /// <returns>The to radians.</returns>
        /// <param name="angle">Angle.</param>
        public static double ConvertToRadians(double angle)
        {
            // Degrees to radians, for example 90 gives PI/2 ≈ 1.5708. PaintAll uses it because
            // CalculateLargestProportionalRect expects its angle in radians while
            // ctrl.RotationAngle is in degrees.
            return (System.Math.PI / 180) * angle;
        }
        #endregion
        #endregion

        #region CalculateLargestProportionalRect
        #region CalculateLargestProportionalRect(double angle, RectangleF StartRect)
        /// <summary>
        /// Calculates the largest proportional rectangle.
        /// </summary>
        /// <returns>The largest proportional rectangle.</returns>
        /// <param name="angle">Angle.</param>
        /// <param name="StartRect">Start rect.</param>
        public static Rectangle CalculateLargestProportionalRect(double angle, Rectangle StartRect)
        {
            // Computes the largest rectangle with StartRect's aspect ratio that, once rotated by
            // angle (radians) about its centre, still fits inside StartRect. The result is centred
            // on StartRect's centre, so PaintAll can rotate it in place.
            Rectangle endRect = new Rectangle();

            // An exact zero angle needs no shrinking, so the input comes back unchanged. Rounding
            // a rectangle that already has integer coordinates is an identity.
            if (angle == 0)
            {
                endRect = Rectangle.Round(StartRect);
                return endRect;
            }

            float length;
            float width;
            // length is always the shorter side and width the longer one, so the fit formula below
            // works for both portrait and landscape boxes. The second branch further down maps the
            // sides back to their orientation.
            if (StartRect.Width <= StartRect.Height)
            {
                length = StartRect.Width;
                width = StartRect.Height;
            }
            else
            {
                length = StartRect.Height;
                width = StartRect.Width;
            }

            double angleR = angle;

            // Normalises the angle into [-PI, PI) by removing whole turns. For example, 7 rad
            // gives n = floor((7 + 3.1416) / 6.2832) = 1, so angleR becomes 7 - 6.2832 = 0.7168.
            double n = Math.Floor((angleR + Math.PI) / (2.0 * Math.PI));
            angleR = angleR - n * 2.0 * Math.PI;
            // Angles a and -a need the same fit, and past PI/2 the fit mirrors (a and PI - a
            // match), so the angle is folded into [0, PI/2]. For example, 2.094 rad (120°) becomes
            // 3.1416 - 2.094 = 1.047 (60°).
            angleR = Math.Abs(angleR);
            if (angleR > Math.PI / 2.0)
            {
                angleR = Math.PI - angleR;
            }
            // A box of sides length*m and width*m, rotated by angleR, spans length*m*cos +
            // width*m*sin along the short axis. Setting that equal to length gives m. For example,
            // 100 x 200 at 90° gives m = 100 / (200*1 + 0) = 0.5, so the result is 50 x 100. At
            // 45° it gives m = 100 / (300*0.7071) ≈ 0.471, so the result is about 47 x 94.
            double multiplier = length / (width * Math.Sin(angleR) + length * Math.Cos(angleR));
            double l_width, l_height;

            // Puts the scaled short and long sides back on the axes they came from, so the result
            // keeps StartRect's orientation.
            if (StartRect.Width <= StartRect.Height)
            {
                l_width = length * multiplier;
                l_height = width * multiplier;
            }
            else
            {
                l_width = width * multiplier;
                l_height = length * multiplier;
            }

            // Convert.ToInt32 rounds to nearest, with .5 going to the even neighbour, so the size
            // can differ from the exact scaled value by up to half a pixel.
            endRect.Width = System.Convert.ToInt32(l_width);
            endRect.Height = System.Convert.ToInt32(l_height);

            // Centres the result inside StartRect, and integer division drops an odd remainder.
            // For example, StartRect X 0 and Width 100 with a result Width of 47 gives X = 53 / 2
            // = 26.
            endRect.X = StartRect.X + (StartRect.Width - endRect.Width) / 2;
            endRect.Y = StartRect.Y + (StartRect.Height - endRect.Height) / 2;

            return endRect;
        }
        #endregion
        #endregion

        #region ScaleGraphics
        /// <summary>
        /// Replaces pG's whole transform with a pure scale of DpiX/100 and DpiY/100. Any rotation
        /// or translation set earlier is discarded rather than combined. For example, at 96 DPI
        /// both factors become 0.96.
        /// </summary>
        public static void ScaleGraphics(System.Drawing.Graphics pG)
        {
            float ctrl_DpiX = -1.0F;
            float ctrl_DpiY = -1.0F;

            // Zoom is a local constant of 100 here, so the multiply and divide by 100 that follow
            // leave the DPI factor unchanged.
            float _IZoomFactor = 100F;


            ctrl_DpiX = pG.DpiX / 100;
            ctrl_DpiY = pG.DpiY / 100;

            ctrl_DpiX = ctrl_DpiX * _IZoomFactor / 100;
            ctrl_DpiY = ctrl_DpiY * _IZoomFactor / 100;

            using (Matrix mx = new Matrix())
            {
                mx.Scale(ctrl_DpiX, ctrl_DpiY);
                pG.Transform = mx;
            }

        }

        /// <summary>
        /// Rotates about the centre of pRectStart and scales by DPI/100 * zoom/100, replacing the
        /// whole transform. RectFit is converted from pixels into the scaled units. Example: at 96
        /// DPI and zoom 200 the factor is 1.92, so a 192-pixel width becomes 100.
        /// </summary>
        public static void ScaleGraphics(System.Drawing.Graphics g, ControlOsnova ctrl, Rectangle pRectStart, ref Rectangle RectFit)
        {
            // The scale factor is device pixels per hundredth of an inch, multiplied by the
            // designer zoom as a percentage. DrawBarcodeElementZ calls this before drawing a
            // validation message in the designer.
            float ctrl_DpiX = g.DpiX;
            float ctrl_DpiY = g.DpiX;

            ctrl_DpiX = ctrl_DpiX / 100F;
            ctrl_DpiY = ctrl_DpiY / 100F;

            float _IZoomFactor = ForLabDesigner.ZoomFactor;
            ctrl_DpiX = ctrl_DpiX * _IZoomFactor / 100;
            ctrl_DpiY = ctrl_DpiY * _IZoomFactor / 100;

            using (Matrix mx = new Matrix())
            {
                // Both Matrix calls use the default Prepend order, so points are first scaled and
                // then rotated. The pivot is therefore in unscaled pixels: the centre of
                // pRectStart's size measured from the origin, ignoring pRectStart.X and Y.
                mx.RotateAt(ctrl.RotationAngle, new PointF(pRectStart.Width / 2.0F, pRectStart.Height / 2.0F));
                mx.Scale(ctrl_DpiX, ctrl_DpiY);
                g.Transform = mx;
            }

            // RectFit is divided by the same factors so that, once the scale is applied, it lands
            // on the pixels it described before. Truncate drops fractions toward zero, which can
            // lose up to one unit on each value.
            float x = RectFit.X / ctrl_DpiX;
            float y = RectFit.Y / ctrl_DpiY;
            float w = RectFit.Width / ctrl_DpiX;
            float h = RectFit.Height / ctrl_DpiY;
            RectFit = Rectangle.Truncate(new RectangleF(x, y, w, h));
        }

        #endregion

        #region Draw methods
        #region DrawBarcodeElementZ
        /// <summary>
        /// Draws one barcode element. It builds a BarCode for the control's symbology, picks the
        /// data to encode and validates it, then copies styling and handles 90/270 rotation. In the
        /// designer it rescales the Graphics, then draws the bars. Empty data, invalid data and
        /// drawing failures each end in a red message in place of the bars.
        /// </summary>
        public static void DrawBarcodeElementZ(ControlOsnova ctrl, System.Drawing.Graphics g,
                                               Rectangle pRectStart, Rectangle pRectFit, string barData, Enums.WorkingArea pWorkingArea)
        {
            // low quality - no antialiasing, highest performance
            // high quality - with antialiasing, lower performance due to computation
            if ((ctrl.RotationAngle != 0) && (ctrl.RotationAngle != 90) && (ctrl.RotationAngle != 270))
            {
                // Anti-aliasing is used only for angles other than 0, 90 and 270, so axis-aligned
                // bars keep hard, unblended edges. Note that 180 is not in the exclusion list and
                // is drawn with HighQuality smoothing.
                g.SmoothingMode = SmoothingMode.HighQuality;
            }
            else
            {
                g.SmoothingMode = SmoothingMode.None;
            }
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.CompositingMode = CompositingMode.SourceOver;
            g.InterpolationMode = InterpolationMode.High;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // The proxy supplies every barcode setting read below (symbology, colours, font,
            // label, magnification, rotation) from ctrl.
            ControlProxyBarcode proxyBarcode = new ControlProxyBarcode(ctrl);

            // pRectFit is already an integer rectangle, so Truncate yields the same values.
            // destRect is a working copy that the 90/270 swap and the designer rescale change
            // without touching pRectFit, which is still used for the DB marker.
            Rectangle destRect = Rectangle.Truncate(pRectFit);

            BarCode barcode = BarCodeFactory.CreateDefaultBarCode(proxyBarcode.BarcodeSimbology, false);

            string stringBarValue = barData;
            // In the designer, a barcode bound to a database column is drawn with the symbology's
            // DefaultData instead of barData. Outside the designer, barData is always used.
            if ((proxyBarcode.DatabaseColumnName != null) && (proxyBarcode.DatabaseColumnName.Length > 0) && (pWorkingArea == Enums.WorkingArea.FromDesigner))
            {
                stringBarValue = barcode.DefaultData;
            }

            // Empty or null data after that substitution draws the translated "error.920" text
            // over a white-filled box and returns before any bars or licence text are drawn.
            if ((stringBarValue == null) || (stringBarValue.Length == 0))
            {
                String Text2Write = LanguageTranslator.Instance.Translate("error.920", null);
                Painter.DrawTextMessage(g, pRectStart, destRect, Text2Write, true, System.Drawing.Color.Red);
                return;
            }

            barcode.setBarCodeString(stringBarValue);

            if (!barcode.isBarCodeStringValid())
            {
                string Text2Write = barcode.getBarcodeErrorMessage();
                // Messages that start with the key "error.9000" carry extra detail after their
                // first 10 characters. The key is translated with the barcode name and value, and
                // the rest is appended as is. Any other message is used whole as a translation key
                // with the same two arguments.
                if ((Text2Write.Length >= 10) && (Text2Write.Substring(0, 10) == "error.9000"))
                {
                    Text2Write = LanguageTranslator.Instance.Translate("error.9000", barcode.getBarcodeName(), stringBarValue) + Text2Write.Substring(10);
                }
                else
                {
                    Text2Write = LanguageTranslator.Instance.Translate(barcode.getBarcodeErrorMessage(), barcode.getBarcodeName(), stringBarValue);
                }

                // Keeps the current transform so that the designer rescale applied just below can
                // be undone once the message is drawn.
                Matrix matr = g.Transform;
                if (pWorkingArea == Enums.WorkingArea.FromDesigner)
                    ScaleGraphics(g, ctrl, pRectStart, ref destRect);

                Painter.DrawTextMessage(g, pRectStart, destRect, Text2Write, false, System.Drawing.Color.Red);
                g.Transform = matr;
                return;
            }

            // Styling is copied onto the BarCode only after validation has passed, because the
            // invalid-data path above returns earlier.
            barcode.FontSizeProportional = proxyBarcode.FontSizeProportional;
            barcode.Font = proxyBarcode.CurrentFont;
            // Color with transparancy
            int alpha = (int)Math.Round((float)((100 - proxyBarcode.BackgroundTransparency) / 100) * 255);
            Color workingBackColor = Color.FromArgb(alpha, proxyBarcode.BackColor);

            barcode.ShowLabel = proxyBarcode.ShowLabel;
            barcode.ShowLabelAbove = proxyBarcode.ShowLabelAbove;
            // Magnification is applied only when automatic sizing is off. With AdjustBarcodeSize
            // on, the flag goes to DrawBars and the BarCode's own magnification value is left as
            // it is.
            if (proxyBarcode.AdjustBarcodeSize == false)
                barcode.PercentMagnification = proxyBarcode.Magnification;

            bool barcodeDrawn;
            string message;
            List<string> printfParameters;
            float barcodeRotation = 0;


            // For 90 and 270 the box is swapped to Height x Width about the same centre. For
            // example, 200 x 50 at (0,0) gives delta 75, so the new box is 50 x 200 at (75, -75),
            // with its centre still at (100, 25).
            if ((proxyBarcode.Rotation == 90) || (proxyBarcode.Rotation == 270))
            {
                RectangleF destRect1 = new RectangleF();
                float delta = 0.5F * (destRect.Width - destRect.Height);
                PointF destRectPt1 = new PointF(destRect.X + delta, destRect.Y - delta);
                destRect1.X = destRectPt1.X;
                destRect1.Y = destRectPt1.Y;
                destRect1.Width = destRect.Height;
                destRect1.Height = destRect.Width;
                destRect = Rectangle.Round(destRect1);
                // Outside the designer, DrawBars does the rotation itself. In the designer,
                // barcodeRotation stays 0 and the rotation comes from the matrix set below.
                // PaintAll skips its own rotation for barcodes at these angles, so it is applied
                // exactly once either way.
                if (pWorkingArea != Enums.WorkingArea.FromDesigner)
                    barcodeRotation = proxyBarcode.Rotation;

            }

            Matrix m = g.Transform;


            // This is the same rotate-and-scale as ScaleGraphics(g, ctrl, pRectStart, ref
            // RectFit), inlined here. destRect is divided by the scale factors so that, after the
            // transform, the bars land on the pixels the box described.
            if (pWorkingArea == Enums.WorkingArea.FromDesigner)
            {
                float ctrl_DpiX = g.DpiX;
                float ctrl_DpiY = g.DpiX;

                float refDPI = 100F;

                ctrl_DpiX = ctrl_DpiX / refDPI;
                ctrl_DpiY = ctrl_DpiY / refDPI;


                float _IZoomFactor = ForLabDesigner.ZoomFactor;
                ctrl_DpiX = ctrl_DpiX * _IZoomFactor / 100;
                ctrl_DpiY = ctrl_DpiY * _IZoomFactor / 100;

                using (Matrix mx = new Matrix())
                {
                    mx.RotateAt(ctrl.RotationAngle, new PointF(pRectStart.Width / 2.0F, pRectStart.Height / 2.0F));
                    mx.Scale(ctrl_DpiX, ctrl_DpiY);
                    g.Transform = mx;
                }

                float x = destRect.X / ctrl_DpiX;
                float y = destRect.Y / ctrl_DpiY;
                float w = destRect.Width / ctrl_DpiX;
                float h = destRect.Height / ctrl_DpiY;
                destRect = Rectangle.Truncate(new RectangleF(x, y, w, h));
            }


            // DrawBars reports problems through its out parameters instead of throwing.
            // barcodeDrawn is false when nothing could be drawn, and message and printfParameters
            // then hold a translation key and its arguments.
            barcode.DrawBars(destRect, g, "PrintPreview",
                                  proxyBarcode.ForegroundColor, workingBackColor,
                                  barcodeRotation,
                                  BarCode.Position.CENTER, proxyBarcode.AdjustBarcodeSize, out barcodeDrawn, out message, out printfParameters);

            // The DB marker uses the unscaled pRectFit under whatever transform is current, so in
            // the designer it is drawn through the zoom scale.
            if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
            {
                Painter.DrawDBMark(g, pRectFit, 16);
            }


            if (!barcodeDrawn)
            {
                // The key and its parameters from DrawBars are translated together and prefixed
                // with "Draw barcode: ". The message goes over destRect without a white fill, so
                // the background stays visible.
                string message2print = LanguageTranslator.Instance.Translate(message, printfParameters.ToArray());
                Painter.DrawTextMessage(g, pRectStart, destRect, "Draw barcode: " + message2print, false, System.Drawing.Color.Red);
                return;
            }
            else
            {
                // After a successful draw, when LicenseManagerV1.ProgramRegistered is false, a red
                // text produced by Tools.GetStrDecrypted is drawn over the barcode area.
                if (!LicenseManagerV1.ProgramRegistered)
                {
                    String Text2Write = Tools.GetStrDecrypted(new int[] { -3, 13, 4, -17, -11, -69, -17, -10, 2, 64, 53, -2, -9 });
                    Painter.DrawTextMessage(g, pRectStart, destRect, Text2Write, false, System.Drawing.Color.Red);
                }
            }
        }
        #endregion

        #region DrawGeometricElementZ
        /// <summary>
        /// Draws a rectangle, arc, pie, rounded rectangle, ellipse, line, hexagon, triangle or star
        /// according to ctrl.GeometryShapeType. Any exception inside is swallowed, so a shape that
        /// fails simply draws nothing and the rest of the paint continues.
        /// </summary>
        public static void DrawGeometricElementZ(ControlOsnova ctrl, Graphics g,
                                                 Rectangle pRectStart, Rectangle pRectFit, Enums.WorkingArea pWorkingArea)
        {
            try
            {
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.CompositingMode = CompositingMode.SourceOver;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;

                // In glass mode a zero line width is raised to 1 and written back to ctrl, so the
                // control keeps width 1 after this call. PaintAll reaches this method with width 0
                // only in glass mode.
                if (ctrl.glassMode && ctrl.LineWidth == 0)
                {
                    ctrl.LineWidth = 1;
                }

                Rectangle destRect = Rectangle.Inflate(pRectFit, -1, -1);

                Pen pen = null;
                // An exception from the Pen constructor or the DashStyle setter is caught here so
                // that the fallback pen below can take over.
                try
                {
                    pen = new Pen(ctrl.ForeColor, ctrl.LineWidth);
                    pen.DashStyle = ctrl.DashStyle;
                }
                catch (Exception)
                { }

                // When no pen was made, or the fore colour is Color.Empty, the code falls back to
                // a solid black pen of width 1. Any pen that was made is disposed first.
                if (pen == null || pen.Color == Color.Empty)
                {
                    pen?.Dispose();
                    pen = new Pen(Color.Black, 1f);
                }
                //The outset position is defined by starting at the center of a wide line, going 
                //halfway through the width of the line and ending therefore in the outside of 
                //the line. ==> so Width of rectangle must inflate with the 0.5 * LineWidth
                //The inset position on the other hand is defined by starting in the center of 
                //a wide line but ending at half a line-width towards the inside of the line. 
                //==> so Width of rectangle must deflate with the 0.5 * LineWidth
                //The center position means that the line is half inside and half outside of 
                //the geometry. ==> so really nothing have to be done

                //Align - align pen along geometry
                pen.Alignment = PenAlignment.Outset;
                // The shape box is pRectFit shrunk by the rounded LineWidth on every side, which
                // leaves a margin for the outset outline. For example, 100 x 60 at (0,0) with
                // width 3 becomes 94 x 54 at (3,3).
                destRect = Rectangle.Inflate(pRectFit, -1 * Convert.ToInt32(ctrl.LineWidth), -1 * Convert.ToInt32(ctrl.LineWidth));

                #region Rectangle
                // Filled shapes are filled first and outlined second, so the outline is painted on
                // top of the fill.
                if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeRectangle)
                {
                    using (Brush br = new SolidBrush(ctrl.FillColor))
                    {
                        g.FillRectangle(br, destRect);
                    }
                    g.DrawRectangle(pen, destRect);
                }
                #endregion

                #region Arc
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeArc)
                {
                    // An arc has no fill. ArcStartAngle and ArcSweepAngle are in degrees, measured
                    // clockwise from the positive x-axis as GDI+ expects.
                    g.DrawArc(pen, destRect, ctrl.ArcStartAngle, ctrl.ArcSweepAngle);
                }
                #endregion

                #region Pie
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapePie)
                {
                    using (Brush br = new SolidBrush(ctrl.FillColor))
                    {
                        g.FillPie(br, destRect, ctrl.ArcStartAngle, ctrl.ArcSweepAngle);
                    }
                    g.DrawPie(pen, destRect, ctrl.ArcStartAngle, ctrl.ArcSweepAngle);
                }
                #endregion

                #region Round rectangle
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeRoundRectangle)
                {
                    Rectangle inflatedRect = Rectangle.Inflate(pRectFit, Convert.ToInt32(ctrl.ArcStartAngle), Convert.ToInt32(ctrl.ArcStartAngle));

                    using (Brush br = new SolidBrush(ctrl.FillColor))
                    {
                        // For this shape, ArcStartAngle is reused as the corner radius and rounded
                        // to an integer. The same value goes to both the fill and the outline
                        // calls.
                        g.FillRoundedRectangle(br, destRect, Convert.ToInt32(ctrl.ArcStartAngle));
                    }
                    g.DrawRoundedRectangle(pen, destRect, Convert.ToInt32(ctrl.ArcStartAngle));
                }
                #endregion

                #region Ellipse
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeEllipse)
                {
                    Rectangle inflatedRect = Rectangle.Inflate(pRectFit, pRectFit.Width / 20, pRectFit.Height / 20);

                    using (Brush br = new SolidBrush(ctrl.FillColor))
                    {
                        // The ellipse is inscribed in the line-width-shrunk destRect, filled and
                        // then outlined.
                        g.FillEllipse(br, destRect);
                    }
                    g.DrawEllipse(pen, destRect);
                }
                #endregion

                #region Line
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeLine)
                {
                    // The horizontal line runs from x = 0 to destRect.Width at half of
                    // pRectStart's height, in the current local coordinates. destRect's X and Y
                    // are not used.
                    PointF pStart = (PointF)new Point(0, pRectStart.Height / 2);
                    PointF pEnd = (PointF)new Point(destRect.Width, pRectStart.Height / 2);
                    g.DrawLine(pen, pStart, pEnd);
                }
                #endregion

                #region Heagon
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeHeagon)
                {
                    // The hexagon, triangle and star helpers build their own pens from ctrl using
                    // the same fallback rules, and their polygons are fitted to the shrunk
                    // destRect.
                    Painter.DrawHexagon(ctrl, g, pRectStart, destRect);
                }
                #endregion

                #region Triangle
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeTriangle)
                {
                    // The triangle is always drawn pointing up. The other directions DrawTriangle
                    // supports are not reachable from here.
                    Painter.DrawTriangle(ctrl, g, pRectStart, destRect, Enums.GeometryShapeDirection.Up);
                }
                #endregion

                #region Star
                else if (ctrl.GeometryShapeType == Enums.GeometryShape.GeometryShapeStar)
                {
                    // For stars, ArcSweepAngle is passed as the skip count and ArcStartAngle as
                    // the number of points, both rounded to integers.
                    Painter.DrawStar(ctrl, g, pRectStart, destRect, Convert.ToInt32(ctrl.ArcSweepAngle), Convert.ToInt32(ctrl.ArcStartAngle));
                }
                #endregion

                // This pen serves only the branches drawn inline above, because the helper shapes
                // create their own.
                pen.Dispose();
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region DrawImageElementZ
        /// <summary>
        /// Draws an image file, or the placeholder resource, into the element and adds designer
        /// overlays for column-bound images. Any exception, including a file that cannot be opened
        /// as a bitmap, is shown as a red "Draw image: " message over a white box.
        /// </summary>
        public static void DrawImageElementZ(ControlOsnova ctrl, System.Drawing.Graphics g,
                                             Rectangle pRectStart, Rectangle pRectFit, string imgPath, Enums.WorkingArea pWorkingArea)
        {
            try
            {
                // High-quality resampling and anti-aliasing are set only for rotated images.
                // Unrotated images keep whatever modes the Graphics already has.
                if (ctrl.RotationAngle != 0F)
                {
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.CompositingMode = CompositingMode.SourceOver;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }


                // A null imgPath throws here, and the exception ends in the catch block's red
                // message instead of propagating.
                string pathImage = imgPath.Trim();

                if ((pWorkingArea == Enums.WorkingArea.FromDesigner))
                {
                    // In the designer, a column-bound image clears the path. That sends it to the
                    // placeholder bitmap below, and a DB marker and "DB [column]" label are then
                    // added.
                    if ((ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                    {
                        pathImage = String.Empty;
                    }
                }
                else
                {
                    // Outside the designer, an empty path, or one ending in the literal texts
                    // "Select File" or "Enter Text", is reported as an error over a white box and
                    // nothing is drawn.
                    if (pathImage.EndsWith("Select File") || (pathImage.Length == 0) || pathImage.EndsWith("Enter Text"))
                    {
                        Painter.DrawTextMessage(g, pRectStart, pRectFit, "Draw image failed! Image path not set!", true, Color.Red);
                        return;
                    }

                    // For column-bound images with an ImageLocationFolder, the value is treated as
                    // relative to that folder. A backslash is added between them only when the
                    // value does not start with one and the folder does not end with one. For
                    // example, "Images" and "a.png" give "Images\a.png".
                    if ((ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0) && (ctrl.ImageLocationFolder != null) && (ctrl.ImageLocationFolder.Trim().Length > 0))
                    {
                        string path = ctrl.ImageLocationFolder.Trim();
                        if (pathImage.Trim().StartsWith(@"\"))
                        {
                            pathImage = path + pathImage;
                        }
                        else
                        {
                            if (!path.EndsWith(@"\"))
                                path += @"\";
                            pathImage = path + pathImage;
                        }
                    }
                }


                // The same placeholder test is applied again. In the designer this is where an
                // unset path falls back to Properties.Resources.placeholder instead of an error.
                // The bitmap is disposed when the using block ends, including on the early return
                // below.
                using (Bitmap b = (pathImage.EndsWith("Select File") || (pathImage.Length == 0) || pathImage.EndsWith("Enter Text")) ? Properties.Resources.placeholder : new Bitmap(pathImage))
                {
                    // For bitmaps, GDI+ reports PhysicalDimension in pixels, so it gives the
                    // natural size used when the image is not fitted.
                    SizeF i2dim = b.PhysicalDimension;

                    Rectangle srcRect = new Rectangle(0, 0, b.Width, b.Height);
                    Rectangle destRect;

                    // ImageSize2Fit stretches the whole image into pRectFit without keeping its
                    // aspect ratio. Otherwise the image is drawn at its natural size from the
                    // local origin (0,0), not at pRectFit's position.
                    if (ctrl.ImageSize2Fit)
                    {
                        destRect = pRectFit;
                    }
                    else
                    {
                        destRect = new Rectangle(new Point(0, 0), i2dim.ToSize());

                    }
                    g.DrawImage(b, destRect, srcRect.X, srcRect.Y, srcRect.Width, srcRect.Height, GraphicsUnit.Pixel);


                    // Designer-only overlays: column-bound images get the DB icon plus a blue "DB
                    // [column]" label. An unset path gets a red "Image path not set!" over the
                    // placeholder.
                    if (pWorkingArea == Enums.WorkingArea.FromDesigner)
                    {
                        if ((ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                        {
                            DrawDBMark(g, pRectFit, 16);
                            DrawTextMessage(g, pRectStart, pRectFit, "DB [" + ctrl.DatabaseColumnName + "]", false, Color.Blue);
                        }
                        else if (pathImage.EndsWith("Select File") || (pathImage.Length == 0) || pathImage.EndsWith("Enter Text"))
                        {
                            Painter.DrawTextMessage(g, pRectStart, pRectFit, "Image path not set!", false, Color.Red);
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // fillRect is true here, so the error text replaces whatever part of the image was
                // drawn before the failure.
                Painter.DrawTextMessage(g, pRectStart, pRectFit, "Draw image: " + ex.Message, true, Color.Red);
            }
        }
        #endregion

        #region DrawTextElementZ
        /// <summary>
        /// Text drawing variant without designer rescaling. It fills pRectFit with FillColor unless
        /// in glass mode, optionally stretches ctrl.Font to the box width, aligns the text inside
        /// pRectStart, and draws it on one line in ForeColor at ctrl.Opacity. Exceptions become a
        /// red message.
        /// </summary>
        public static void DrawTextElementZ_original_zaldalor(ControlOsnova ctrl, System.Drawing.Graphics g,
                                     Rectangle pRectStart, Rectangle pRectFit,
                                     string pText2Display, Enums.WorkingArea pWorkingArea)
        {
            // Uredjuje anti-aliasing za izlaz na ekran ili štampač 
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            string Text2Display = pText2Display;
            try
            {
                // In the designer, column-bound text shows "DB [column]" with leading spaces
                // instead of the value. The spaces leave room for the 16-pixel DB icon drawn at
                // the box's top-left later.
                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    Text2Display = "     DB [" + ctrl.DatabaseColumnName + "]";
                }


                int pdelta_x = pRectStart.Width / 2;
                int pdelta_y = pRectStart.Height / 2;
                int pImgWidth = pRectStart.Width;
                int pImgHeight = pRectStart.Height;

                if (!ctrl.GlassMode)
                {
                    Brush brBackgroundColorText = new SolidBrush(Color.FromArgb(ctrl.alpha, ctrl.FillColor));
                    g.FillRectangle(brBackgroundColorText, pRectFit);
                }



                SizeF size = g.MeasureString(Text2Display, ctrl.Font);
                // Opacity is an integer percentage turned into alpha. 100 gives 255, and 50 gives
                // 50*255/100 = 127 because of integer division.
                ctrl.alpha = ctrl.Opacity * 255 / 100;
                if (ctrl.StretchText)
                {
                    // Stretching scales the font size by box width over measured text width. For
                    // example, a 200-wide box and 100-wide text at 10 pt give 20. Sizes of 3 or
                    // below are not applied, and rotated text gets 2 less. The new Font is stored
                    // on ctrl, so the next paint starts from it.
                    float newSize = ((pRectFit.Width) / size.Width) * ctrl.Font.Size;
                    int fullValue = Convert.ToInt32(newSize);
                    if (fullValue > 3)
                    {
                        if (ctrl.RotationAngle != 0F)
                            fullValue = fullValue - 2;

                        ctrl.Font = new Font(ctrl.Font.FontFamily, fullValue, ctrl.Font.Style, ctrl.Font.Unit);
                        size = g.MeasureString(Text2Display, ctrl.Font);
                    }
                    pRectFit.X = 0;
                }
                else if (pRectStart.Width > size.Width)
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Left)
                    {
                        pRectFit.X = 0;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Center)
                    {
                        pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Right)
                    {
                        pRectFit.X = pRectStart.Width - Convert.ToInt32(size.Width);
                    }
                }
                // Vertical alignment follows the same rules as horizontal alignment. Text taller
                // than pRectStart is centred, which gives a negative Y. For example, a 40-high box
                // with 50-high text gives Y = -5.
                if (pRectStart.Height > size.Height)
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Top)
                    {
                        pRectFit.Y = 0;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Center)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Bottom)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height));
                    }
                }
                else
                {
                    pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                }


                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    DrawDBMark(g, pRectFit, 16);
                }


                // NoWrap with no trimming keeps the text on a single line, even when it runs past
                // pRectFit.
                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.Trimming = StringTrimming.None;
                g.DrawString(Text2Display, ctrl.Font,
                             new SolidBrush(Color.FromArgb(ctrl.alpha, ctrl.ForeColor)), (RectangleF)pRectFit, stringFormat);

            }
            catch (Exception exc)
            {
                Painter.DrawTextMessage(g, pRectStart, pRectFit, exc.Message, true, Color.Red);
            }

        }

        /// <summary>
        /// Same flow as the variant above, except that in the designer it draws with a font scaled
        /// by ForLabDesigner.ZoomFactor. Measuring, alignment and the stretched size stored on ctrl
        /// are still based on ctrl.Font.
        /// </summary>
        public static void DrawTextElementZ_sone2_dupli_size_fonta(ControlOsnova ctrl, System.Drawing.Graphics g,
                   Rectangle pRectStart, Rectangle pRectFit,
                   string pText2Display, Enums.WorkingArea pWorkingArea)
        {
            // Uredjuje anti-aliasing za izlaz na ekran ili štampač 
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            string Text2Display = pText2Display;
            try
            {
                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    Text2Display = "     DB [" + ctrl.DatabaseColumnName + "]";
                }


                int pdelta_x = pRectStart.Width / 2;
                int pdelta_y = pRectStart.Height / 2;
                int pImgWidth = pRectStart.Width;
                int pImgHeight = pRectStart.Height;

                if (!ctrl.GlassMode)
                {
                    Brush brBackgroundColorText = new SolidBrush(Color.FromArgb(ctrl.alpha, ctrl.FillColor));
                    g.FillRectangle(brBackgroundColorText, pRectFit);
                }

                // Scales the point size by zoom percent. For example, 10 pt at zoom 150 gives 15
                // pt.
                float resizeFontImSize = ctrl.Font.SizeInPoints * (ForLabDesigner.ZoomFactor / 100F);


                // Font(family, size) creates a Regular font measured in points, so ctrl.Font's
                // style and unit are not carried into the designer font.
                Font font2draw = (pWorkingArea == Enums.WorkingArea.FromDesigner) ? new Font(ctrl.Font.FontFamily, resizeFontImSize) : ctrl.Font;

   
                SizeF size = g.MeasureString(Text2Display, ctrl.Font);
                ctrl.alpha = ctrl.Opacity * 255 / 100;
                if (ctrl.StretchText)
                {
                    // The stretch ratio is multiplied by font2draw's size, and the resulting
                    // whole-number size then replaces ctrl.Font for later measuring and later
                    // calls.
                    float newSize = ((pRectFit.Width) / size.Width) * font2draw.Size;
                    int fullValue = Convert.ToInt32(newSize);
                    if (fullValue > 3)
                    {
                        if (ctrl.RotationAngle != 0F)
                            fullValue = fullValue - 2;

                        ctrl.Font = new Font(ctrl.Font.FontFamily, fullValue, ctrl.Font.Style, ctrl.Font.Unit);
                        size = g.MeasureString(Text2Display, ctrl.Font);
                    }
                    pRectFit.X = 0;
                }
                else if (pRectStart.Width > size.Width)
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Left)
                    {
                        pRectFit.X = 0;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Center)
                    {
                        pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Right)
                    {
                        pRectFit.X = pRectStart.Width - Convert.ToInt32(size.Width);
                    }
                }
                if (pRectStart.Height > size.Height)
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Top)
                    {
                        pRectFit.Y = 0;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Center)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Bottom)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height));
                    }
                }
                else
                {
                    pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                }


                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    DrawDBMark(g, pRectFit, 16);
                }


                StringFormat stringFormat = new StringFormat();
                stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                stringFormat.Trimming = StringTrimming.None;
                g.DrawString(Text2Display, font2draw,
                             new SolidBrush(Color.FromArgb(ctrl.alpha, ctrl.ForeColor)), (RectangleF)pRectFit, stringFormat);

            }
            catch (Exception exc)
            {
                Painter.DrawTextMessage(g, pRectStart, pRectFit, exc.Message, true, Color.Red);
            }

        }


        /// <summary>
        /// Draws a text element. It fills pRectFit with FillColor under the caller's transform. In
        /// the designer it then replaces the transform with a rotation about the centre and a
        /// zoom-based scale, and divides both rectangles by the zoom. It then aligns and draws the
        /// text, and restores the saved transform on both the normal and the error path.
        /// </summary>
        public static void DrawTextElementZ(ControlOsnova ctrl, System.Drawing.Graphics g,
                                    Rectangle pRectStart, Rectangle pRectFit,
                                    string pText2Display, Enums.WorkingArea pWorkingArea)
        {
            // The caller's transform is saved before any change. Restoring it at the end of try
            // and in catch lets PaintAll's own restore run against the rotation it set.
            Matrix mxImage = g.Transform;
            using (Brush brBackgroundColorText = new SolidBrush(ctrl.FillColor))
            {
                // The background is filled before the designer transform is applied, so it covers
                // pRectFit in the caller's coordinates. FillColor's own alpha is used, not
                // ctrl.Opacity.
                g.FillRectangle(brBackgroundColorText, pRectFit);
            }

            // Uredjuje anti-aliasing za izlaz na ekran ili štampač 
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            string Text2Display = pText2Display;

            if ((pWorkingArea == Enums.WorkingArea.FromDesigner))
            {
                using (Matrix mx = new Matrix())
                {
                    // This uses a fixed factor in place of the g.DpiX / 100 that ScaleGraphics
                    // uses. It equals that value when DpiX is 96. For example, zoom 150 gives 1.5
                    // * 0.96 = 1.44.
                    float ctrl_DpiX = ForLabDesigner.ZoomFactor / 100.0F * 0.96F;
                    float ctrl_DpiY = ForLabDesigner.ZoomFactor / 100.0F * 0.96F;

                    // With Prepend order, points are scaled first and then rotated about the
                    // centre of pRectStart's size, in pixel units. pRectStart.X and Y are ignored.
                    mx.RotateAt(ctrl.RotationAngle, new PointF(pRectStart.Width / 2.0F, pRectStart.Height / 2.0F));
                    mx.Scale(ctrl_DpiX, ctrl_DpiY);
                    g.Transform = mx;
                }


                // Dividing only by zoom/100 means that, after the 0.96 * zoom scale, each
                // rectangle ends up at 0.96 of its original pixel position and size. For example,
                // zoom 200 and Width 100 give 50, which is drawn as 50 * 1.92 = 96. At zoom 100 no
                // division is needed.
                if (ForLabDesigner.ZoomFactor != 100)
                {

                    pRectStart.X = (int)(pRectStart.X / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectStart.Y = (int)(pRectStart.Y / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectStart.Width = (int)(pRectStart.Width / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectStart.Height = (int)(pRectStart.Height / (ForLabDesigner.ZoomFactor / 100.0F));

                    pRectFit.X = (int)(pRectFit.X / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectFit.Y = (int)(pRectFit.Y / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectFit.Width = (int)(pRectFit.Width / (ForLabDesigner.ZoomFactor / 100.0F));
                    pRectFit.Height = (int)(pRectFit.Height / (ForLabDesigner.ZoomFactor / 100.0F));


                }
            }

            try
            {
                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    Text2Display = "     DB [" + ctrl.DatabaseColumnName + "]";
                }

                int pdelta_x = pRectStart.Width / 2;
                int pdelta_y = pRectStart.Height / 2;
                int pImgWidth = pRectStart.Width;
                int pImgHeight = pRectStart.Height;


                SizeF size = g.MeasureString(Text2Display, ctrl.Font);
                ctrl.alpha = ctrl.Opacity * 255 / 100;
                // Stretching sizes the font as in the other variants, then centres the measured
                // text inside pRectFit horizontally. For example, pRectFit X 10 and Width 200 with
                // 180-wide text give X = 10 + 10 = 20.
                if (ctrl.StretchText)
                {
                    float newSize = ((pRectFit.Width) / size.Width) * ctrl.Font.Size;
                    int fullValue = Convert.ToInt32(newSize);
                    if (fullValue > 3)
                    {
                        if (ctrl.RotationAngle != 0F)
                            fullValue = fullValue - 2;

                        ctrl.Font = new Font(ctrl.Font.FontFamily, fullValue, ctrl.Font.Style, ctrl.Font.Unit);
                        size = g.MeasureString(Text2Display, ctrl.Font);
                    }

                    pRectFit.X = (int)(pRectFit.X + ((pRectFit.Width - size.Width) / 2.0F));
                }
                else if ((pRectStart.Width > size.Width) || (((ctrl.RotationAngle == 90) || (ctrl.RotationAngle == 270)) && (pRectStart.Height > size.Width)))
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Center)
                        {
                            pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                        }
                        else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Right)
                        {
                            pRectFit.X = pRectStart.Width - Convert.ToInt32(size.Width) - pRectFit.X;
                        }
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Left)
                    {
                        pRectFit.X = 0;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Center)
                    {
                        pRectFit.X = (pRectStart.Width - Convert.ToInt32(size.Width)) / 2;
                    }
                    else if (ctrl.HorizontalAlignment == Enums.TextHorizontalAlignment.Right)
                    {
                        pRectFit.X = pRectStart.Width - Convert.ToInt32(size.Width);
                    }
                }
                // Rotated text keeps the incoming Y for Top and subtracts it from the
                // bottom-aligned position for Bottom. Text taller than pRectStart is centred,
                // which gives a negative Y. For example, a 40-high box with 50-high text gives Y =
                // -5.
                if (pRectStart.Height > size.Height)
                {
                    if (ctrl.RotationAngle != 0F)
                    {
                        if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Center)
                        {
                            pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                        }
                        else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Bottom)
                        {
                            pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) - pRectFit.Y;
                        }
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Top)
                    {
                        pRectFit.Y = 0;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Center)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                    }
                    else if (ctrl.VerticalAlignment == Enums.TextVerticalAlignment.Bottom)
                    {
                        pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height));
                    }
                }
                else
                {
                    pRectFit.Y = (pRectStart.Height - Convert.ToInt32(size.Height)) / 2;
                }

                // The DB icon is drawn at the aligned text position under the current transform,
                // so in the designer it is scaled with the text.
                if ((pWorkingArea == Enums.WorkingArea.FromDesigner) && (ctrl.DatabaseColumnName != null) && (ctrl.DatabaseColumnName.Length > 0))
                {
                    DrawDBMark(g, pRectFit, 16);
                }



                // NoWrap with no trimming keeps the text on one line even past pRectFit. The
                // format and brush are disposed before the transform is restored.
                using (StringFormat stringFormat = new StringFormat())
                using (Brush brText = new SolidBrush(Color.FromArgb(ctrl.alpha, ctrl.ForeColor)))
                {
                    stringFormat.FormatFlags = StringFormatFlags.NoWrap;
                    stringFormat.Trimming = StringTrimming.None;
                    g.DrawString(Text2Display, ctrl.Font, brText, (RectangleF)pRectFit, stringFormat);
                }

                g.Transform = mxImage;
            }
            catch (Exception exc)
            {
                // The exception text is drawn under the designer transform still in effect, over a
                // white box, and the saved transform is restored afterwards.
                Painter.DrawTextMessage(g, pRectStart, pRectFit, exc.Message, true, Color.Red);
                g.Transform = mxImage;
            }

        }




        #endregion

        #region DrawDBMark
        /// <summary>
        /// Draws the database resource icon as a sizeMax square at recFit's top-left corner. The
        /// source region is the top-left sizeMax x sizeMax pixels of the bitmap. Any exception is
        /// swallowed, so a missing resource only leaves the mark out.
        /// </summary>
        public static void DrawDBMark(System.Drawing.Graphics g, Rectangle recFit, int sizeMax)
        {
            try
            {
                Bitmap b = Properties.Resources.database;
                Rectangle destRect = new Rectangle(new Point(recFit.X, recFit.Y), new Size(sizeMax, sizeMax));

                ImageAttributes imageAttr = new ImageAttributes();
                // Passing the same colour as the low and high key makes exactly the colour of the
                // bitmap's top-left pixel transparent, which removes the icon's background.
                imageAttr.SetColorKey(b.GetPixel(0, 0), b.GetPixel(0, 0));

                g.DrawImage(b, destRect, 0, 0, sizeMax, sizeMax, GraphicsUnit.Pixel, imageAttr);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region DrawTextMessage
        /// <summary>
        /// Draws a status or error message in a fixed 8-pixel Microsoft Sans Serif with a dark gray
        /// shadow. Because no StringFormat is given, the text wraps inside pRectFit. The text is
        /// not scaled to fit the box.
        /// </summary>
        public static void DrawTextMessage(System.Drawing.Graphics g,
                                           Rectangle pRectStart, Rectangle pRectFit,
                                           string Text2Display, bool fillRect, Color boja)
        {
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            int pdelta_x = pRectStart.Width / 2;
            int pdelta_y = pRectStart.Height / 2;
            int pImgWidth = pRectStart.Width;
            int pImgHeight = pRectStart.Height;

            // fillRect paints pRectFit white first, so the message stays readable over earlier
            // drawing.
            if (fillRect)
            {
                using (Brush brBackgroundColorText = new SolidBrush(Color.White))
                {
                    g.FillRectangle(brBackgroundColorText, pRectFit);
                }
            }

            Font font = new Font("Microsoft Sans Serif", 8.0f, FontStyle.Regular, GraphicsUnit.Pixel);

            SizeF size = g.MeasureString(Text2Display, font);

            bool b = true; // pseduo variable value is always True
            if (b)
            {
                float newSize = ((pRectFit.Width) / size.Width) * font.Size;
                int fullValue = Convert.ToInt32(newSize);
            }


            using (Brush brShadow = new SolidBrush(Color.DarkGray))
            {
                g.DrawString(Text2Display, font, brShadow, (RectangleF)pRectFit);
            }

            // The shadow is drawn at pRectFit and the coloured text one pixel up and to the left
            // of it. pRectFit is a struct copy, so the caller's rectangle is not changed.
            pRectFit.X = pRectFit.X - 1;
            pRectFit.Y = pRectFit.Y - 1;
            using (Brush brText = new SolidBrush(boja))
            {
                g.DrawString(Text2Display, font, brText, (RectangleF)pRectFit);
            }
            font.Dispose();
        }

        #endregion

        #region PaintAll
        /// <summary>
        /// Paints the element of the control, rotated about the given point.
        /// </summary>
        /// <param name="g">Graphics object to work with.</param>
        /// <param name="ctrl">Origin control for the element.</param>
        /// <param name="clientRect">Rectangle for the client area of the control.</param>
        /// <param name="rotateAtX">Point at which to move image before tranformation.</param>
        /// <param name="rotateAtY">Point at which to move image before tranformation.</param>
        public static void PaintAll(Graphics g, ControlOsnova ctrl, Rectangle clientRect, float rotateAtX, float rotateAtY, string zaPrikaz, Enums.WorkingArea destination)
        {
            // These three hold the saved state, the rotated transform and the pre-rotation
            // transform. They are set and used only when rotationAngle is non-zero.
            GraphicsState gsOrg = null;
            Matrix mxOrg = null;
            Matrix mxImage = null;
            float rotationAngle = ctrl.RotationAngle;

            // The drawable box is the largest rectangle with clientRect's proportions that fits
            // after rotation. For example, 100 x 200 at 90° gives 50 x 100 at (25, 50).
            Rectangle proporRectangle = Painter.CalculateLargestProportionalRect(ConvertToRadians(rotationAngle), clientRect);

            if ((ctrl is DrawingElementText))
            {
                // Text at 90 and 270 degrees instead uses clientRect swapped to Height x Width
                // about the same centre, so the rotated text can fill the whole client area. For
                // example, 200 x 50 at (0,0) becomes 50 x 200 at (75, -75).
                if ((rotationAngle == 90) || (rotationAngle == 270))
                {
                    proporRectangle = new Rectangle(clientRect.X + (int)((clientRect.Width - clientRect.Height) / 2.0),
                                           clientRect.Y - (int)((clientRect.Width - clientRect.Height) / 2.0),
                                           clientRect.Height, clientRect.Width);
                }
            }

            if ((ctrl is DrawingElementBarcode))
            {
                // Barcodes at 90 and 270 degrees skip the outer rotation and use the whole
                // clientRect. DrawBarcodeElementZ handles those angles itself, through DrawBars
                // rotation for output and its own matrix in the designer.
                if ((rotationAngle == 90) || (rotationAngle == 270))
                {
                    rotationAngle = 0;
                    proporRectangle = Painter.CalculateLargestProportionalRect(ConvertToRadians(rotationAngle), clientRect);
                }
            }


            if (rotationAngle != 0)
            {
                // Saves the Graphics state, then rotates a clone of the current transform about
                // (rotateAtX, rotateAtY), so the rotation combines with any scale or offset
                // already applied.
                gsOrg = g.Save();
                mxOrg = new Matrix();
                mxOrg = g.Transform.Clone();

                mxOrg.RotateAt(ctrl.RotationAngle, new PointF(rotateAtX, rotateAtY));

                // mxImage keeps the pre-rotation transform so that it can be reapplied explicitly
                // after the element is drawn.
                mxImage = g.Transform;

                g.Transform = mxOrg;
            }


            // Dispatches by runtime type. Geometric shapes are drawn only with a positive line
            // width or in glass mode, and any other control type draws nothing.
            if (ctrl is DrawingElementText)
            {
                DrawTextElementZ(ctrl, g, clientRect, proporRectangle, zaPrikaz, destination);
            }
            else if (ctrl is DrawingElementBarcode)
            {
                Painter.DrawBarcodeElementZ(ctrl, g, clientRect, proporRectangle, zaPrikaz, destination);
            }
            else if (ctrl is DrawingElementImage)
            {
                Painter.DrawImageElementZ(ctrl, g, clientRect, proporRectangle, zaPrikaz, destination);
            }
            else if (((ctrl is DrawingElementGeometryShape) && (ctrl.LineWidth > 0)) || ((ctrl is DrawingElementGeometryShape) && (ctrl.glassMode)))
            {
                Painter.DrawGeometricElementZ(ctrl, g, clientRect, proporRectangle, destination);
            }


            if (rotationAngle != 0)
            {
                // Restores the saved Graphics state, then sets the pre-rotation transform again,
                // leaving the Graphics as it was before this call.
                g.Restore(gsOrg);
                g.Transform = mxImage;

                gsOrg = null;
                mxOrg.Dispose(); mxOrg = null;
            }
        }
        #endregion

        #region DrawTriangle
        /// <summary>
        /// Builds a three-point polygon that touches rect's edges, with its apex on the side named
        /// by direction. It fills the polygon with FillColor and outlines it using the same pen
        /// fallback as DrawGeometricElementZ. For example, Up with rect (0,0,100,80) gives (50,0),
        /// (0,80) and (100,80).
        /// </summary>
        public static void DrawTriangle(ControlOsnova ctrl, Graphics g,
                                        Rectangle pRectStart, Rectangle rect,
                                        Enums.GeometryShapeDirection direction)
        {
            int halfWidth = rect.Width / 2;
            int halfHeight = rect.Height / 2;

            Point p1 = System.Drawing.Point.Empty;
            Point p2 = System.Drawing.Point.Empty;
            Point p3 = System.Drawing.Point.Empty;
            // A direction value outside the four cases leaves all three points at (0,0), so
            // nothing visible is drawn.
            switch (direction)
            {
                case Enums.GeometryShapeDirection.Up:
                    p1 = new Point(rect.Left + halfWidth, rect.Top);
                    p2 = new Point(rect.Left, rect.Bottom);
                    p3 = new Point(rect.Right, rect.Bottom);
                    break;
                case Enums.GeometryShapeDirection.Down:
                    p1 = new Point(rect.Left + halfWidth, rect.Bottom);
                    p2 = new Point(rect.Left, rect.Top);
                    p3 = new Point(rect.Right, rect.Top);
                    break;
                case Enums.GeometryShapeDirection.Left:
                    p1 = new Point(rect.Left, rect.Top + halfHeight);
                    p2 = new Point(rect.Right, rect.Top);
                    p3 = new Point(rect.Right, rect.Bottom);
                    break;
                case Enums.GeometryShapeDirection.Right:
                    p1 = new Point(rect.Right, rect.Top + halfHeight);
                    p2 = new Point(rect.Left, rect.Bottom);
                    p3 = new Point(rect.Left, rect.Top);
                    break;
            }

            Point[] curvePoints = new Point[3];
            curvePoints[0] = p1;
            curvePoints[1] = p2;
            curvePoints[2] = p3;


            Pen pen = null;
            try
            {
                pen = new Pen(ctrl.ForeColor, ctrl.LineWidth);
                pen.DashStyle = ctrl.DashStyle;
            }
            catch (Exception)
            { }

            if (pen == null || pen.Color == Color.Empty)
            {
                pen = new Pen(Color.Black, 1f);
            }
            //The outset position is defined by starting at the center of a wide line, going 
            //halfway through the width of the line and ending therefore in the outside of 
            //the line. ==> so Width of rectangle must inflate with the 0.5 * LineWidth
            //The inset position on the other hand is defined by starting in the center of 
            //a wide line but ending at half a line-width towards the inside of the line. 
            //==> so Width of rectangle must deflate with the 0.5 * LineWidth
            //The center position means that the line is half inside and half outside of 
            //the geometry. ==> so really nothing have to be done

            //Align - align pen along geometry
            pen.Alignment = PenAlignment.Outset;

            // The triangle is filled first and outlined second, so the outline lies on top of the
            // fill.
            using (Brush br = new SolidBrush(ctrl.FillColor))
            {
                g.FillPolygon(br, curvePoints);
            }
            g.DrawPolygon(pen, curvePoints);
        }
        #endregion

        #region DrawHexagon
        public static void DrawHexagon(ControlOsnova ctrl, Graphics g,
                                        Rectangle pRectStart, Rectangle container)
        {
            // Builds a flat-top hexagon: the top and bottom edges span the middle half of the
            // width, and the side vertices sit at mid-height. For example, container (0,0,100,60)
            // gives (25,0), (75,0), (100,30), (75,60), (25,60) and (0,30).
            Point[] curvePoints = new Point[6];
            int halfHeight = container.Height / 2;
            int fourthWidth = container.Width / 4;

            //p0
            curvePoints[0] = new Point(container.Left + fourthWidth, container.Top);
            //p1
            curvePoints[1] = new Point(container.Right - fourthWidth, container.Top);
            //p2
            curvePoints[2] = new Point(container.Right, container.Top + halfHeight);
            //p3
            curvePoints[3] = new Point(container.Right - fourthWidth, container.Bottom);
            //p4
            curvePoints[4] = new Point(container.Left + fourthWidth, container.Bottom);
            //p5
            curvePoints[5] = new Point(container.Left, container.Top + halfHeight);

            Pen pen = null;
            try
            {
                pen = new Pen(ctrl.ForeColor, ctrl.LineWidth);
                pen.DashStyle = ctrl.DashStyle;
            }
            catch (Exception)
            { }
            if (pen == null || pen.Color == Color.Empty)
            {
                pen = new Pen(Color.Black, 1f);
            }
            // Same outset pen and fill-then-outline order as the triangle, with the black width-1
            // fallback when the fore colour is empty.
            pen.Alignment = PenAlignment.Outset;
            using (Brush br = new SolidBrush(ctrl.FillColor))
            {
                g.FillPolygon(br, curvePoints);
            }
            g.DrawPolygon(pen, curvePoints);
        }
        #endregion

        #region DrawStar
        public static void DrawStar(ControlOsnova ctrl, Graphics g,
                                    Rectangle pRectStart, Rectangle rect,
                                    int skip, int num_points)
        {
            // Starting at -PI/2 puts the first star point straight up at the top centre of rect.
            PointF[] curvePoints = MakeStarPoints(-Math.PI / 2.0, num_points, skip, rect);
            Pen pen = null;
            try
            {
                pen = new Pen(ctrl.ForeColor, ctrl.LineWidth);
                pen.DashStyle = ctrl.DashStyle;
            }
            catch (Exception)
            { }
            if (pen == null || pen.Color == Color.Empty)
            {
                pen = new Pen(Color.Black, 1f);
            }
            pen.Alignment = PenAlignment.Outset;
            // Here the outline is drawn before the fill, so the fill is painted over the outline
            // wherever they overlap.
            g.DrawPolygon(pen, curvePoints);
            g.FillPolygon(new SolidBrush(ctrl.FillColor), curvePoints);

        }

        /// <summary>
        /// With skip 1 this returns num_points vertices of a regular polygon on the ellipse
        /// inscribed in rect. Otherwise it returns 2*num_points points alternating between outer
        /// vertices and inner points pulled toward the centre by CalculateConcaveRadius. A
        /// num_points of 0 returns an empty array.
        /// </summary>
        public static PointF[] MakeStarPoints(double start_theta, int num_points, int skip, Rectangle rect)
        {
            double theta, dtheta;
            PointF[] pts;
            float rx = rect.Width / 2f;
            float ry = rect.Height / 2f;
            float cx = rect.X + rx;
            float cy = rect.Y + ry;

            if (skip == 1)
            {
                pts = new PointF[num_points];
                theta = start_theta;
                // For a polygon the step is 2PI/n. For example, 4 points give top, right, bottom
                // and left of the ellipse, in that order.
                dtheta = 2 * Math.PI / num_points;
                for (int i = 0; i < num_points; i++)
                {
                    pts[i] = new PointF(
                        (float)(cx + rx * Math.Cos(theta)),
                        (float)(cy + ry * Math.Sin(theta)));
                    theta += dtheta;
                }
            }
            else
            {
                // Radius ratio for the concave points.
                double rr = CalculateConcaveRadius(num_points, skip);

                // Build the points.
                pts = new PointF[2 * num_points];
                theta = start_theta;
                // For a star the step is PI/n between each outer and inner point. For example, 5
                // points put outer points at -90°, -18°, 54° and so on, and inner points at -54°,
                // 18° and so on.
                dtheta = Math.PI / num_points;
                for (int i = 0; i < num_points; i++)
                {
                    pts[2 * i] = new PointF(
                        (float)(cx + rx * Math.Cos(theta)),
                        (float)(cy + ry * Math.Sin(theta)));
                    theta += dtheta;
                    // Inner points use the same angle on the same ellipse, with both radii
                    // multiplied by rr, so the star keeps rect's aspect ratio.
                    pts[2 * i + 1] = new PointF(
                        (float)(cx + rx * Math.Cos(theta) * rr),
                        (float)(cy + ry * Math.Sin(theta) * rr));
                    theta += dtheta;
                }
            }

            return pts;
        }

        /// <summary>
        /// Returns the inner-to-outer radius ratio for a star made by joining every skip-th vertex
        /// of a unit num_points-gon. It intersects the edge from vertex 0 to vertex skip with the
        /// edge from vertex 1 to vertex 1 - skip, and takes the crossing's distance from the
        /// centre. For example, 5 points with skip 2 give about 0.382.
        /// </summary>
        public static double CalculateConcaveRadius(int num_points, int skip)
        {
            // Fewer than 5 points use a fixed ratio of 0.33 instead of the intersection.
            if (num_points < 5) return 0.33f;

            double dtheta = 2 * Math.PI / num_points;
            double theta0 = -Math.PI / 2;
            double theta1 = theta0 + dtheta * skip;

            double theta2 = theta0 + dtheta;
            double theta3 = theta2 - dtheta * skip;


            // Find the points.
            PointF pt0 = new PointF(
                (float)Math.Cos(theta0), (float)Math.Sin(theta0));
            PointF pt1 = new PointF(
                (float)Math.Cos(theta1), (float)Math.Sin(theta1));
            PointF pt2 = new PointF(
                (float)Math.Cos(theta2), (float)Math.Sin(theta2));
            PointF pt3 = new PointF(
                (float)Math.Cos(theta3), (float)Math.Sin(theta3));

            // Find the intersection.
            bool lines_intersect, segments_intersect;
            PointF intersection, close_p1, close_p2;
            FindIntersection(pt0, pt1, pt2, pt3,
                out lines_intersect, out segments_intersect,
                out intersection, out close_p1, out close_p2);

            // The distance of the crossing from the origin is the ratio itself, because the points
            // lie on the unit circle. When FindIntersection reports parallel lines, its NaN
            // coordinates make this result NaN.
            return Math.Sqrt(intersection.X * intersection.X + intersection.Y * intersection.Y);

        }


        /// <summary>
        /// Solves p1 + t1*(p2 - p1) = p3 + t2*(p4 - p3). It reports whether the infinite lines and
        /// the finite segments cross, the crossing point, and the closest points on each segment,
        /// found by clamping t to [0, 1]. For example, (0,0)-(2,2) and (0,2)-(2,0) give t1 = t2 =
        /// 0.5 and an intersection at (1,1).
        /// </summary>
        public static void FindIntersection(
            PointF p1, PointF p2, PointF p3, PointF p4,
            out bool lines_intersect, out bool segments_intersect,
            out PointF intersection, out PointF close_p1, out PointF close_p2)
        {
            // Get the segments' parameters.
            float dx12 = p2.X - p1.X;
            float dy12 = p2.Y - p1.Y;
            float dx34 = p4.X - p3.X;
            float dy34 = p4.Y - p3.Y;

            // Solve for t1 and t2
            float denominator = (dy12 * dx34 - dx12 * dy34);

            float t1 =
                ((p1.X - p3.X) * dy34 + (p3.Y - p1.Y) * dx34)
                    / denominator;
            // Parallel lines give a zero denominator, which float division turns into infinity for
            // a non-zero numerator. In that case every output point is NaN.
            if (float.IsInfinity(t1))
            {
                // The lines are parallel (or close enough to it).
                lines_intersect = false;
                segments_intersect = false;
                intersection = new PointF(float.NaN, float.NaN);
                close_p1 = new PointF(float.NaN, float.NaN);
                close_p2 = new PointF(float.NaN, float.NaN);
                return;
            }
            lines_intersect = true;

            // Computes t2 from the same equation with the roles of the two segments swapped, which
            // is why the denominator is negated.
            float t2 =
                ((p3.X - p1.X) * dy12 + (p1.Y - p3.Y) * dx12)
                    / -denominator;

            // Find the point of intersection.
            intersection = new PointF(p1.X + dx12 * t1, p1.Y + dy12 * t1);

            // The segments intersect if t1 and t2 are between 0 and 1.
            segments_intersect =
                ((t1 >= 0) && (t1 <= 1) &&
                 (t2 >= 0) && (t2 <= 1));

            // Find the closest points on the segments.
            if (t1 < 0) t1 = 0; else if (t1 > 1) t1 = 1;
            // Clamping t to [0, 1] moves a crossing beyond a segment's end onto that end, giving
            // the segment's nearest point to the other line's crossing.
            if (t2 < 0) t2 = 0; else if (t2 > 1) t2 = 1;

            close_p1 = new PointF(p1.X + dx12 * t1, p1.Y + dy12 * t1);
            close_p2 = new PointF(p3.X + dx34 * t2, p3.Y + dy34 * t2);
        }
        #endregion

        #region Date2StringFormatted
        /// <summary>
        /// Formats with an en-US culture that ignores user overrides. strFullDateTimePattern is the
        /// format string, and its '/' and ':' placeholders are replaced by strDateSeparator and
        /// strTimeSeparator. For example, the pattern dd/MM/yyyy with separator "." prints the day,
        /// month and year joined by dots.
        /// </summary>
        public static string Date2StringFormatted(DateTime pdatevalue, string strFullDateTimePattern, string strDateSeparator, string strTimeSeparator)
        {
            CultureInfo customCulture = new CultureInfo("en-US", false);
            customCulture.DateTimeFormat.FullDateTimePattern = strFullDateTimePattern;
            customCulture.DateTimeFormat.TimeSeparator = strTimeSeparator;
            customCulture.DateTimeFormat.DateSeparator = strDateSeparator;

            return pdatevalue.ToString(strFullDateTimePattern, customCulture.DateTimeFormat);
        }

        #endregion

        #region Number2StringFormatted

        /// <summary>
        /// Formats with an en-US culture that ignores user overrides, replacing its group and
        /// decimal separators with the caller's. For example, format N2 with "." and "," turns
        /// 1234.5 into 1.234,50.
        /// </summary>
        public static string Number2StringFormatted(decimal pdvalue, string strNumberFormat, string strNumberGroupSeparator, string strNumberDecimalSeparator)
        {
            CultureInfo customCulture = new CultureInfo("en-US", false);
            System.Globalization.NumberFormatInfo nf2 = customCulture.NumberFormat;
            nf2.NumberGroupSeparator = strNumberGroupSeparator;
            nf2.NumberDecimalSeparator = strNumberDecimalSeparator;

            return pdvalue.ToString(strNumberFormat, nf2);
        }
        #endregion
        #endregion
    }
    #endregion
}
