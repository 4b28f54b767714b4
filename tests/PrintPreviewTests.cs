/*
 * Renders print preview pages into 300 dpi bitmaps and checks them by scanning each label's
 * barcode with ZXing. It covers a plain design, a number sequence, an ODBC data source and the
 * current date and time, and it also checks label placement and preview zoom. NewDesign builds a 3
 * × 8 Letter design attached to the shared ForLabDesigner.frm, and Open creates the dialog and
 * runs its private Load handler by reflection. DrawPage calls the private page painter, and
 * ScanLabels cuts each label out of the page using CalculateDrawingRectangle, whose hundredths of
 * an inch are scaled by 3 to reach pixels. Expected pads the known leading values with nulls up to
 * the 24 labels of a page.
 */
using System.Data.Odbc;
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ObteDex.Printing;
using Xunit;

namespace ObteDex.Tests
{
    public class PrintPreviewTests
    {
        /// <summary>
        /// Flags for the dialog's private instance members, which are reached by reflection.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>A design of 3 x 8 labels of 2.63 x 1 in on a Letter page, joined to the main window.</summary>
        static BdocLabelDesign NewDesign(Enums.MeasurementUnit pUnit = Enums.MeasurementUnit.Inch)
        {
            // As Program.Main does: the OLE DB stand-in, so that DatabaseWorker can be built.
            System.Type.GetType("ObteDex.Stubs.OleDbStandInFactory, OleDbStandIn")?.GetMethod("Register").Invoke(null, null);
            // The static Graphics is taken from a 1 × 1 bitmap, not from a window.
            ForLabDesigner.mGraphics = Graphics.FromImage(new Bitmap(1, 1));
            // The main window is built once and shared by all tests here; each design replaces its
            // surface.
            if (ForLabDesigner.frm == null)
                ForLabDesigner.frm = new ForLabDesigner();
            // 252 × 96 pixels is the 2.63 × 1 in label at 96 dpi: 2.63 × 96 = 252.48 → 252.
            var area = new GUIDesigner { Size = new Size(252, 96) };
            ForLabDesigner.frm.LabelDesignerArea = area;
            // k gives the same sheet in millimetres when asked, e.g. 2.63 × 25.4 = 66.802 mm.
            double k = pUnit == Enums.MeasurementUnit.Inch ? 1 : 25.4;
            var design = new BdocLabelDesign
            {
                documentSettings = new DocumentSettings(0, 0, pUnit, 8.5 * k, 11 * k, 0.5 * k, 0.5 * k, 0.19 * k,
                                                        0.19 * k, 2.63 * k, 1 * k, 8, 3, Enums.Orientation.Portrait)
            };
            // Static, so it is set to the design's unit in case an earlier test left the other
            // one.
            DocumentSettings.ActiveMeasurementUnit = pUnit;
            // Init joins the design to the window and surface before the grip handles are added,
            // and the surface then points back to the design.
            design.Init(ForLabDesigner.frm, area);
            design.AddGripHandles();
            area.labDes = design;
            return design;
        }

        static ControlProxyBarcode AddCode39(BdocLabelDesign pDesign, string pColumn)
        {
            // AddElement returns the new element, and the proxy wraps it so its properties can be
            // set as the grid sets them.
            var bar = new ControlProxyBarcode(pDesign.AddElement(Enums.LabelElement.Barcode));
            bar.BarcodeSimbology = Enums.BarcodeStyle.CODE39;
            bar.BackColor = Color.White;
            // Positions and size are in inches: the code spans 0.1 to 2.5 across and 0.35 to 0.95
            // down, inside the 2.63 × 1 in label.
            bar.LeftPosition = 0.1f;
            bar.TopPosition = 0.35f;
            bar.ElementSize = new SizeF(2.4f, 0.6f);
            bar.DatabaseColumnName = pColumn;
            bar.Text = "ABC123";
            return bar;
        }

