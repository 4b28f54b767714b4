/*
 * Tests for label elements placed on a design: that each kind paints, that pixel moves and proxy
 * edits map into millimetres, that rotation turns the drawing, and that property-grid proxy edits
 * reach the painting. NewDesign sets the shared static state of ForLabDesigner (graphics, main
 * form, zoom, unit) and joins a design to a drawing area before each test adds elements. Render
 * paints a control into a bitmap and Ink measures the dark pixels, so every check reads pixels
 * rather than internal drawing state.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ObteDex;
using Xunit;

namespace ObteDex.Tests
{
    public class ControlOsnovaTests
    {
        // A design on a 500x400 surface in millimetres, at 96 DPI and zoom 100, joined as the main
        // window joins it.
        static BdocLabelDesign NewDesign()
        {
            // A 1x1 bitmap is enough here because only a Graphics object is needed for measuring.
            ForLabDesigner.mGraphics = Graphics.FromImage(new Bitmap(1, 1));
            // The main form is static and built once, then reused by later tests.
            if (ForLabDesigner.frm == null) { ForLabDesigner.frm = new ForLabDesigner(); }
            ForLabDesigner.ZoomFactor = 100;
            DocumentSettings.ActiveMeasurementUnit = Enums.MeasurementUnit.Milimeter;
            GUIDesigner area = new GUIDesigner { Size = new Size(500, 400) };
            ForLabDesigner.frm.LabelDesignerArea = area;
            // Off Windows a new design's DatabaseWorker asks for the OLE DB stand-in, as Program.Main registers it.
            Type.GetType("ObteDex.Stubs.OleDbStandInFactory, OleDbStandIn")?.GetMethod("Register").Invoke(null, null);
            BdocLabelDesign doc = new BdocLabelDesign();
            doc.documentSettings = new DocumentSettings(0, 0, Enums.MeasurementUnit.Milimeter, 210, 297, 0, 0, 0, 0, 100, 50, 1, 1, Enums.Orientation.Portrait);
            // The area gets its design only after Init, and grip handles are added last, as the
            // tests later drag one of them.
            doc.Init(ForLabDesigner.frm, area);
            area.labDes = doc;
            doc.AddGripHandles();
            return doc;
        }

        static Bitmap Render(Control c)
        {
            Bitmap b = new Bitmap(c.Width, c.Height);
            // DrawToBitmap runs the control's own painting, so what the tests measure is what the
            // element draws.
            c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
            return b;
        }

        // Bounds of the dark pixels (text, bars, outlines).
        static Rectangle Ink(Bitmap b)
        {
            // Minimum corners start at the far edge and maximums at -1, so x1 < 0 afterwards means
            // no pixel counted.
            int x0 = b.Width, y0 = b.Height, x1 = -1, y1 = -1;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                {
                    Color p = b.GetPixel(x, y);
                    // A pixel counts when it is mostly opaque and its channel sum is under 400, so
                    // white (765) and the transparent background are skipped.
                    if (p.A > 64 && p.R + p.G + p.B < 400)
                    {
                        x0 = Math.Min(x0, x); y0 = Math.Min(y0, y); x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
                    }
                }
            // The +1 makes the right and bottom exclusive: a single dark pixel at (3,5) gives the
            // rectangle (3,5,1,1).
            return x1 < 0 ? Rectangle.Empty : Rectangle.FromLTRB(x0, y0, x1 + 1, y1 + 1);
        }

        [Fact]
        public void EachElementKindPaintsItself()
        {
            BdocLabelDesign doc = NewDesign();
            Assert.False(Ink(Render(doc.AddElement(Enums.LabelElement.Text))).IsEmpty);
            ControlOsnova barcode = doc.AddElement(Enums.LabelElement.Barcode);
            Assert.Equal(Enums.BarcodeStyle.EAN13, barcode.barcodestyle);
            Assert.True(Ink(Render(barcode)).Width > barcode.Width / 2);
            foreach (Enums.GeometryShape shape in Enum.GetValues(typeof(Enums.GeometryShape)))
            {
                ControlOsnova c = doc.AddElement(Enums.LabelElement.GeometryShape);
                c.GeometryShapeType = shape;
                Assert.False(Ink(Render(c)).IsEmpty, shape.ToString());
            }
        }

        [Fact]
        public void PixelMovesAndResizesFollowIntoTheUnitWhileProxyValuesStayAsTyped()
        {
            BdocLabelDesign doc = NewDesign();
            ControlOsnova c = doc.AddElement(Enums.LabelElement.GeometryShape);
            float left = c.LeftPosition, top = c.TopPosition;
            // At 96 DPI, 96 pixels is one inch, 25.4 mm, and 48 pixels is 12.7 mm.
            c.Location = new Point(c.Left + 96, c.Top + 48);
            Assert.Equal(left + 25.4, c.LeftPosition, 2);
            Assert.Equal(top + 12.7, c.TopPosition, 2);

            ControlProxyGeometryShapeEx proxy = new ControlProxyGeometryShapeEx(c);
            proxy.ElementSize = new SizeF(50.8f, 10f);
            proxy.LeftPosition = 10f;
            // 50.8 mm is two inches, 192 pixels; 10 mm is 37.8 pixels, rounded to 38, for both
            // height and left.
            Assert.Equal(new Rectangle(38, c.Top, 192, 38), c.Bounds);
            // 38 pixels read back would be 10.054 mm.
            Assert.Equal(new SizeF(50.8f, 10f), c.SizeInUnit);
            Assert.Equal(10f, c.LeftPosition);

            // Dragging the top-left grip up and left keeps the right and bottom edges in place.
            doc.SelectControl(c);
            Label grip = c.Parent.Controls.OfType<Label>().Single(l => l.TabIndex == 0);
            Rectangle bounds = c.Bounds;
            // The same mouse arguments go to all three protected handlers, called by reflection,
            // as a press, drag and release on the grip.
            foreach (string e in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
            {
                typeof(Control).GetMethod(e, BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grip, new object[] { new MouseEventArgs(MouseButtons.Left, 1, -20, -10, 0) });
            }
            Assert.Equal(Rectangle.FromLTRB(bounds.Left - 20, bounds.Top - 10, bounds.Right, bounds.Bottom), c.Bounds);
        }

        [Fact]
        public void Rotation90PaintsTheElementTurned()
        {
            ControlOsnova line = NewDesign().AddElement(Enums.LabelElement.GeometryShape);
            line.GeometryShapeType = Enums.GeometryShape.GeometryShapeLine;
            Rectangle flat = Ink(Render(line));
            new ControlProxyGeometryShape(line).Rotation = 90;
            Rectangle turned = Ink(Render(line));
            // A line of at most 3 pixels thick, longer than 90 pixels, is horizontal before
            // rotation and vertical after it.
            Assert.True(flat.Width > 90 && flat.Height <= 3, flat.ToString());
            Assert.True(turned.Height > 90 && turned.Width <= 3, turned.ToString());
        }

        [Fact]
        public void GridEditThroughTheProxyIsDrawn()
        {
            BdocLabelDesign doc = NewDesign();
            ControlOsnova shape = doc.AddElement(Enums.LabelElement.GeometryShape);
            // Painting once before the edit means the red pixel read next comes from painting
            // after the proxy change.
            Render(shape);
            new ControlProxyGeometryShapeEx(shape).FillColor = Color.Red;
            Assert.Equal(Color.Red.ToArgb(), Render(shape).GetPixel(50, 50).ToArgb());

            // A new symbology draws other bars.
            ControlOsnova barcode = doc.AddElement(Enums.LabelElement.Barcode);
            Func<string> bars = () =>
            {
                Bitmap b = Render(barcode);
                // One row at a third of the height becomes a string with 1 for each dark pixel, so
                // two symbologies are compared by bar pattern.
                return string.Concat(Enumerable.Range(0, b.Width).Select(x => b.GetPixel(x, b.Height / 3).R < 128 ? 1 : 0));
            };
            string ean13 = bars();
            new ControlProxyBarcode(barcode).BarcodeSimbology = Enums.BarcodeStyle.CODE39;
            Assert.NotEqual(ean13, bars());
        }
    }
}
