/*
 * Drives the main designer window through its toolbar and menu items and checks the label surface,
 * the element commands, zoom and the number sequence command. NewWindow builds a window holding a
 * new 70 × 37 mm design and is also used by ProgramTests. Command finds a tool strip item by name,
 * Elements lists the elements on the surface, and Mouse raises protected mouse handlers by
 * reflection. ForLabDesigner.ZoomFactor is static and shared between tests, so it is set back to
 * 100 wherever a test changes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ObteDex;
using Xunit;

namespace ObteDex.Tests
{
    public class MainWindowTests
    {
        // The main window with a new design of 70 x 37 mm labels, as New makes it after the dialog's OK.
        internal static ForLabDesigner NewWindow()
        {
            // A new design's DatabaseWorker asks for OLE DB, which only the stand-in gives here.
            Type.GetType("ObteDex.Stubs.OleDbStandInFactory, OleDbStandIn")?.GetMethod("Register").Invoke(null, null);
            // ZoomFactor is static; resetting it keeps one test's zoom from sizing another test's
            // surface.
            ForLabDesigner.ZoomFactor = 100;
            ForLabDesigner w = new ForLabDesigner();
            // The page is 210 × 297 with four zero margins, and the labels are 70 × 37 in 8 rows
            // and 3 columns.
            w.NewDesign(new DocumentSettings(0, 0, Enums.MeasurementUnit.Milimeter, 210, 297, 0, 0, 0, 0, 70, 37, 8, 3, Enums.Orientation.Portrait));
            return w;
        }

        internal static ToolStripItem Command(ForLabDesigner w, string name)
        {
            // MenuStrip derives from ToolStrip, so menus are searched as well; Find with true
            // looks into drop-downs, and First throws when no strip has the name.
            return w.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Find(name, true)).First();
        }

        static List<ControlOsnova> Elements(ForLabDesigner w)
        {
            // Only direct children of the surface that are ControlOsnova are counted.
            return w.LabelDesignerArea.Controls.OfType<ControlOsnova>().ToList();
        }

        [Fact]
        public void NewDesignSizesTheSurfaceToTheLabel()
        {
            ForLabDesigner w = NewWindow();
            Graphics g = ForLabDesigner.mGraphics;
            // The surface is the label's size in pixels; at 96 dpi, 70 / 25.4 × 96 = 264.57 → 265
            // and 37 / 25.4 × 96 = 139.84 → 140.
            Assert.Equal(new Size((int)Math.Round(70 / 25.4 * g.DpiX), (int)Math.Round(37 / 25.4 * g.DpiY)), w.LabelDesignerArea.Size);
            Assert.Equal(Enums.MeasurementUnit.Milimeter, DocumentSettings.ActiveMeasurementUnit);
            // With nothing selected, the grid shows the designer's own proxy.
            Assert.IsType<ControlProxyGUIDesigner>(w.propertyGrid.SelectedObject);

            // A second NewDesign on the same window replaces the design; at 96 dpi, 2.5 × 1 in
            // gives 240 × 96.
            w.NewDesign(new DocumentSettings(0, 0, Enums.MeasurementUnit.Inch, 8.5, 11, 0, 0, 0, 0, 2.5, 1, 10, 3, Enums.Orientation.Portrait));
            Assert.Equal(new Size((int)Math.Round(2.5 * g.DpiX), (int)Math.Round(g.DpiY)), w.LabelDesignerArea.Size);
            Assert.Equal(Enums.MeasurementUnit.Inch, DocumentSettings.ActiveMeasurementUnit);
            // After the replacement, the grip resizer must point at the current surface.
            Assert.Same(w.LabelDesignerArea, w.LabelDesignerArea.labDes.gripResizer.designer);
        }

        [Fact]
        public void AddCopyPasteCutAndDeleteChangeTheSurfaceElements()
        {
            ForLabDesigner w = NewWindow();
            // Paste stays off until something has been copied.
            Assert.False(w.pasteToolStripButton.Enabled);
            Command(w, "barcodeToolStripButton").PerformClick();
            ControlOsnova barcode = Elements(w).Single();
            // The added element is selected, and its proxy is shown in the grid.
            Assert.Same(barcode, ((ControlProxyBarcode)w.propertyGrid.SelectedObject).Kontrola);

            // The copy keeps the element's data, symbology and unit size, placed off the original.
            w.copyToolStripButton_Click(w, EventArgs.Empty);
            Assert.True(w.pasteToolStripButton.Enabled);
            w.pasteToolStripButton_Click(w, EventArgs.Empty);
            ControlOsnova copy = Elements(w).Single(c => c != barcode);
            Assert.Equal(barcode.Text, copy.Text);
            Assert.Equal(barcode.barcodestyle, copy.barcodestyle);
            Assert.Equal(barcode.SizeInUnit, copy.SizeInUnit);
            Assert.NotEqual(barcode.Location, copy.Location);

            // Only the selected copy answers the mouse: a drag on the original moves neither.
            Point original = barcode.Location, pasted = copy.Location;
            // A press at x 5 and a move to x 25 would drag by 20 pixels if the original answered.
            Mouse(barcode, "OnMouseDown", 5);
            Mouse(barcode, "OnMouseMove", 25);
            Assert.Equal(original, barcode.Location);
            Assert.Equal(pasted, copy.Location);

            // Delete acts on the selection, which after the paste is the copy.
            w.deleteToolStripMenuItem_Click(w, EventArgs.Empty);
            Assert.Same(barcode, Elements(w).Single());
            // Cut works on the selection, so the original is selected first.
            w.LabelDesignerArea.labDes.SelectControl(barcode);
            w.cutToolStripButton_Click(w, EventArgs.Empty);
            Assert.Empty(Elements(w));
            // With the surface empty, the grid falls back to the designer proxy.
            Assert.IsType<ControlProxyGUIDesigner>(w.propertyGrid.SelectedObject);
            // Cut keeps the element for pasting, so it comes back with its text.
            w.pasteToolStripButton_Click(w, EventArgs.Empty);
            Assert.Equal(barcode.Text, Elements(w).Single().Text);

            // Add Shape sets the shape type, which the grid does not offer.
            ((ToolStripDropDownItem)Command(w, "shapeToolStripDropDownButton")).DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Star").PerformClick();
            Assert.Equal(Enums.GeometryShape.GeometryShapeStar, Elements(w).OfType<DrawingElementGeometryShape>().Single().GeometryShapeType);
            Assert.IsType<ControlProxyGeometryShapeStar>(w.propertyGrid.SelectedObject);
        }

        static void Mouse(Control pControl, string pEvent, int pX)
        {
            // OnMouseDown and OnMouseMove are protected members of Control, reached with NonPublic
            // | Instance; the event is one left click at (pX, 5) with no wheel delta.
            typeof(Control).GetMethod(pEvent, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(pControl, new object[] { new MouseEventArgs(MouseButtons.Left, 1, pX, 5, 0) });
        }

        [Fact]
        public void Zoom200DoublesPixelsAndKeepsUnitValues()
        {
            ForLabDesigner w = NewWindow();
            try
            {
                Command(w, "imageToolStripButton").PerformClick();
                ControlOsnova e = Elements(w).Single();
                // Pixel sizes and unit values are recorded before zooming, for comparison after.
                Size size = e.Size, surface = w.LabelDesignerArea.Size;
                SizeF unitSize = e.SizeInUnit;
                PointF unitLocation = new PointF(e.LeftPosition, e.TopPosition);

                ((ToolStripComboBox)Command(w, "zoomToolStripComboBox")).SelectedItem = "200%";
                Assert.Equal(200, ForLabDesigner.ZoomFactor);
                // Pixel sizes are rounded, so doubling may be off by one pixel either way.
                Assert.InRange(e.Width, 2 * size.Width - 1, 2 * size.Width + 1);
                Assert.InRange(e.Height, 2 * size.Height - 1, 2 * size.Height + 1);
                Assert.InRange(w.LabelDesignerArea.Width, 2 * surface.Width - 1, 2 * surface.Width + 1);
                // Unit size and position are compared exactly, because zoom may change only
                // pixels.
                Assert.Equal(unitSize, e.SizeInUnit);
                Assert.Equal(unitLocation, new PointF(e.LeftPosition, e.TopPosition));
            }
            finally
            {
                // Reset even when an assertion fails, since ZoomFactor is static.
                ForLabDesigner.ZoomFactor = 100;
            }
        }

        [Fact]
        public void NumberSequenceCommandSetsTheSequenceOfTheSelectedBarcode()
        {
            ForLabDesigner w = NewWindow();
            ToolStripItem command = ((ToolStripMenuItem)Command(w, "dataToolStripMenuItem")).DropDownItems["numberSequenceToolStripMenuItem"];
            // Disabled while the design has no barcode.
            Assert.False(command.Enabled);
            Command(w, "barcodeToolStripButton").PerformClick();
            ControlProxyBarcode proxy = (ControlProxyBarcode)w.propertyGrid.SelectedObject;
            // This column name makes the barcode take its data from the number sequence.
            proxy.DatabaseColumnName = ">Number Sequence<";

            // The dialog is modal: a timer fills it in and presses OK as a user would.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Polls until the dialog is open; ShowDialog keeps pumping messages, so this
                // WinForms Timer fires while the PerformClick below is blocked.
                Form dlg = Application.OpenForms.OfType<NumSequenceSelector>().FirstOrDefault();
                if (dlg == null) { return; }
                // Stopped first, so a later tick cannot fill in another dialog.
                timer.Stop();
                ((NumericUpDown)dlg.Controls.Find("numericUpDownStart", true)[0]).Value = 5;
                ((NumericUpDown)dlg.Controls.Find("numericUpDownStop", true)[0]).Value = 7;
                ((RadioButton)dlg.Controls.Find("radioButtonIncreasing", true)[0]).Checked = true;
                ((NumericUpDown)dlg.Controls.Find("numericUpDownLabels", true)[0]).Value = 10;
                ((Button)dlg.Controls.Find("buttonOK", true)[0]).PerformClick();
            };
            timer.Start();
            Assert.True(command.Enabled);
            command.PerformClick();

            // The label count typed into the dialog becomes the design's high value.
            Assert.Equal(10, w.LabelDesignerArea.labDes.SequenceHighValue);
            Assert.True(w.LabelDesignerArea.labDes.Changed);
            // Four values from 5 to 7, increasing: 5, 6, 7, then the sequence starts over at 5.
            Assert.Equal(new float[] { 5, 6, 7, 5 }, w.LabelDesignerArea.labDes.databaseLink.GetSequenceArray(proxy, 4));
        }
    }
}