        /// <summary>The dialog as the main window opens it, after its Load.</summary>
        static BarcodePrintPreviewDialog Open(BdocLabelDesign pDesign)
        {
            // LabelDesign is set before the Load handler runs; the form itself is never shown.
            var dialog = new BarcodePrintPreviewDialog { LabelDesign = pDesign };
            typeof(BarcodePrintPreviewDialog).GetMethod("BarcodePrintPreviewDialog_Load", Private)
                .Invoke(dialog, new object[] { dialog, System.EventArgs.Empty });
            return dialog;
        }

        /// <summary>Draws a page the way the preview panel does, at 300 dpi.</summary>
        static Bitmap DrawPage(BarcodePrintPreviewDialog pDialog, int pPage)
        {
            // Letter at 300 dpi: 8.5 × 300 = 2550 by 11 × 300 = 3300 pixels.
            var page = new Bitmap(2550, 3300);
            // The Graphics made from this bitmap reports 300 dpi to the painter.
            page.SetResolution(300, 300);
            using (Graphics g = Graphics.FromImage(page))
            {
                g.Clear(Color.White);
                // The third argument "Panel" is the one the preview panel passes.
                typeof(BarcodePrintPreviewDialog).GetMethod("DrawPage", Private)
                    .Invoke(pDialog, new object[] { g, pPage, "Panel" });
            }
            return page;
        }

        /// <summary>The Code 39 value scanned from each of the 24 labels of a page, null where there is none.</summary>
        static string[] ScanLabels(BarcodePrintPreviewDialog pDialog, Bitmap pPage)
        {
            var reader = new ZXing.BarcodeReader();
            // Allowing only Code 39 and setting TryHarder makes a read of a small crop more
            // dependable.
            reader.Options.PossibleFormats = new[] { ZXing.BarcodeFormat.CODE_39 };
            reader.Options.TryHarder = true;
            var values = new string[24];
            for (int i = 0; i < 24; i++)
            {
                // Labels are numbered from 1, and the rectangle is in hundredths of an inch.
                Rectangle r = pDialog.CalculateDrawingRectangle(i + 1);
                // Multiplying by 3 turns hundredths of an inch into 300 dpi pixels, e.g. label 6
                // at (569, 179) starts at pixel (1707, 537); Clone throws if the crop leaves the
                // page.
                using (Bitmap label = pPage.Clone(new Rectangle(r.X * 3, r.Y * 3, r.Width * 3, r.Height * 3), pPage.PixelFormat))
                {
                    ZXing.Result result = reader.Decode(label);
                    // Decode gives null where no Code 39 is found, which is what the tests expect
                    // for empty labels.
                    values[i] = result == null ? null : result.Text;
                }
            }
            return values;
        }

        static string[] Expected(params string[] pFirst)
        {
            var values = new string[24];
            // Values fill labels from 1 on; the rest stay null.
            pFirst.CopyTo(values, 0);
            return values;
        }

        [Fact]
        public void PlainDesignDrawsTheTextAndBarcodeOfAll24Labels()
        {
            BdocLabelDesign design = NewDesign();
            var text = new ControlProxyText(design.AddElement(Enums.LabelElement.Text));
            text.Text = "HELLO";
            text.LeftPosition = 0.1f;
            text.TopPosition = 0.05f;
            text.ElementSize = new SizeF(2f, 0.25f);
            // With no column, the barcode draws its own Text on every label.
            AddCode39(design, "");

            using (BarcodePrintPreviewDialog dialog = Open(design))
            using (Bitmap page = DrawPage(dialog, 1))
            {
                Assert.Equal(Expected("ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123",
                                      "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123",
                                      "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123", "ABC123"),
                             ScanLabels(dialog, page));
                for (int i = 1; i <= 24; i++)
                {
                    // Black text pixels in the text element's band of every label.
                    Rectangle r = dialog.CalculateDrawingRectangle(i);
                    bool ink = false;
                    // The band 0.08–0.28 in down and 0.10–1.10 in across lies inside the text
                    // element; a pixel below brightness 0.2 counts as ink, and the loops stop at
                    // the first one.
                    for (int y = (r.Y + 8) * 3; y < (r.Y + 28) * 3 && !ink; y++)
                        for (int x = (r.X + 10) * 3; x < (r.X + 110) * 3 && !ink; x++)
                            ink = page.GetPixel(x, y).GetBrightness() < 0.2f;
                    Assert.True(ink, "no text on label " + i);
                }
                // Without data or a sequence there is only page 1.
                Assert.True(dialog.DoesPageExist(1));
                Assert.False(dialog.DoesPageExist(2));
            }
        }

