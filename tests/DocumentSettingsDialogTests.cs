/*
 * Drives the page setup dialog through its own controls and checks several behaviours: how it
 * lists page groups and entries, fills the length fields, converts units, moves to custom entries
 * on an edit and hands back settings. Each test opens a fresh dialog with Open, which stores it in
 * mDialog for the helpers. C finds a control by name anywhere in the dialog, Choose and Type act
 * as a user would, and Field and AllFields read the shown text back. All tests read the
 * PagesList.dat beside the test binary, except one that writes an altered copy into a temporary
 * folder. One test calls CommonUtility.LoadFileToDictionary directly on a small file.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ObteDex;
using ObteDex.Utility;
using Xunit;

namespace ObteDex.Tests
{
    public class DocumentSettingsDialogTests
    {
        /// <summary>
        /// The dialog under test, replaced by every call to Open; all helpers below read it, so
        /// Open must run first in each test.
        /// </summary>
        private DocumentSettingsDialog mDialog;

        // The dialog reads PagesList.dat from the working directory, as the program does when
        // started beside its files; Load fills the lists, and Page Setup hands in the design's settings.
        private void Open(DocumentSettings pSettings = null, string pDir = null)
        {
            // CurrentDirectory is process-wide, so every Open sets it again rather than relying on
            // the value an earlier test left.
            Environment.CurrentDirectory = pDir ?? AppDomain.CurrentDomain.BaseDirectory;
            mDialog = new DocumentSettingsDialog(new AppSettings());
            // Set before Show, so that the settings are already in place when Show raises Load.
            mDialog.SelectedDocumentSettings = pSettings;
            mDialog.Show();
        }

        private T C<T>(string pName) where T : Control
        {
            // Find with true also searches nested containers; Single throws when the name matches
            // no control or more than one, so a renamed control fails here and not later.
            return (T)mDialog.Controls.Find(pName, true).Single();
        }

        private static string[] Texts(ListBox pList)
        {
            // Items are compared by their ToString text, which is the caption the list shows.
            return pList.Items.Cast<object>().Select(p => p.ToString()).ToArray();
        }

        private static int SelectedId(ListBox pList)
        {
            // SelectedItem is a DisplayItem wrapping the entry; the casts throw when nothing is
            // selected, so tests call this only where a selection is expected.
            return ((DocumentSettingsListItem)((DisplayItem)pList.SelectedItem).Value).Id;
        }

        private void Choose(string pList, string pText)
        {
            ListBox list = C<ListBox>(pList);
            // IndexOf gives -1 for a text the list lacks, which clears the selection instead of
            // throwing.
            list.SelectedIndex = Array.IndexOf(Texts(list), pText);
        }

        private string Field(string pName)
        {
            return C<Control>(pName).Text;
        }

        /// <summary>
        /// Mimics typing and tabbing out: focus goes to the box, the text is set, then focus moves
        /// to OK so the box loses focus as after a real edit.
        /// </summary>
        private void Type(string pName, string pText)
        {
            TextBox box = C<TextBox>(pName);
            mDialog.ActiveControl = box;
            box.Text = pText;
            // Setting Text from code clears Modified, so the flag is raised afterwards to make the
            // change count as typed.
            box.Modified = true;
            mDialog.ActiveControl = C<Button>("okButton");
        }

        [Fact]
        public void ShippedListsShowGroupsEntriesAndLaidOutControls()
        {
            Open();
            // The whole first list in its shown order, headings included.
            Assert.Equal(new[] { "Custom", "Standard pages", "A4 (210 × 297) mm", "Letter (8.5 × 11) inch",
                                 "Label stocks", "Label stocks on A4 (mm)", "Label stocks on Letter (inch)" },
                         Texts(C<ListBox>("standardsOrPagesListBox")));

            // A heading cannot be chosen; a standard page opens on its default grid 334.
            Choose("standardsOrPagesListBox", "Standard pages");
            // The dialog turns the selection of a heading back to -1, so no page is chosen.
            Assert.Equal(-1, C<ListBox>("standardsOrPagesListBox").SelectedIndex);
            Choose("standardsOrPagesListBox", "A4 (210 × 297) mm");
            ListBox entries = C<ListBox>("predefinedPagesListBox");
            Assert.Equal(new[] { "3 across x 8 down", "2 across x 7 down" }, Texts(entries));
            Assert.Equal(334, SelectedId(entries));
            // 37.12 matches 297 mm shared by 8 rows, 37.125, shown with two decimals.
            Assert.Equal("37.12", Field("labelHeightTextBox"));

            Choose("standardsOrPagesListBox", "Custom");
            // Custom is a selectable group and opens on entry 999 instead of 334.
            Assert.Equal(999, SelectedId(entries));

            // Every control of the resources has a place inside the dialog, every label a caption.
            foreach (Control c in mDialog.Controls)
            {
                // Only the dialog's top-level controls are checked: each needs a non-zero size and
                // must lie wholly inside the client area, and the control's name is the failure
                // message.
                Assert.True(c.Width > 0 && c.Height > 0 && mDialog.ClientRectangle.Contains(c.Bounds), c.Name);
                if (c is Label || c is Button)
                {
                    Assert.NotEqual("", c.Text);
                }
            }
            mDialog.Close();
        }

        [Fact]
        public void ChoosingStockFillsFieldsInPreferredUnit()
        {
            Open();
            Choose("standardsOrPagesListBox", "Label stocks on A4 (mm)");
            Assert.Equal(1001, SelectedId(C<ListBox>("predefinedPagesListBox")));
            // The fields in AllFields order. The heights agree: 297 − 4.5 − 4.5 = 288 = 8 rows ×
            // 36.
            Assert.Equal(new[] { "210", "297", "4.5", "4.5", "0", "0", "70", "36", "8", "3" }, AllFields());

            // An inch stock is shown in millimetres, the unit of the settings.
            Choose("standardsOrPagesListBox", "Label stocks on Letter (inch)");
            Assert.True(C<RadioButton>("mmMeasurementUnitRadioButton").Checked);
            // Each length is the inch value times 25.4 rounded to two decimals, e.g. 215.9 = 8.5 ×
            // 25.4 and 279.4 = 11 × 25.4; rows and columns stay counts.
            Assert.Equal(new[] { "215.9", "279.4", "12.7", "12.7", "4.76", "4.76", "66.68", "25.4", "10", "3" }, AllFields());
            mDialog.Close();
        }

        [Fact]
        public void InchDesignReopensInInchesAndTakesTypedLengthsInInches()
        {
            Open();
            Choose("standardsOrPagesListBox", "Label stocks on Letter (inch)");
            Choose("predefinedPagesListBox", "Shipping labels 2 x 5");
            // OK on an untouched stock hands back its settings, still in inches, which the rest of
            // the test reopens.
            C<Button>("okButton").PerformClick();
            DocumentSettings stock = mDialog.SelectedDocumentSettings;
            mDialog.Close();

            // Cancel leaves the settings handed in as they were.
            Open(stock);
            // Both the unit and the orientation are changed, so that Cancel is shown to undo
            // neither in the object handed in.
            C<RadioButton>("mmMeasurementUnitRadioButton").Checked = true;
            C<ComboBox>("paperOrientationComboBox").SelectedIndex = 1;
            C<Button>("cancelButton").PerformClick();
            mDialog.Close();
            Assert.Equal(Enums.MeasurementUnit.Inch, stock.MeasurementUnit);
            Assert.Equal(Enums.Orientation.Portrait, stock.Orientation);

            // A clone is handed in so that the edits below cannot reach stock.
            Open(ObjectCopier.Clone(stock));
            Assert.True(C<RadioButton>("inMeasurementUnitRadioButton").Checked);
            TextBox height = C<TextBox>("labelHeightTextBox");
            mDialog.ActiveControl = height;
            height.Text = "1.5";
            height.Modified = true;
            // The same steps as Type, but focus leaves for the width box instead of OK.
            mDialog.ActiveControl = C<TextBox>("labelWidthTextBox");
            C<Button>("okButton").PerformClick();
            Assert.Equal(Enums.MeasurementUnit.Inch, mDialog.SelectedDocumentSettings.MeasurementUnit);
            // The untouched width keeps its inch value 4, and the typed 1.5 is stored as 1.5 in,
            // not taken as millimetres.
            Assert.Equal(4, mDialog.SelectedDocumentSettings.LabelWidth);
            Assert.Equal(1.5, mDialog.SelectedDocumentSettings.LabelHeight);
            mDialog.Close();
        }

        [Fact]
        public void PageListReaderSkipsCommentsSplitsAtFirstSeparatorAndKeepsFirstDuplicate()
        {
            string file = System.IO.Path.GetTempFileName();
            // The lines are a comment, an indented line starting with #, a value holding a second
            // '=', a duplicate key, a line without separator, and one split only by ::.
            System.IO.File.WriteAllLines(file, new[] { "# a=comment", "  # b=data", "a=b=c", "a=second", "no separator", "c::d" });
            var read = CommonUtility.LoadFileToDictionary(file, null, true, false, null);
            // With null for the separator the lines still split at '='. Only a and "  # b" remain:
            // the first line is skipped, the duplicate a=second is dropped, and the last two have
            // no '='.
            Assert.Equal(2, read.Count);
            Assert.Equal("b=c", read["a"]);
            // The # marks a comment only at the very start of a line; leading spaces make the line
            // data, and the key keeps its spaces.
            Assert.Equal("data", read["  # b"]);

            var swapped = CommonUtility.LoadFileToDictionary(file, "=", false, true, "#");
            // With the fourth argument true the pair is swapped, so the value b=c becomes the key
            // and a its value.
            Assert.Equal("a", swapped["b=c"]);

            // A two-character separator splits c::d into c and d.
            Assert.Equal("d", CommonUtility.LoadFileToDictionary(file, "::", true, false, null)["c"]);
        }

        [Fact]
        public void PageSetupInCommaCultureReadsItsFieldsBackAsFilled()
        {
            Open();
            Choose("standardsOrPagesListBox", "Label stocks on A4 (mm)");
            C<Button>("okButton").PerformClick();
            DocumentSettings stock = mDialog.SelectedDocumentSettings;
            mDialog.Close();
            // Both cultures belong to the test thread; they are saved here and restored in finally
            // so that de-DE cannot leak into later tests.
            var culture = CultureInfo.CurrentCulture;
            var uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                // de-DE writes decimals with a comma, so the filled fields must be parsed in that
                // format and not read as 45 or rejected.
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
                Open(stock);
                Type("pageWidthTextBox", "200");
                C<Button>("okButton").PerformClick();
                // After an edit elsewhere, OK must still give back the untouched top margin as
                // 4.5.
                Assert.Equal(4.5, mDialog.SelectedDocumentSettings.TopMargin);
                mDialog.Close();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void EditInGroupWithoutDefaultEntryIsIgnored()
        {
            // A list whose Letter page lacks the default grid 334 leaves the second list unselected.
            string dir = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).FullName;
            // The shipped file is copied into a fresh folder with one entry changed from 334 to
            // 336, leaving the shipped file as it is.
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "PagesList.dat"),
                System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PagesList.dat")).Replace("Id.221=334", "Id.221=336"));
            Open(null, dir);
            Choose("standardsOrPagesListBox", "Letter (8.5 × 11) inch");
            // With no default entry to select, the second list has no selection.
            Assert.Null(C<ListBox>("predefinedPagesListBox").SelectedItem);
            Type("pageWidthTextBox", "8");
            // The edit neither throws nor is overwritten: the box keeps 8.
            Assert.Equal("8", Field("pageWidthTextBox"));
            mDialog.Close();
        }

        /// <summary>
        /// Field texts in the order the tests compare them: page size, the margins top, bottom,
        /// left and right, label size, then the row and column counts from the up-down controls.
        /// </summary>
        private string[] AllFields()
        {
            return new[] { "pageWidthTextBox", "pageHeightTextBox", "topMarginTextBox", "bottomMarginTextBox",
                           "leftMarginTextBox", "rightMarginTextBox", "labelWidthTextBox", "labelHeightTextBox",
                           "labelRowsUpDown", "labelColumnsUpDown" }.Select(Field).ToArray();
        }

        [Fact]
        public void EditingFieldsSwitchesToCustomEntries()
        {
            Open();
            ListBox groups = C<ListBox>("standardsOrPagesListBox");
            ListBox entries = C<ListBox>("predefinedPagesListBox");

            // A page width typed into a standard page moves to the custom group, same grid.
            Choose("standardsOrPagesListBox", "A4 (210 × 297) mm");
            TextBox width = C<TextBox>("pageWidthTextBox");
            mDialog.ActiveControl = width;
            width.Text = "200";
            width.Modified = true;
            // Moving focus to the height box ends the width edit.
            mDialog.ActiveControl = C<TextBox>("pageHeightTextBox");
            // 98 is the Id of the custom group the edit moves to, and the grid entry 334 is kept.
            Assert.Equal(98, SelectedId(groups));
            Assert.Equal(334, SelectedId(entries));
            Assert.Equal("200", width.Text);
            // The label width follows the new page width: 200 / 3 = 66.666…, shown as 66.67.
            Assert.Equal("66.67", Field("labelWidthTextBox"));

            // Any edit of a label stock moves to the custom entry 999.
            Choose("standardsOrPagesListBox", "Label stocks on A4 (mm)");
            // An up-down control needs no change of focus; setting Value alone is enough for the
            // move to the custom entry.
            C<NumericUpDown>("labelRowsUpDown").Value = 9;
            Assert.Equal(98, SelectedId(groups));
            Assert.Equal(999, SelectedId(entries));
            // The 288 mm between the 4.5 mm margins is now shared by 9 rows: 288 / 9 = 32.
            Assert.Equal("32", Field("labelHeightTextBox"));
            mDialog.Close();
        }

        [Fact]
        public void UnitToggleConvertsAllLengths()
        {
            Open();
            Choose("standardsOrPagesListBox", "Label stocks on A4 (mm)");
            C<RadioButton>("inMeasurementUnitRadioButton").Checked = true;
            // Each length becomes millimetres / 25.4 to four decimals, e.g. 210 → 8.2677 and 36 →
            // 1.4173; the counts are left alone.
            Assert.Equal(new[] { "8.2677", "11.6929", "0.1772", "0.1772", "0", "0", "2.7559", "1.4173", "8", "3" }, AllFields());

            C<RadioButton>("mmMeasurementUnitRadioButton").Checked = true;
            // Switching back gives the original millimetre texts exactly, so the round trip loses
            // nothing at the shown precision.
            Assert.Equal(new[] { "210", "297", "4.5", "4.5", "0", "0", "70", "36", "8", "3" }, AllFields());
            mDialog.Close();
        }
    }
}
