/*
 * The main window makes, opens, saves, lays out and edits one label design at a time. A design
 * (BdocLabelDesign) lives on a GUIDesigner surface hosted in panelDesignHost. SetUpDesignSurface
 * replaces that surface whenever a design is made or opened, and LayOutDesign turns the label's
 * and elements' unit values into pixels at the screen DPI and ZoomFactor. Commands act through the
 * property grid: its SelectedObject is either a ControlProxyBase for the selected element or a
 * ControlProxyGUIDesigner for the label, and copy, cut, delete and number sequence read it. Copy
 * and paste round-trip an element through a DataContractSerializer, and printing hands the design
 * to BarcodePrintPreviewDialog.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using log4net;
using ObteDex.Printing;

namespace ObteDex
{
    /// <summary>
    /// The main window: the design surface of the open label design, the property grid and the
    /// commands. Elements, proxies and the printing code reach it through the statics, so frm is
    /// set before any GUIDesigner is made and mGraphics before any element.
    /// </summary>
    public class ForLabDesigner : Form
    {
        private static readonly ILog log = LogManager.GetLogger("ForLabDesigner");

        /// <summary>
        /// Assigned by each constructor call, so it always points at the window built last.
        /// </summary>
        public static ForLabDesigner frm;
        /// <summary>
        /// Zoom of the design surface in percent; 100 is 1:1.
        /// </summary>
        public static float ZoomFactor = 100;
        /// <summary>
        /// Screen graphics, read for the screen's DPI.
        /// </summary>
        public static Graphics mGraphics;
        /// <summary>
        /// True while unit values are pushed into the pixel Size and Location of elements.
        /// </summary>
        public static bool SizeSetPropertyBox;

        /// <summary>
        /// The surface of the open design; null until a design is made or opened.
        /// </summary>
        public GUIDesigner LabelDesignerArea;
        /// <summary>
        /// Read by the constructor for the logging switches and handed to both document settings
        /// dialogs.
        /// </summary>
        public AppSettings mAppSettings = new AppSettings();
        private LogConfigurator mLogConfigurator;
        /// <summary>
        /// The element that Copy or Cut took, written as its data contract; Paste reads a new
        /// element from it each time.
        /// </summary>
        private byte[] mCopiedElement;
        /// <summary>
        /// One serializer is shared by Copy and Paste. It is typed to ControlProxyBase, so writing
        /// a derived proxy depends on that type being known to the serializer.
        /// </summary>
        private static DataContractSerializer mElementSerializer = new DataContractSerializer(typeof(ControlProxyBase));
        /// <summary>
        /// The file of the open design; null until it is saved or when it was made by New.
        /// </summary>
        private string mFileName;
        /// <summary>
        /// Pairs of description and pattern separated by '|'; the first pair is the one selected
        /// when the dialog opens.
        /// </summary>
        private const string DESIGN_FILE_FILTER = "Label designs (*.bdoc)|*.bdoc|All files (*.*)|*.*";

        public ForLabDesigner()
        {
            frm = this;
            // The log file goes into LicenseManagerV1.AppWrittableFolder under
            // CommonApplicationData, and the file and console switches and levels come from
            // mAppSettings.
            mLogConfigurator = new LogConfigurator(log, mAppSettings.FileLogOn, mAppSettings.FileLogLevel,
                mAppSettings.ConsoleLogOn, mAppSettings.ConsoleLogLevel,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LicenseManagerV1.AppWrittableFolder, "ObteDex.log"));

            // InitializeComponent creates the controls that MyInitializeComponent then fills and
            // disables, so the two must run in this order.
            InitializeComponent();
            MyInitializeComponent();
            // Created after the controls exist; no design, and so no element, exists yet at this
            // point.
            mGraphics = this.CreateGraphics();
        }

        /// <summary>
        /// The zoom list and a command for each shape type; nothing is enabled that needs a design.
        /// </summary>
        private void MyInitializeComponent()
        {
            for (int i = 1; i <= 6; i++)
            {
                zoomToolStripComboBox.Items.Add((i * 25f) + "%");
            }
            for (int i = 2; i <= 4; i++)
            {
                zoomToolStripComboBox.Items.Add((i * 100f) + "%");
            }
            zoomToolStripComboBox.SelectedItem = ZoomFactor + "%";

            foreach (Enums.GeometryShape shape in Enum.GetValues(typeof(Enums.GeometryShape)))
            {
                string name = shape.ToString().Replace("GeometryShape", "");
                ToolStripMenuItem menuItem = new ToolStripMenuItem(name);
                menuItem.Tag = shape;
                menuItem.Click += new EventHandler(this.addElement_Click);
                shapeToolStripMenuItem.DropDownItems.Add(menuItem);

                ToolStripMenuItem buttonItem = new ToolStripMenuItem(name);
                buttonItem.Tag = shape;
                buttonItem.Click += new EventHandler(this.addElement_Click);
                shapeToolStripDropDownButton.DropDownItems.Add(buttonItem);
            }

            pasteToolStripButton.Enabled = false;
            pasteToolStripMenuItem.Enabled = false;
            DesignElementSelectionChanged(false);
            EnableDesignCommands(false);
        }

        #region Design surface
        /// <summary>
        /// A new design of the given page and label stock on a fresh surface.
        /// </summary>
        public void NewDesign(DocumentSettings pDocumentSettings)
        {
            BdocLabelDesign labDes = new BdocLabelDesign();
            labDes.documentSettings = pDocumentSettings;
            // A new design has no file, so the first Save goes through Save As.
            mFileName = null;
            SetUpDesignSurface(labDes);
        }

        /// <summary>
        /// Writes the open design with its elements, data source and page settings.
        /// </summary>
        public void SaveDesign(string pFileName)
        {
            // File.Create replaces any existing file of that name.
            using (FileStream stream = File.Create(pFileName))
            {
                // The whole design graph is written: elements, data source link and document
                // settings.
                new DataContractSerializer(typeof(BdocLabelDesign)).WriteObject(stream, LabelDesignerArea.labDes);
            }
            mFileName = pFileName;
            // Reached only when the write succeeded; an exception leaves mFileName and the changed
            // mark as they were.
            LabelDesignerArea.labDes.Changed = false;
        }

        /// <summary>
        /// Reads a design and restores its elements onto a fresh surface, back to front.
        /// </summary>
        public void OpenDesign(string pFileName)
        {
            BdocLabelDesign labDes;
            using (FileStream stream = File.OpenRead(pFileName))
            {
                // If reading or the cast throws, the open design and its surface are left
                // untouched, because the surface is replaced only afterwards.
                labDes = (BdocLabelDesign)new DataContractSerializer(typeof(BdocLabelDesign)).ReadObject(stream);
            }
            // The ProxyElements getter rebuilds its list from the surface: the list that was read is
            // taken before anything reads it.
            List<ControlProxyBase> elements = labDes.GetElements;
            // Set before SetUpDesignSurface, whose call to labDes_DocumentChangedEvent puts this
            // file's name into the title.
            mFileName = pFileName;
            SetUpDesignSurface(labDes);

            // RestoreElement places the elements at 1:1; their unit values are kept and laid out
            // at the zoom afterwards. Each restored element goes to the front, so the one that was
            // furthest back (highest index) comes first.
            SizeSetPropertyBox = true;
            // For example, ControlIndex values 0, 1 and 2 are restored in the order 2, 1, 0, so
            // the element with index 0 ends up in front.
            foreach (ControlProxyBase proxy in elements.OrderByDescending(p => p.ControlIndex))
            {
                labDes.RestoreElement(proxy);
            }
            // Cleared before LayOutDesign, which raises and clears the flag around its own element
            // loop.
            SizeSetPropertyBox = false;
            LayOutDesign();

            // The design opens with no element selected, and the grid shows the label.
            labDes.gripResizer.Remove();
            propertyGrid.SelectedObject = new ControlProxyGUIDesigner(LabelDesignerArea);
            // Cleared last, after the restore and the layout, so a design that was just opened
            // counts as unchanged.
            labDes.Changed = false;
        }

        /// <summary>
        /// Replaces the surface by a new one that shows pLabDes, sized to its label.
        /// </summary>
        private void SetUpDesignSurface(BdocLabelDesign pLabDes)
        {
            // The old surface is taken out of the host and disposed before the new one is added,
            // so the host only ever shows one surface.
            if (LabelDesignerArea != null)
            {
                panelDesignHost.Controls.Remove(LabelDesignerArea);
                LabelDesignerArea.Dispose();
            }
            // Elements turn their unit values into pixels by this unit.
            DocumentSettings.ActiveMeasurementUnit = pLabDes.documentSettings.MeasurementUnit;

            // The 20-pixel offset leaves a margin inside the scrolling host panel.
            LabelDesignerArea = new GUIDesigner();
            LabelDesignerArea.Location = new Point(20, 20);
            LabelDesignerArea.Name = "LabelDesignerArea";
            LabelDesignerArea.labDes = pLabDes;
            // Elements are child controls that get their own mouse events, so this handler sees
            // only clicks on bare label area.
            LabelDesignerArea.MouseDown += new MouseEventHandler(this.LabelDesignerArea_MouseDown);
            pLabDes.DocumentChangedEvent += new EventHandler(this.labDes_DocumentChangedEvent);
            panelDesignHost.Controls.Add(LabelDesignerArea);

            // Init and AddGripHandles run after the surface is in the host and before
            // LayOutDesign, which also moves the resizer's handles.
            pLabDes.Init(this, LabelDesignerArea);
            pLabDes.AddGripHandles();
            LayOutDesign();

            propertyGrid.SelectedObject = new ControlProxyGUIDesigner(LabelDesignerArea);
            DesignElementSelectionChanged(false);
            EnableDesignCommands(true);
            // Called directly so the title is right at once, since no change event has been raised
            // yet.
            labDes_DocumentChangedEvent(pLabDes, EventArgs.Empty);
        }

        /// <summary>
        /// The title names the design's file and marks unsaved changes with a star.
        /// </summary>
        private void labDes_DocumentChangedEvent(object sender, EventArgs e)
        {
            // For example, a changed design saved as tag.bdoc shows "ObteDex - tag.bdoc *", and an
            // unchanged new one shows "ObteDex - Untitled".
            Text = "ObteDex - " + (mFileName == null ? "Untitled" : Path.GetFileName(mFileName))
                + (((BdocLabelDesign)sender).Changed ? " *" : "");
        }

        /// <summary>
        /// Sizes the surface to the label and places every element from its unit values, at the
        /// screen's DPI and ZoomFactor.
        /// </summary>
        private void LayOutDesign()
        {
            DocumentSettings ds = LabelDesignerArea.labDes.documentSettings;
            // For example, a ZoomFactor of 150 gives a scale of 1.5.
            float zoom = ZoomFactor / 100;
            if (ds.MeasurementUnit == Enums.MeasurementUnit.Inch)
            {
                // Each axis is converted with its own DPI, then scaled by the zoom, and Size.Round
                // rounds it to whole pixels.
                LabelDesignerArea.Size = Size.Round(new SizeF(ConversionLib.Inch2HorizontalPixel((float)ds.LabelWidth, mGraphics) * zoom,
                                                              ConversionLib.Inch2VerticalPixel((float)ds.LabelHeight, mGraphics) * zoom));
            }
            else
            {
                // Every unit other than Inch is taken as millimetres here.
                LabelDesignerArea.Size = Size.Round(new SizeF(ConversionLib.Millimeter2HorizontalPixel((float)ds.LabelWidth, mGraphics) * zoom,
                                                              ConversionLib.Millimeter2VerticalPixel((float)ds.LabelHeight, mGraphics) * zoom));
            }

            // Raised only around this loop and cleared right after it, so it covers these
            // assignments and nothing else.
            SizeSetPropertyBox = true;
            foreach (Control c in LabelDesignerArea.Controls)
            {
                // Only ControlOsnova children are laid out; any other control on the surface keeps
                // its place.
                ControlOsnova element = c as ControlOsnova;
                if (element != null)
                {
                    element.Size = Size.Round(ControlOsnova.GetControlDPISize(element));
                    element.Location = Point.Round(ControlOsnova.GetControlDPILocation(element));
                    element.ResetCacheImage();
                }
            }
            SizeSetPropertyBox = false;

            // With no element selected there are no handles to move.
            if (LabelDesignerArea.labDes.gripResizer.Control != null)
            {
                LabelDesignerArea.labDes.gripResizer.MoveHandles(LabelDesignerArea.labDes.gripResizer.Control);
            }
            LabelDesignerArea.Refresh();
        }

        /// <summary>
        /// A click on the label outside every element drops the selection; the grid then shows the
        /// label itself.
        /// </summary>
        private void LabelDesignerArea_MouseDown(object sender, MouseEventArgs e)
        {
            LabelDesignerArea.labDes.gripResizer.Remove();
            propertyGrid.SelectedObject = new ControlProxyGUIDesigner(LabelDesignerArea);
        }

        /// <summary>
        /// Commands that need an open design.
        /// </summary>
        private void EnableDesignCommands(bool pEnabled)
        {
            // Called with false at startup and with true by SetUpDesignSurface; nothing in this
            // class turns the commands off again once a design is open.
            saveToolStripMenuItem.Enabled = pEnabled;
            saveAsToolStripMenuItem.Enabled = pEnabled;
            saveToolStripButton.Enabled = pEnabled;
            pageSetupToolStripMenuItem.Enabled = pEnabled;
            insertToolStripMenuItem.Enabled = pEnabled;
            textToolStripButton.Enabled = pEnabled;
            barcodeToolStripButton.Enabled = pEnabled;
            imageToolStripButton.Enabled = pEnabled;
            shapeToolStripDropDownButton.Enabled = pEnabled;
            zoomToolStripComboBox.Enabled = pEnabled;
            dataSourceToolStripMenuItem.Enabled = pEnabled;
            dataSourceToolStripButton.Enabled = pEnabled;
            printPreviewToolStripMenuItem.Enabled = pEnabled;
            printToolStripMenuItem.Enabled = pEnabled;
            tsPrintPreview.Enabled = pEnabled;
            tsPrint.Enabled = pEnabled;
        }

        /// <summary>
        /// Copy, Cut and Delete act on the selected element, so they follow the selection; Number
        /// Sequence acts on a selected text or barcode.
        /// </summary>
        public void DesignElementSelectionChanged(bool selected)
        {
            // The check reads the grid's current object, so the grid must already show the new
            // selection when this is called.
            numberSequenceToolStripMenuItem.Enabled = selected && (propertyGrid.SelectedObject is ControlProxyText || propertyGrid.SelectedObject is ControlProxyBarcode);
            copyToolStripButton.Enabled = selected;
            copyToolStripMenuItem.Enabled = selected;
            cutToolStripButton.Enabled = selected;
            cutToolStripMenuItem.Enabled = selected;
            deleteToolStripMenuItem.Enabled = selected;
        }
        #endregion

        #region Commands
        private void newToolStripButton_Click(object sender, EventArgs e)
        {
            // OK is accepted only when the dialog also hands back settings, as the check below
            // shows.
            using (DocumentSettingsDialog dlg = new DocumentSettingsDialog(mAppSettings))
            {
                // OK before any stock or page was chosen hands back no settings.
                if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedDocumentSettings != null)
                {
                    NewDesign(dlg.SelectedDocumentSettings);
                }
            }
        }

        private void openToolStripButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = DESIGN_FILE_FILTER;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    OpenDesign(dlg.FileName);
                }
            }
        }

        private void saveToolStripButton_Click(object sender, EventArgs e)
        {
            // A design that has never been saved goes through Save As, which sets mFileName on
            // success.
            if (mFileName == null)
            {
                // Cancelling the Save As dialog saves nothing and leaves mFileName null.
                saveAsToolStripMenuItem_Click(sender, e);
            }
            else
            {
                SaveDesign(mFileName);
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = DESIGN_FILE_FILTER;
                // Appended to a typed name that has no extension.
                dlg.DefaultExt = "bdoc";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    SaveDesign(dlg.FileName);
                }
            }
        }

        private void pageSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (DocumentSettingsDialog dlg = new DocumentSettingsDialog(mAppSettings))
            {
                // The dialog opens on the design's current settings.
                dlg.SelectedDocumentSettings = LabelDesignerArea.labDes.documentSettings;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    DocumentSettings ds = dlg.SelectedDocumentSettings;
                    // The elements hold their values in the design's unit, so the new settings
                    // are taken in that unit too.
                    if (ds.MeasurementUnit != LabelDesignerArea.labDes.documentSettings.MeasurementUnit)
                    {
                        // For example, for a design kept in Millimeter whose dialog came back in
                        // Inch, the settings are toggled once, back to Millimeter.
                        ds.ToggleMeasurementUnit();
                    }
                    LabelDesignerArea.labDes.documentSettings = ds;
                    LayOutDesign();
                    propertyGrid.Refresh();
                    // Any OK of the dialog counts as a change, even if nothing was edited.
                    LabelDesignerArea.labDes.Changed = true;
                }
            }
        }

        /// <summary>
        /// Text, Barcode and Image carry their Enums.LabelElement in Tag, the shape commands their
        /// Enums.GeometryShape; the grid does not offer the shape type, so it is set here.
        /// </summary>
        private void addElement_Click(object sender, EventArgs e)
        {
            // The Tag is set in InitializeComponent for Text, Barcode and Image, and in
            // MyInitializeComponent for every shape command.
            object tag = ((ToolStripItem)sender).Tag;
            ControlOsnova element;
            if (tag is Enums.GeometryShape)
            {
                element = LabelDesignerArea.labDes.AddElement(Enums.LabelElement.GeometryShape);
                element.GeometryShapeType = (Enums.GeometryShape)tag;
                // The shape type is set only after AddElement, so the element is redrawn here.
                element.ResetCacheImage();
                element.Refresh();
            }
            else
            {
                element = LabelDesignerArea.labDes.AddElement((Enums.LabelElement)tag);
            }
            // Selecting the new element makes it the one that the grid and the edit commands act
            // on.
            LabelDesignerArea.labDes.SelectControl(element);
        }

        /// <summary>
        /// From an element's context menu the sender is a MenuItem: that element is selected
        /// first, so the command acts on it.
        /// </summary>
        private void SelectContextMenuElement(object sender)
        {
            // From the toolbar or the menu strip the sender is a ToolStripItem, so the cast gives
            // null and the current selection is used unchanged.
            MenuItem menuItem = sender as MenuItem;
            if (menuItem != null && menuItem.GetContextMenu() != null && menuItem.GetContextMenu().SourceControl is ControlOsnova)
            {
                LabelDesignerArea.labDes.gripResizer.SelectControl(menuItem.GetContextMenu().SourceControl, EventArgs.Empty);
            }
        }

        public void copyToolStripButton_Click(object sender, EventArgs e)
        {
            SelectContextMenuElement(sender);
            // Acts only when the grid holds a ControlProxyBase; otherwise nothing is copied.
            ControlProxyBase proxy = propertyGrid.SelectedObject as ControlProxyBase;
            if (proxy != null)
            {
                CopyElement(proxy);
            }
        }

        private void CopyElement(ControlProxyBase pProxy)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                mElementSerializer.WriteObject(stream, pProxy);
                // A later Copy or Cut replaces these bytes, so only one element is ever held.
                mCopiedElement = stream.ToArray();
            }
            // Paste is enabled from the first copy on; nothing in this class disables it again.
            pasteToolStripButton.Enabled = true;
            pasteToolStripMenuItem.Enabled = true;
        }

        public void cutToolStripButton_Click(object sender, EventArgs e)
        {
            SelectContextMenuElement(sender);
            CutDeleteControl(true);
        }

        public void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectContextMenuElement(sender);
            CutDeleteControl(false);
        }

        /// <summary>
        /// Takes the selected element off the surface; a cut element is kept for Paste.
        /// </summary>
        public void CutDeleteControl(bool cut)
        {
            ControlProxyBase proxy = propertyGrid.SelectedObject as ControlProxyBase;
            if (proxy == null)
            {
                return;
            }
            if (cut)
            {
                // The copy is taken before the control is removed from the surface.
                CopyElement(proxy);
            }
            // The handles are removed first, so none is left around an element that is no longer
            // on the surface.
            LabelDesignerArea.labDes.gripResizer.Remove();
            LabelDesignerArea.Controls.Remove(proxy.Kontrola);
            // With the element gone, the grid falls back to the label itself.
            propertyGrid.SelectedObject = new ControlProxyGUIDesigner(LabelDesignerArea);
            LabelDesignerArea.labDes.Changed = true;
        }

        /// <summary>
        /// RestoreElement's copy branch builds a bare control that keeps only text, font and shape
        /// type, so a pasted barcode, image or star came out empty. The copy is restored like an
        /// opened element instead, from the data contract Copy wrote, and then shifted off the
        /// original as that branch does.
        /// </summary>
        public void pasteToolStripButton_Click(object sender, EventArgs e)
        {
            ControlProxyBase proxy;
            // Reading runs the proxy's position setters, which hand the new control to the
            // resizer; it keeps the selected element, so that SelectControl unhooks that one.
            ControlOsnova selected = LabelDesignerArea.labDes.gripResizer.Control;
            // Paste is enabled only by CopyElement, so mCopiedElement holds bytes whenever this
            // command can run.
            using (MemoryStream stream = new MemoryStream(mCopiedElement))
            {
                proxy = (ControlProxyBase)mElementSerializer.ReadObject(stream);
            }
            // Without this the resizer would keep the freshly read control instead of the element
            // that was selected before.
            LabelDesignerArea.labDes.gripResizer.Control = selected;
            // RestoreElement places the element at 1:1: its unit values are kept and laid out at
            // the zoom afterwards.
            SizeSetPropertyBox = true;
            ControlOsnova element = (ControlOsnova)LabelDesignerArea.labDes.RestoreElement(proxy);
            // Only the size is taken from the unit values here, while the flag is up; the position
            // is adjusted by FixControlPosition.
            element.Size = Size.Round(ControlOsnova.GetControlDPISize(element));
            SizeSetPropertyBox = false;
            BdocLabelDesign.FixControlPosition(ref element);
            // The pasted copy becomes the selected element.
            LabelDesignerArea.labDes.gripResizer.SelectControl(element, EventArgs.Empty);
            LabelDesignerArea.labDes.Changed = true;
        }

        private void zoomToolStripComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items read like "150%"; the digits are the zoom in percent.
            Match zoom = Regex.Match(zoomToolStripComboBox.SelectedItem.ToString(), "[0-9]{1,}");
            ZoomFactor = float.Parse(zoom.Value);
            // MyInitializeComponent selects "100%" before any design exists, so this handler also
            // runs while there is no surface.
            if (LabelDesignerArea != null)
            {
                LayOutDesign();
            }
        }

        private void dataSourceToolStripButton_Click(object sender, EventArgs e)
        {
            // The data source link belongs to the design, so each design keeps its own data
            // source.
            DatabaseWorker databaseLink = LabelDesignerArea.labDes.databaseLink;
            // The table picker is shown only after a source was accepted, and the design is marked
            // changed only when both dialogs return OK.
            if (databaseLink.showDatabaseSelector() == DialogResult.OK)
            {
                if (databaseLink.showDatabaseTableSelector() == DialogResult.OK)
                {
                    LabelDesignerArea.labDes.Changed = true;
                }
            }
        }

        public void tsPrintPreview_Click(object sender, EventArgs e)
        {
            using (BarcodePrintPreviewDialog dlg = new BarcodePrintPreviewDialog())
            {
                dlg.LabelDesign = LabelDesignerArea.labDes;
                dlg.ShowDialog(this);
            }
        }

        /// <summary>
        /// The preview dialog's print path, without showing the dialog: what its Load would set is
        /// set first.
        /// </summary>
        public void tsPrint_Click(object sender, EventArgs e)
        {
            using (BarcodePrintPreviewDialog dlg = new BarcodePrintPreviewDialog())
            {
                dlg.LabelDesign = LabelDesignerArea.labDes;
                // DatabaseBound is set before PopulateBarcodeMap runs, and both are set before the
                // print handler is called.
                dlg.DatabaseBound = dlg.IsDatabaseBound();
                dlg.PopulateBarcodeMap();
                // The print handler runs on a dialog that is never shown, and the dialog is
                // disposed when the using block ends.
                dlg.printToolStripButton_Click(sender, e);
            }
        }

        private void numberSequenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowNumSequenceSelector(this);
        }

        private void helpToolStripButton_Click(object sender, EventArgs e)
        {
            Tools.PokreniLocalHelp("index.html");
        }

        /// <summary>
        /// The number sequence of the selected element: Start, Stop, direction and how many
        /// labels are printed (labDes.SequenceHighValue).
        /// </summary>
        public static void ShowNumSequenceSelector(ForLabDesigner owner)
        {
            // Nothing is shown when the grid holds the label rather than an element proxy.
            ControlProxyBase proxy = owner.propertyGrid.SelectedObject as ControlProxyBase;
            if (proxy == null)
            {
                return;
            }
            // The dialog gets both the proxy and the design, since the number of labels to print
            // is kept on the design.
            using (NumSequenceSelector dlg = new NumSequenceSelector(proxy, owner.LabelDesignerArea.labDes))
            {
                dlg.ShowDialog(owner);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileToolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem pageSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printPreviewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem insertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem textToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem barcodeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem shapeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dataSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem numberSequenceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpIndexToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton newToolStripButton;
        private System.Windows.Forms.ToolStripButton openToolStripButton;
        private System.Windows.Forms.ToolStripButton saveToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton copyToolStripButton;
        private System.Windows.Forms.ToolStripButton cutToolStripButton;
        public System.Windows.Forms.ToolStripButton pasteToolStripButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton textToolStripButton;
        private System.Windows.Forms.ToolStripButton barcodeToolStripButton;
        private System.Windows.Forms.ToolStripButton imageToolStripButton;
        private System.Windows.Forms.ToolStripDropDownButton shapeToolStripDropDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripLabel zoomToolStripLabel;
        private System.Windows.Forms.ToolStripComboBox zoomToolStripComboBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton dataSourceToolStripButton;
        private System.Windows.Forms.ToolStripButton tsPrintPreview;
        private System.Windows.Forms.ToolStripButton tsPrint;
        private System.Windows.Forms.ToolStripButton helpToolStripButton;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.Panel panelDesignHost;
        /// <summary>
        /// Public; the static ShowNumSequenceSelector reads it through owner.
        /// </summary>
        public System.Windows.Forms.PropertyGrid propertyGrid;

        /// <summary>
        /// components stays null here, because InitializeComponent never assigns it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Menu items and toolbar buttons are wired to the same handlers. The shape commands are
        /// added afterwards by MyInitializeComponent, from Enums.GeometryShape.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.pageSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.textToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.barcodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shapeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.numberSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpIndexToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.cutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.pasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.textToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.barcodeToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.imageToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.shapeToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.zoomToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.dataSourceToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tsPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.tsPrint = new System.Windows.Forms.ToolStripButton();
            this.helpToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.panelDesignHost = new System.Windows.Forms.Panel();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.insertToolStripMenuItem,
            this.dataToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.Size = new System.Drawing.Size(1184, 24);
            this.menuStripMain.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.fileToolStripSeparator1,
            this.pageSetupToolStripMenuItem,
            this.printPreviewToolStripMenuItem,
            this.printToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "&New...";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Text = "Save &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // pageSetupToolStripMenuItem
            // 
            this.pageSetupToolStripMenuItem.Name = "pageSetupToolStripMenuItem";
            this.pageSetupToolStripMenuItem.Text = "Page Set&up...";
            this.pageSetupToolStripMenuItem.Click += new System.EventHandler(this.pageSetupToolStripMenuItem_Click);
            // 
            // printPreviewToolStripMenuItem
            // 
            this.printPreviewToolStripMenuItem.Name = "printPreviewToolStripMenuItem";
            this.printPreviewToolStripMenuItem.Text = "Print Pre&view";
            this.printPreviewToolStripMenuItem.Click += new System.EventHandler(this.tsPrintPreview_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Text = "&Print...";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.tsPrint_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Text = "&Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Text = "Cu&t";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripButton_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Text = "&Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripButton_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "&Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // insertToolStripMenuItem
            // 
            this.insertToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.textToolStripMenuItem,
            this.barcodeToolStripMenuItem,
            this.imageToolStripMenuItem,
            this.shapeToolStripMenuItem});
            this.insertToolStripMenuItem.Name = "insertToolStripMenuItem";
            this.insertToolStripMenuItem.Text = "&Insert";
            // 
            // textToolStripMenuItem
            // 
            this.textToolStripMenuItem.Name = "textToolStripMenuItem";
            this.textToolStripMenuItem.Tag = ObteDex.Enums.LabelElement.Text;
            this.textToolStripMenuItem.Text = "&Text";
            this.textToolStripMenuItem.Click += new System.EventHandler(this.addElement_Click);
            // 
            // barcodeToolStripMenuItem
            // 
            this.barcodeToolStripMenuItem.Name = "barcodeToolStripMenuItem";
            this.barcodeToolStripMenuItem.Tag = ObteDex.Enums.LabelElement.Barcode;
            this.barcodeToolStripMenuItem.Text = "&Barcode";
            this.barcodeToolStripMenuItem.Click += new System.EventHandler(this.addElement_Click);
            // 
            // imageToolStripMenuItem
            // 
            this.imageToolStripMenuItem.Name = "imageToolStripMenuItem";
            this.imageToolStripMenuItem.Tag = ObteDex.Enums.LabelElement.Image;
            this.imageToolStripMenuItem.Text = "&Image";
            this.imageToolStripMenuItem.Click += new System.EventHandler(this.addElement_Click);
            // 
            // shapeToolStripMenuItem
            // 
            this.shapeToolStripMenuItem.Name = "shapeToolStripMenuItem";
            this.shapeToolStripMenuItem.Text = "&Shape";
            // 
            // dataToolStripMenuItem
            // 
            this.dataToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dataSourceToolStripMenuItem,
            this.numberSequenceToolStripMenuItem});
            this.dataToolStripMenuItem.Name = "dataToolStripMenuItem";
            this.dataToolStripMenuItem.Text = "&Data";
            // 
            // dataSourceToolStripMenuItem
            // 
            this.dataSourceToolStripMenuItem.Name = "dataSourceToolStripMenuItem";
            this.dataSourceToolStripMenuItem.Text = "Data &Source...";
            this.dataSourceToolStripMenuItem.Click += new System.EventHandler(this.dataSourceToolStripButton_Click);
            // 
            // numberSequenceToolStripMenuItem
            // 
            this.numberSequenceToolStripMenuItem.Name = "numberSequenceToolStripMenuItem";
            this.numberSequenceToolStripMenuItem.Text = "&Number Sequence...";
            this.numberSequenceToolStripMenuItem.Click += new System.EventHandler(this.numberSequenceToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpIndexToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // helpIndexToolStripMenuItem
            // 
            this.helpIndexToolStripMenuItem.Name = "helpIndexToolStripMenuItem";
            this.helpIndexToolStripMenuItem.Text = "&Help";
            this.helpIndexToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.openToolStripButton,
            this.saveToolStripButton,
            this.toolStripSeparator1,
            this.copyToolStripButton,
            this.cutToolStripButton,
            this.pasteToolStripButton,
            this.toolStripSeparator2,
            this.textToolStripButton,
            this.barcodeToolStripButton,
            this.imageToolStripButton,
            this.shapeToolStripDropDownButton,
            this.toolStripSeparator3,
            this.zoomToolStripLabel,
            this.zoomToolStripComboBox,
            this.toolStripSeparator4,
            this.dataSourceToolStripButton,
            this.tsPrintPreview,
            this.tsPrint,
            this.helpToolStripButton});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(1184, 25);
            this.toolStripMain.TabIndex = 1;
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Text = "New";
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // openToolStripButton
            // 
            this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.openToolStripButton.Name = "openToolStripButton";
            this.openToolStripButton.Text = "Open";
            this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
            // 
            // saveToolStripButton
            // 
            this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.saveToolStripButton.Name = "saveToolStripButton";
            this.saveToolStripButton.Text = "Save";
            this.saveToolStripButton.Click += new System.EventHandler(this.saveToolStripButton_Click);
            // 
            // copyToolStripButton
            // 
            this.copyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.copyToolStripButton.Name = "copyToolStripButton";
            this.copyToolStripButton.Text = "Copy";
            this.copyToolStripButton.Click += new System.EventHandler(this.copyToolStripButton_Click);
            // 
            // cutToolStripButton
            // 
            this.cutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.cutToolStripButton.Name = "cutToolStripButton";
            this.cutToolStripButton.Text = "Cut";
            this.cutToolStripButton.Click += new System.EventHandler(this.cutToolStripButton_Click);
            // 
            // pasteToolStripButton
            // 
            this.pasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.pasteToolStripButton.Name = "pasteToolStripButton";
            this.pasteToolStripButton.Text = "Paste";
            this.pasteToolStripButton.Click += new System.EventHandler(this.pasteToolStripButton_Click);
            // 
            // textToolStripButton
            // 
            this.textToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.textToolStripButton.Name = "textToolStripButton";
            this.textToolStripButton.Tag = ObteDex.Enums.LabelElement.Text;
            this.textToolStripButton.Text = "Text";
            this.textToolStripButton.Click += new System.EventHandler(this.addElement_Click);
            // 
            // barcodeToolStripButton
            // 
            this.barcodeToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.barcodeToolStripButton.Name = "barcodeToolStripButton";
            this.barcodeToolStripButton.Tag = ObteDex.Enums.LabelElement.Barcode;
            this.barcodeToolStripButton.Text = "Barcode";
            this.barcodeToolStripButton.Click += new System.EventHandler(this.addElement_Click);
            // 
            // imageToolStripButton
            // 
            this.imageToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.imageToolStripButton.Name = "imageToolStripButton";
            this.imageToolStripButton.Tag = ObteDex.Enums.LabelElement.Image;
            this.imageToolStripButton.Text = "Image";
            this.imageToolStripButton.Click += new System.EventHandler(this.addElement_Click);
            // 
            // shapeToolStripDropDownButton
            // 
            this.shapeToolStripDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.shapeToolStripDropDownButton.Name = "shapeToolStripDropDownButton";
            this.shapeToolStripDropDownButton.Text = "Shape";
            // 
            // zoomToolStripLabel
            // 
            this.zoomToolStripLabel.Name = "zoomToolStripLabel";
            this.zoomToolStripLabel.Text = "Zoom:";
            // 
            // zoomToolStripComboBox
            // 
            this.zoomToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomToolStripComboBox.Name = "zoomToolStripComboBox";
            this.zoomToolStripComboBox.Size = new System.Drawing.Size(75, 25);
            this.zoomToolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.zoomToolStripComboBox_SelectedIndexChanged);
            // 
            // dataSourceToolStripButton
            // 
            this.dataSourceToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.dataSourceToolStripButton.Name = "dataSourceToolStripButton";
            this.dataSourceToolStripButton.Text = "Data Source";
            this.dataSourceToolStripButton.Click += new System.EventHandler(this.dataSourceToolStripButton_Click);
            // 
            // tsPrintPreview
            // 
            this.tsPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsPrintPreview.Name = "tsPrintPreview";
            this.tsPrintPreview.Text = "Print Preview";
            this.tsPrintPreview.Click += new System.EventHandler(this.tsPrintPreview_Click);
            // 
            // tsPrint
            // 
            this.tsPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsPrint.Name = "tsPrint";
            this.tsPrint.Text = "Print";
            this.tsPrint.Click += new System.EventHandler(this.tsPrint_Click);
            // 
            // helpToolStripButton
            // 
            this.helpToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.helpToolStripButton.Name = "helpToolStripButton";
            this.helpToolStripButton.Text = "Help";
            this.helpToolStripButton.Click += new System.EventHandler(this.helpToolStripButton_Click);
            // 
            // splitContainerMain
            // 
            this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainerMain.Location = new System.Drawing.Point(0, 49);
            this.splitContainerMain.Name = "splitContainerMain";
            this.splitContainerMain.Panel1.Controls.Add(this.panelDesignHost);
            this.splitContainerMain.Panel2.Controls.Add(this.propertyGrid);
            this.splitContainerMain.Size = new System.Drawing.Size(1184, 712);
            this.splitContainerMain.SplitterDistance = 854;
            this.splitContainerMain.TabIndex = 2;
            // 
            // panelDesignHost
            // 
            this.panelDesignHost.AutoScroll = true;
            this.panelDesignHost.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.panelDesignHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelDesignHost.Location = new System.Drawing.Point(0, 0);
            this.panelDesignHost.Name = "panelDesignHost";
            this.panelDesignHost.Size = new System.Drawing.Size(854, 712);
            this.panelDesignHost.TabIndex = 0;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(326, 712);
            this.propertyGrid.TabIndex = 0;
            // 
            // ForLabDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 761);
            this.Controls.Add(this.splitContainerMain);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.menuStripMain);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "ForLabDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ObteDex";
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