        [Fact]
        public void NumberSequencePagesHoldItsValuesInOrderAndEndWhereItEnds()
        {
            BdocLabelDesign design = NewDesign();
            ControlProxyBarcode bar = AddCode39(design, ">Number Sequence<");
            bar.Start = 1;
            bar.Stop = 30;
            bar.SequenceIncreasingDirection = true;
            // The high value is the label count, here one label per value, so 30 labels take 24 on
            // page 1 and 6 on page 2.
            design.SequenceHighValue = 30;

            using (BarcodePrintPreviewDialog dialog = Open(design))
            {
                using (Bitmap page = DrawPage(dialog, 1))
                    Assert.Equal(Expected("1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "13", "14", "15",
                                          "16", "17", "18", "19", "20", "21", "22", "23", "24"), ScanLabels(dialog, page));
                using (Bitmap page = DrawPage(dialog, 2))
                    Assert.Equal(Expected("25", "26", "27", "28", "29", "30"), ScanLabels(dialog, page));
                Assert.True(dialog.DoesPageExist(2));
                Assert.False(dialog.DoesPageExist(3));
            }
        }

        [Fact]
        public void DataSourcePageHoldsOneLabelPerRow()
        {
            // A unique name in the temp folder keeps runs from sharing a database.
            string file = Path.Combine(Path.GetTempPath(), "obtedex-print-" + System.Guid.NewGuid() + ".db");
            // The ODBC connection string names the SQLite3 driver and the database file.
            string connection = "Driver=SQLite3;Database=" + file;
            using (var c = new OdbcConnection(connection))
            {
                c.Open();
                new OdbcCommand("CREATE TABLE items (code TEXT, price REAL)", c).ExecuteNonQuery();
                foreach (string code in new[] { "A1", "B2", "C3", "D4", "E5" })
                {
                    var insert = new OdbcCommand("INSERT INTO items (code, price) VALUES (?, ?)", c);
                    insert.Parameters.AddWithValue("code", code);
                    // The price is the code's digit plus 0.5: for A1, '1' − '0' + 0.5 = 1.5.
                    insert.Parameters.AddWithValue("price", code[1] - '0' + 0.5);
                    insert.ExecuteNonQuery();
                }
            }
            BdocLabelDesign design = NewDesign();
            design.databaseLink.ConnString = connection;
            // The connection string is used as entered, with table items, and the link is switched
            // on last.
            design.databaseLink.SelectedDatabaseType = Enums.SelectedDatabaseType.ManualyEnteredString;
            design.databaseLink.SelectedTable = "items";
            design.databaseLink.HasDatabaseLink = true;
            ControlProxyBarcode bar = AddCode39(design, "code");

            using (BarcodePrintPreviewDialog dialog = Open(design))
            {
                using (Bitmap page = DrawPage(dialog, 1))
                    Assert.Equal(Expected("A1", "B2", "C3", "D4", "E5"), ScanLabels(dialog, page));
                Assert.False(dialog.DoesPageExist(2));

                // Numbers take the separator the user has set, and the user's settings stay.
                AppSettings settings = ForLabDesigner.frm.mAppSettings;
                settings.NumberFormat = "0.000";
                settings.NumberDecimalSeparator = "-";
                bar.DatabaseColumnName = "price";
                using (Bitmap page = DrawPage(dialog, 1))
                    Assert.Equal(Expected("1-5", "2-5", "3-5", "4-5", "5-5"), ScanLabels(dialog, page));
                // Drawing leaves the user's format in the settings unchanged.
                Assert.Equal("0.000", settings.NumberFormat);
                // A fresh AppSettings undoes these changes for later tests, which share frm.
                ForLabDesigner.frm.mAppSettings = new AppSettings();
            }
            File.Delete(file);
        }

        [Fact]
        public void CurrentDateTimeIsDrawnInTheFullPatternOfTheCulture()
        {
            BdocLabelDesign design = NewDesign();
            // One label across the page, so that the long date makes a readable Code 128.
            design.documentSettings = new DocumentSettings(0, 0, Enums.MeasurementUnit.Inch, 8.5, 11, 0.5, 0.5, 0.25, 0.25,
                                                           8, 1, 1, 1, Enums.Orientation.Portrait);
            ControlProxyBarcode bar = AddCode39(design, ">Current DateTime<");
            bar.BarcodeSimbology = Enums.BarcodeStyle.CODE128;
            // 7.8 in wide, starting 0.1 in into the 8 in label.
            bar.ElementSize = new SizeF(7.8f, 0.6f);

            using (BarcodePrintPreviewDialog dialog = Open(design))
            using (Bitmap page = DrawPage(dialog, 1))
            {
                var reader = new ZXing.BarcodeReader();
                reader.Options.PossibleFormats = new[] { ZXing.BarcodeFormat.CODE_128 };
                reader.Options.TryHarder = true;
                DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
                // The whole page holds a single barcode and is decoded at once; ParseExact throws
                // unless the text follows the culture's full pattern exactly.
                DateTime drawn = DateTime.ParseExact(reader.Decode(page).Text, format.FullDateTimePattern, format);
                // The drawn time must lie within one minute before now; a time after now gives a
                // negative difference and fails.
                Assert.InRange((DateTime.Now - drawn).TotalMinutes, 0, 1);
            }
        }

        [Fact]
        public void MillimetreDesignLaysOutLabelsAsInInches()
        {
            using (BarcodePrintPreviewDialog inch = Open(NewDesign()))
            using (BarcodePrintPreviewDialog mm = Open(NewDesign(Enums.MeasurementUnit.Milimeter)))
            {
                // Label 6 is column 3 of row 2. The gaps share what the labels and margins leave:
                // (8.5 - 0.38 - 3 * 2.63) / 2 = 0.12 in across and (11 - 1 - 8) / 7 = 0.29 in down,
                // so it starts at 0.19 + 2 * (2.63 + 0.12) = 5.69 in and 0.5 + 1 + 0.29 = 1.79 in.
                Assert.Equal(new Rectangle(569, 179, 263, 100), inch.CalculateDrawingRectangle(6));
                // The same sheet in millimetres is converted to inches first; the gaps, rounded
                // to 0.01 in after the conversion, may move a label by a few hundredths.
                Rectangle r = mm.CalculateDrawingRectangle(6);
                Assert.InRange(r.X, 566, 572);
                Assert.InRange(r.Y, 176, 182);
                // The gap rounding moves labels but does not resize them: 263 × 100 is 2.63 × 1
                // in.
                Assert.Equal(new Size(263, 100), r.Size);
            }
        }

        [Fact]
        public void ZoomScalesThePaper()
        {
            using (BarcodePrintPreviewDialog dialog = Open(NewDesign()))
            {
                // paperPanel and zoomFactorComboBox are private fields, read by reflection.
                var paper = (Panel)typeof(BarcodePrintPreviewDialog).GetField("paperPanel", Private).GetValue(dialog);
                var zoom = (ToolStripComboBox)typeof(BarcodePrintPreviewDialog).GetField("zoomFactorComboBox", Private).GetValue(dialog);
                Size at100 = paper.Size;
                zoom.SelectedItem = "200%";
                // At 200% both sides double exactly, with no rounding slack.
                Assert.Equal(new Size(at100.Width * 2, at100.Height * 2), paper.Size);
            }
        }
    }
}
