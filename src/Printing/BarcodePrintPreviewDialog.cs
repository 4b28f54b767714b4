/*
 * Shows a sheet of labels on screen and sends the same sheet to a printer, drawing each page as a
 * grid of labels whose elements are filled from a data source, a number sequence or their own
 * static text. The paper panel's Paint handler and PrintDocument's PrintPage event both call
 * DrawPage, which places each label with CalculateDrawingRectangle in DrawLabel and hands every
 * element to DrawElement. ScaleGraphics makes both surfaces work in hundredths of an inch, adding
 * the zoom for the panel and the printer's physical offset for paper. mPrintingPage is shared
 * state: the page spinner and Paint use it for the page on screen, printing advances it page by
 * page, and EndPrint sets it back to the spinner's value. LabelDesign must be assigned before the
 * form loads, because Load fills the barcode map and sizes the panel from its settings, while a
 * set of static helpers draws text, images and errors directly on a control's own surface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObteDex.Properties;
using ObteDex.Sticker;
using ObteDex.Sticker.Barcode;
using ObteDex.Utility;
using Enums = ObteDex.Enums;

namespace ObteDex.Printing
{
    /// <summary>
    /// A maximized form whose scrolling host panel holds a white paper panel sized to the page at
    /// the current zoom; the toolbar carries the print button, the zoom list and the page spinner,
    /// and printing reuses the drawing code of the preview.
    /// </summary>
    public class BarcodePrintPreviewDialog : Form
    {
        /// <summary>
        /// Logger shared by the whole form; failed panel paints are written here as Fatal, and the
        /// static on-control helpers write Warn entries when a row or an image is missing instead
        /// of drawing a message.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("BarcodePrintPreviewDialog");

        #region "DllImport"

        /// <summary>
        /// Indices handed to GetDeviceCaps; 112 and 113 are the GDI indices for the physical
        /// offsets, the distance in device pixels from the sheet's edge to where the printable area
        /// begins.
        /// </summary>
        private enum DeviceCapsIndex
        {
            PhysicalOffsetX = 112,
            PhysicalOffsetY = 113
        }

        /// <summary>
        /// Native GDI call used by DeterminePrinterOffset on the HDC of the printer's measurement
        /// graphics; it returns the requested device capability as a plain integer.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, DeviceCapsIndex index);

        #endregion

        /// <summary>
        ///     DESCRIPTION: default constructor
        /// </summary>
        public BarcodePrintPreviewDialog()
        {
            // Builds the designer controls and hooks up every event handler; it must run first,
            // because MyInitializeComponent fills the zoom combo box that is created here.
            InitializeComponent();
            // Adds the zoom choices 25% to 150% in steps of 25, then 200%, 300% and 400%, and
            // selects the entry matching mZoomFactor, which starts at 100, so the list opens on
            // 100%.
            MyInitializeComponent();
        }

        /// <summary>
        ///     required designer variable
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// White panel standing for the sheet; AdjustDisplayedPaperSize sets its size and position,
        /// and its Paint handler draws the page numbered mPrintingPage.
        /// </summary>
        private Panel paperPanel;
        private ToolStrip mainWindowToolStrip;
        private ToolStripButton newToolStripButton;
        private ToolStripButton printToolStripButton;
        private ToolStripSeparator toolStripSeparator;
        private ToolStripLabel zoomFactorLabel;
        private ToolStripComboBox zoomFactorComboBox;
        private ToolStripSeparator toolStripSeparator3;
        /// <summary>
        /// Document whose PrintPage handler draws one page per call and whose EndPrint handler
        /// returns mPrintingPage to the page shown in the spinner.
        /// </summary>
        private PrintDocument printDocument1;
        /// <summary>
        /// Printer dialog shown by the print button; it is given printDocument1, so the chosen
        /// printer and page range end up in that document's PrinterSettings.
        /// </summary>
        private PrintDialog printDialog1;
        /// <summary>
        /// Framework preview window opened by the New button, which the designer hides; it renders
        /// printDocument1 through the same PrintPage handler as real printing.
        /// </summary>
        private PrintPreviewDialog printPreviewDialog1;
        /// <summary>
        /// Docked, auto-scrolling container, so a zoomed page larger than the window can be
        /// scrolled into view.
        /// </summary>
        private Panel hostPanel;
        /// <summary>
        /// Page spinner limited to 1 through 100000 by the designer; its ValueChanged handler
        /// checks that the page exists before moving the preview there.
        /// </summary>
        private NumericUpDown pageNumberUpDown;
        private ToolStripLabel pageNumberLabel;

        /// <summary>
        ///     language translator
        /// </summary>
        private LanguageTranslator mLanguageTranslator = LanguageTranslator.Instance;

        /// <summary>
        ///     Zoom factor in percent used in print preview, bound to zoom factor in combo box
        /// </summary>
        private float mZoomFactor = 100;

        /// <summary>
        ///     min location where left upper corner of paper panel can be
        /// </summary>
        public static readonly Point LOCATION_MIN = new Point(100, 100);

        /// <summary>
        ///     location of paper panel
        /// </summary>
        private Point mLocation = LOCATION_MIN;

        /// <summary>
        ///     page number displayed in previewer
        /// </summary>
        private int mCurrentPage = 1;

        /// <summary>
        ///     total number of pages
        /// </summary>
        private int mTotalPages = 1;

        /// <summary>
        ///     Page number printing now.
        ///     Set before calls print controller and used in print page event.
        /// </summary>
        private int mPrintingPage = 1;

        /// <summary>
        ///     weather to trigger pageNumberUpDown event or not
        /// </summary>
        private bool mTriggerPageNumberUpDownEvent = true;

        /// <summary>
        ///     map of barcode symbology and bar code objects used
        /// </summary>
        private IDictionary<Enums.BarcodeStyle, BarCode> mBarcodesUsedMap = new Dictionary<Enums.BarcodeStyle, BarCode>();

        /// <summary>
        ///     document settings to be used by dialog
        /// </summary>
        public DocumentSettings SelectedDocumentSettings { get; set; }

        /// <summary>
        ///     whether printer location determined or not
        /// </summary>
        private bool mDeterminedPrinterOffset = false;

        /// <summary>
        ///     printer horizontal offset in inches
        /// </summary>
        public float mPrinterOffsetX = 0f;

        /// <summary>
        ///     printer vertical offset in inches
        /// </summary>
        public float mPrinterOffsetY = 0f;

        /// <summary>
        ///     last page to be printed
        /// </summary>
        private int mMaxPage = 0;

        /// <summary>
        ///     label number - 1..itemsOnPage
        /// </summary>
        private int mLabelNum = 0;

        /// <summary>
        ///     label design to be printed
        /// </summary>
        private BdocLabelDesign mLabelDesign;

        /// <summary>
        ///     DESCRIPTION: LabelDesign property
        /// </summary>
        public BdocLabelDesign LabelDesign
        {
            get { return mLabelDesign; }
            set
            {
                // The setter reads the design's element list and its documentSettings at once, so
                // a null design is not accepted.
                mLabelDesign = value;
                int i = mLabelDesign.GetDesignElementsZSorted.Count();
                foreach (ControlProxyBase e in mLabelDesign.GetDesignElementsZSorted)
                {
                }
                // Assigning a design also replaces SelectedDocumentSettings, so settings assigned
                // earlier are overwritten; to use other settings, set SelectedDocumentSettings
                // after LabelDesign.
                SelectedDocumentSettings = value.documentSettings;
            }
        }

        /// <summary>
        ///     DESCRIPTION: PageCounter property
        /// </summary>
        public PageCounter PageCounter { get; set; }

        /// <summary>
        ///     whether label design is bound to a data source
        /// </summary>
        public bool DatabaseBound = false;

        /// <summary>
        ///     DESCRIPTION: Dispose method
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here, together with the components
            // registered with it; base.Dispose then releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the toolbar, spinner, host and paper panels and the printing
        /// components, and hooks the Paint, PrintPage, EndPrint, Load, Resize, zoom and page
        /// handlers; the spinner is placed on the form at a fixed point over the toolbar, next to
        /// the Page label.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(BarcodePrintPreviewDialog));
            this.paperPanel = new System.Windows.Forms.Panel();
            this.mainWindowToolStrip = new System.Windows.Forms.ToolStrip();
            this.newToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.printToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.zoomFactorLabel = new System.Windows.Forms.ToolStripLabel();
            this.zoomFactorComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.pageNumberLabel = new System.Windows.Forms.ToolStripLabel();
            this.printDocument1 = new System.Drawing.Printing.PrintDocument();
            this.printDialog1 = new System.Windows.Forms.PrintDialog();
            this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            this.hostPanel = new System.Windows.Forms.Panel();
            this.pageNumberUpDown = new System.Windows.Forms.NumericUpDown();
            this.mainWindowToolStrip.SuspendLayout();
            this.hostPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageNumberUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // paperPanel
            // 
            this.paperPanel.BackColor = System.Drawing.Color.White;
            this.paperPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.paperPanel.Location = new System.Drawing.Point(272, 177);
            this.paperPanel.Name = "paperPanel";
            this.paperPanel.Size = new System.Drawing.Size(307, 285);
            this.paperPanel.TabIndex = 0;
            this.paperPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.paperPanel_Paint);
            // 
            // mainWindowToolStrip
            // 
            this.mainWindowToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripButton,
            this.printToolStripButton,
            this.toolStripSeparator,
            this.zoomFactorLabel,
            this.zoomFactorComboBox,
            this.toolStripSeparator3,
            this.pageNumberLabel});
            this.mainWindowToolStrip.Location = new System.Drawing.Point(0, 0);
            this.mainWindowToolStrip.Name = "mainWindowToolStrip";
            this.mainWindowToolStrip.Size = new System.Drawing.Size(812, 25);
            this.mainWindowToolStrip.TabIndex = 1;
            this.mainWindowToolStrip.Text = "toolStrip1";
            // 
            // newToolStripButton
            // 
            this.newToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("newToolStripButton.Image")));
            this.newToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.newToolStripButton.Name = "newToolStripButton";
            this.newToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.newToolStripButton.Text = "&New";
            this.newToolStripButton.Visible = false;
            this.newToolStripButton.Click += new System.EventHandler(this.newToolStripButton_Click);
            // 
            // printToolStripButton
            // 
            this.printToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.printToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("printToolStripButton.Image")));
            this.printToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.printToolStripButton.Name = "printToolStripButton";
            this.printToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.printToolStripButton.Text = "&Print";
            this.printToolStripButton.Click += new System.EventHandler(this.printToolStripButton_Click);
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            this.toolStripSeparator.Size = new System.Drawing.Size(6, 25);
            // 
            // zoomFactorLabel
            // 
            this.zoomFactorLabel.Name = "zoomFactorLabel";
            this.zoomFactorLabel.Size = new System.Drawing.Size(42, 22);
            this.zoomFactorLabel.Text = "Zoom:";
            // 
            // zoomFactorComboBox
            // 
            this.zoomFactorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomFactorComboBox.Name = "zoomFactorComboBox";
            this.zoomFactorComboBox.Size = new System.Drawing.Size(75, 25);
            this.zoomFactorComboBox.SelectedIndexChanged += new System.EventHandler(this.zoomFactorComboBox_SelectedIndexChanged);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // pageNumberLabel
            // 
            this.pageNumberLabel.Name = "pageNumberLabel";
            this.pageNumberLabel.Size = new System.Drawing.Size(36, 22);
            this.pageNumberLabel.Text = "Page:";
            // 
            // printDocument1
            // 
            this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
            this.printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_EndPrint);
            // 
            // printDialog1
            // 
            this.printDialog1.UseEXDialog = true;
            // 
            // printPreviewDialog1
            // 
            this.printPreviewDialog1.AutoScrollMargin = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.AutoScrollMinSize = new System.Drawing.Size(0, 0);
            this.printPreviewDialog1.ClientSize = new System.Drawing.Size(400, 300);
            this.printPreviewDialog1.Enabled = true;
            this.printPreviewDialog1.Icon = ((System.Drawing.Icon)(resources.GetObject("printPreviewDialog1.Icon")));
            this.printPreviewDialog1.Name = "printPreviewDialog1";
            this.printPreviewDialog1.Visible = false;
            // 
            // hostPanel
            // 
            this.hostPanel.AutoScroll = true;
            this.hostPanel.Controls.Add(this.paperPanel);
            this.hostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hostPanel.Location = new System.Drawing.Point(0, 25);
            this.hostPanel.Name = "hostPanel";
            this.hostPanel.Size = new System.Drawing.Size(812, 597);
            this.hostPanel.TabIndex = 2;
            // 
            // pageNumberUpDown
            // 
            this.pageNumberUpDown.Location = new System.Drawing.Point(204, 2);
            this.pageNumberUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.pageNumberUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pageNumberUpDown.Name = "pageNumberUpDown";
            this.pageNumberUpDown.Size = new System.Drawing.Size(46, 20);
            this.pageNumberUpDown.TabIndex = 3;
            // Left: Mono draws no text in a right-aligned NumericUpDown.
            this.pageNumberUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.pageNumberUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pageNumberUpDown.ValueChanged += new System.EventHandler(this.pageNumberUpDown_ValueChanged);
            // 
            // BarcodePrintPreviewDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(812, 622);
            this.Controls.Add(this.pageNumberUpDown);
            this.Controls.Add(this.hostPanel);
            this.Controls.Add(this.mainWindowToolStrip);
            this.Name = "BarcodePrintPreviewDialog";
            this.Text = "Print Preview Dialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.BarcodePrintPreviewDialog_Load);
            this.Resize += new System.EventHandler(this.BarcodePrintPreviewDialog_Resize);
            this.mainWindowToolStrip.ResumeLayout(false);
            this.mainWindowToolStrip.PerformLayout();
            this.hostPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageNumberUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        ///     DESCRIPTION: MyInitializeComponent method
        /// </summary>
        private void MyInitializeComponent()
        {
            for (int i = 1; i <= 6; i++)
            {
                zoomFactorComboBox.Items.Add((i * 25f) + "%");
            }

            for (int i = 2; i <= 4; i++)
            {
                zoomFactorComboBox.Items.Add((i * 100f) + "%");
            }
            zoomFactorComboBox.SelectedItem = mZoomFactor + "%";
        }


        /// <summary>
        ///     DESCRIPTION: method executed when new options of page setup
        ///     selected, changes displayed area (size)
        /// </summary>
        public void AdjustDisplayedPaperSize()
        {
            // Works on a clone, so switching millimetres to inches for this calculation leaves the
            // shared settings untouched; afterwards PageWidth and PageHeight are in inches.
            DocumentSettings tmpDocumentSettings = ObjectCopier.Clone(SelectedDocumentSettings);
            if (SelectedDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter)
                tmpDocumentSettings.ToggleMeasurementUnit();
            // Page size in inches, turned into screen pixels below with the panel's DPI and the
            // zoom percentage.
            var rawPaperSize = new SizeF((float)tmpDocumentSettings.PageWidth, (float)tmpDocumentSettings.PageHeight);

            float dpiX = -1f;
            float dpiY = -1f;
            // The panel's own Graphics supplies the screen DPI; it is disposed straight away
            // because only DpiX and DpiY are needed.
            using (Graphics graph = paperPanel.CreateGraphics())
            {
                dpiX = graph.DpiX;
                dpiY = graph.DpiY;
            }

            float paperWidthInPixels = -1f;
            float paperHeightInPixels = -1f;
            // An 8.5 by 11 inch page at 96 DPI and 150% zoom gives 8.5 × 96 × 1.5 = 1224 by 11 ×
            // 96 × 1.5 = 1584 pixels; width always comes from PageWidth and height from
            // PageHeight, whichever orientation is set.
            if (SelectedDocumentSettings.Orientation == Enums.Orientation.Portrait)
            {
                paperWidthInPixels = (rawPaperSize.Width * dpiX) * (mZoomFactor / 100f);
                paperHeightInPixels = (rawPaperSize.Height * dpiY) * (mZoomFactor / 100f);
            }
            else
            {
                paperWidthInPixels = (rawPaperSize.Width * dpiX) * (mZoomFactor / 100f);
                paperHeightInPixels = (rawPaperSize.Height * dpiY) * (mZoomFactor / 100f);
            }

            var paperPanelSize = new SizeF(paperWidthInPixels, paperHeightInPixels);
            // Truncation drops fractions, so a width of 1224.6 pixels becomes 1224.
            paperPanel.Size = Size.Truncate(paperPanelSize);

            // center paper panel horizontally
            if (paperPanel.Size.Width > Width)
            {
                // A page wider than the form is pinned at LOCATION_MIN, 100 by 100, and the host
                // panel's scrollbars reach the rest; this also resets the vertical position to
                // 100.
                mLocation = LOCATION_MIN;
                paperPanel.Location = mLocation;
            }
            else
            {
                // Centres horizontally against the form width: a 1200 pixel form and an 816 pixel
                // panel give (1200 − 816) / 2 = 192, while the vertical position kept in mLocation
                // stays as it was.
                var locx = (int)((Width - paperPanel.Size.Width) / 2f);
                mLocation = new Point(locx, mLocation.Y);
                paperPanel.Location = new Point(locx, mLocation.Y);
            }
        }

        /// <summary>
        ///     DESCRIPTION: readjusts displayed paper size
        /// </summary>
        private void fenladexToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Recomputes the paper panel's size and position from the current document settings
            // and zoom.
            AdjustDisplayedPaperSize();
        }

        /// <summary>
        ///     DESCRIPTION: method executed when zoom factor changed
        /// </summary>
        public void zoomFactorComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The zoom and panel size are updated first, then the panel is repainted so the page
            // is drawn at the new scale.
            ZoomFactorChanged();
            paperPanel.Refresh();
        }

        /// <summary>
        ///     DESCRIPTION: Changing displayed paper size depending on current
        ///     zoom factor
        /// </summary>
        private void ZoomFactorChanged()
        {
            // The first run of digits in the item's text is the percentage, so "125%" yields 125
            // and "400%" yields 400.
            Regex reg = new Regex("[0-9]{1,}");
            string it = zoomFactorComboBox.SelectedItem.ToString();
            if (reg.IsMatch(it))
            {
                Match omatch = reg.Match(it);
                float currentZoomFactor = float.Parse(omatch.Value);
                // Only a changed value resizes the panel; selecting the zoom already in force, as
                // MyInitializeComponent does with 100%, leaves the size alone.
                if (mZoomFactor != currentZoomFactor)
                {
                    mZoomFactor = currentZoomFactor;
                    AdjustDisplayedPaperSize();
                }
            }
        }

        /// <summary>
        ///     DESCRIPTION: Load event of previewer
        /// </summary>
        private void BarcodePrintPreviewDialog_Load(object sender, System.EventArgs e)
        {
            // Caches whether the design is bound; DrawPage reads this field, while the page
            // spinner, Paint and the print button call IsDatabaseBound again each time.
            DatabaseBound = this.IsDatabaseBound();
            // Barcode objects must exist before the first paint, since DrawElementBarcode looks
            // them up in mBarcodesUsedMap by symbology.
            PopulateBarcodeMap();
            // Sizes and centres the paper panel for the loaded design's page at the current zoom.
            AdjustDisplayedPaperSize();
            paperPanel.Focus();
        }

        /// <summary>
        ///     DESCRIPTION: determines printer physical offset
        /// </summary>
        public void DeterminePrinterOffset()
        {
            //Explanation:  (PhysicalOffsetX & PHYSICALOFFSETY)
            //http://msdn.microsoft.com/en-us/library/system.drawing.printing.printdocument.originatzero.aspx
            //http://msdn2.microsoft.com/en-us/library/ms534632(VS.85).aspx
            int physicalOffsetX = 0;
            int physicalOffsetY = 0;
            // Measurement graphics for the printer chosen in printDocument1.PrinterSettings give
            // both its HDC and its DPI without starting a print job.
            using (Graphics g = printDocument1.PrinterSettings.CreateMeasurementGraphics())
            {
                // The HDC has to be released before the Graphics is used again, which is why
                // ReleaseHdc sits in the finally block.
                IntPtr hdc = g.GetHdc();
                try
                {
                    physicalOffsetX = GetDeviceCaps(hdc, DeviceCapsIndex.PhysicalOffsetX);
                    physicalOffsetY = GetDeviceCaps(hdc, DeviceCapsIndex.PhysicalOffsetY);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }

                int dpiX = (int)g.DpiX;
                int dpiY = (int)g.DpiY;
                // Device pixels become inches rounded to four places: an offset of 50 pixels at
                // 600 DPI gives 50 / 600 = 0.0833 inch.
                float offsetXInInches = (float)Math.Round((decimal)((float)physicalOffsetX / dpiX), 4);
                float offsetYInInches = (float)Math.Round((decimal)((float)physicalOffsetY / dpiY), 4);
                // Stored for ScaleGraphics, which multiplies by 100 to shift printer output in
                // hundredths of an inch.
                this.mPrinterOffsetX = offsetXInInches;
                this.mPrinterOffsetY = offsetYInInches;
            }
        }


        /// <summary>
        ///     DESCRIPTION: scales graphics to set correct zoom factor (different for
        ///     printer and paper panel and sets translatation for printer in
        ///     order
        ///     to use top left corner insted of printable area top left
        /// </summary>
        public void ScaleGraphics(Graphics pG, string pDestination)
        {
            //Explanation:   mPrinterOffsetX & mPrinterOffsetY
            //http://msdn.microsoft.com/en-us/library/system.drawing.printing.printdocument.originatzero.aspx
            //http://msdn2.microsoft.com/en-us/library/ms534632(VS.85).aspx

            //scale factor
            float scaleFX = -1;
            // World coordinates are hundredths of an inch. On the panel one unit is DpiX / 100
            // pixels times the zoom: at 96 DPI and 200% the scale is 0.96 × 2 = 1.92, so 100
            // units, one inch, cover 192 pixels.
            float scaleFY = -1;
            float zoomFactor = -1;

            // Any destination other than "Panel" is handled as paper.
            if (pDestination == "Panel")
            {
                scaleFX = (pG.DpiX) / 100;
                scaleFY = (pG.DpiY) / 100;
                zoomFactor = this.mZoomFactor;
            }
            else
            {
                // Printer graphics already count in hundredths of an inch, so paper gets no
                // scaling and no zoom.
                scaleFX = 1f;
                scaleFY = 1f;
                zoomFactor = 100;
            }

            scaleFX = scaleFX * (zoomFactor / 100f);
            scaleFY = scaleFY * (zoomFactor / 100f);
            // A fresh matrix replaces whatever transform pG held, so any earlier translation on
            // this Graphics is discarded.
            using (Matrix transform = new Matrix())
            {
                transform.Scale(scaleFX, scaleFY);
                float offsetXInHundredths = this.mPrinterOffsetX * 100f;
                float offsetYInHundredths = this.mPrinterOffsetY * 100f;
                // Printer drawing starts at the printable area's corner; shifting back by the
                // physical offset makes coordinates count from the sheet's corner, so an offset of
                // 0.25 inch moves everything by −25 units.
                if (pDestination == "Printer")
                {
                    transform.Translate(-offsetXInHundredths, -offsetYInHundredths);
                }

                pG.Transform = transform;
            }
        }

        /// <summary>
        ///     DESCRIPTION: mPrintingPage Document Event, called by Framework
        /// </summary>
        private void printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            // The offset is read once per print job; the print button clears the flag before each
            // job so a newly chosen printer is measured.
            if (this.mDeterminedPrinterOffset == false)
            {
                DeterminePrinterOffset();
                this.mDeterminedPrinterOffset = true;
            }

            // Draws the page numbered mPrintingPage, which the print button set to the first page
            // of the chosen range.
            DrawPage(e.Graphics, mPrintingPage, "Printer");
            mPrintingPage++;
            // Another page follows while the next number stays within mMaxPage and has content:
            // for the range 2 to 4, pages 2, 3 and 4 print and the job ends once mPrintingPage
            // reaches 5.
            e.HasMorePages = mPrintingPage <= mMaxPage && DoesPageExist(mPrintingPage);
        }

        /// <summary>
        ///     DESCRIPTION: EndPrint event; the preview and the current page go back to the
        ///     page shown in pageNumberUpDown
        /// </summary>
        private void printDocument1_EndPrint(object sender, PrintEventArgs e)
        {
            // Printing moved mPrintingPage past the last printed page; setting it back makes the
            // next paint show the page in the spinner again.
            mPrintingPage = (int)pageNumberUpDown.Value;
        }

        /// <summary>
        ///     DESCRIPTION: printToolStripButton Click event, prints document
        /// </summary>
        public void printToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Bound designs get an upper limit of 9999 pages, since their real count is only known
            // by querying; PrintPage stops earlier at the first page without rows.
            if (IsDatabaseBound())
            {
                mTotalPages = 9999;
            }
            else
            {
                if (this.LabelDesign.SequenceHighValue > 0)
                {
                    // Pages for a sequence: labels per page is columns × rows, and the highest
                    // sequence value divided by it is rounded up, so 100 values on a 3 by 10 sheet
                    // need ceil(100 / 30) = 4 pages.
                    float tmpNumPerPage = this.SelectedDocumentSettings.LabelColumns * this.SelectedDocumentSettings.LabelRows;
                    float tmpPagesNum = (float)Math.Ceiling((this.LabelDesign.SequenceHighValue / tmpNumPerPage));
                    mTotalPages = (int)tmpPagesNum;
                }
                else
                {
                    mTotalPages = 1;
                }
            }
            // The dialog's page boxes are limited to 1 through mTotalPages, and a page range or
            // the current page may be chosen as well as all pages.
            printDocument1.PrinterSettings.FromPage = 1;
            printDocument1.PrinterSettings.ToPage = mTotalPages;
            printDocument1.PrinterSettings.MinimumPage = 1;
            printDocument1.PrinterSettings.MaximumPage = mTotalPages;
            printDialog1.AllowSomePages = true;
            printDialog1.AllowCurrentPage = true;
            // Orientation follows the document settings so the printer lays out the sheet the same
            // way the label grid assumes.
            printDocument1.DefaultPageSettings.Landscape = SelectedDocumentSettings.Orientation
                                                           ==
                                                           Enums.Orientation.Landscape;
            printDialog1.Document = printDocument1;


            if (printDialog1.ShowDialog() == DialogResult.OK)
            {
                // A new job may use a different printer, so its physical offset is measured again
                // on the first printed page.
                mDeterminedPrinterOffset = false;
                if (printDialog1.PrinterSettings.PrintRange ==
                    System.Drawing.Printing.PrintRange.SomePages)
                {
                    // For a page range printing starts at FromPage and stops after ToPage.
                    mPrintingPage = printDocument1.PrinterSettings.FromPage;
                    mMaxPage = printDocument1.PrinterSettings.ToPage;
                }
                else if (printDialog1.PrinterSettings.PrintRange ==
                         System.Drawing.Printing.PrintRange.CurrentPage)
                {
                    // Current page prints only the page shown in the preview, which mPrintingPage
                    // still holds.
                    mMaxPage = mPrintingPage;
                }
                else
                {
                    // All pages run from 1 to mTotalPages.
                    mPrintingPage = 1;
                    mMaxPage = mTotalPages;
                }

                // Print raises PrintPage until HasMorePages is false and then raises EndPrint.
                printDocument1.Print();
            }
        }

        /// <summary>
        ///     DESCRIPTION: pageCounter Counted event
        /// </summary>
        public void PageCounter_Counted(object sender, EventArgs e)
        {
            // Takes the page count from PageCounter once it has finished counting and tells the
            // user that printing can start.
            mTotalPages = this.PageCounter.PagesNumber;
            System.Windows.Forms.MessageBox.Show("Counting pages is finished. You can print now.");
        }

        /// <summary>
        ///     DESCRIPTION: method to test application drawing
        /// </summary>
        private void TestDrawing1(Graphics pG, int pPrintingPage, string pDestination)
        {
            // Test drawing of four columns by six rows of rectangles whose sizes grow with column
            // and row; each is labelled with its unconverted size, and RecalculateToInches divides
            // the numbers by 25.4 before drawing, so the first box at 2000, 2000 sized 2000 by
            // 2000 is drawn at 78, 78 sized 78 by 78.
            if (pDestination == "Printer")
            {
                DeterminePrinterOffset();
            }

            ScaleGraphics(pG, pDestination);
            using (Pen pen = new Pen(Brushes.Black, 0.1f))
            {
                using (Font font = new Font("Arial", 12f))
                {
                    RecalculateToInches(new Rectangle(1000, 1000, 3000, 2000));
                    for (int r = 0; r < 4; r++)
                    {
                        for (int c = 0; c < 6; c++)
                        {
                            double w = (2 + r) * 10 * 100;
                            double h = (2 + c) * 10 * 100;
                            double x = r * w + 2000;
                            double y = c * h + 2000;
                            Rectangle rect = RecalculateToInches(new Rectangle((int)x, (int)y, (int)w, (int)h));
                            pG.DrawRectangle(pen, rect);
                            pG.DrawString("w = " + Math.Round(w, 2) + "; h = " + Math.Round(h, 2), font,
                                          Brushes.Black,
                                          rect);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     DESCRIPTION: Paint event of paper panel
        /// </summary>
        private void paperPanel_Paint(object sender, PaintEventArgs e)
        {
            // Designs with no data link and no sequence have a single page, so the panel always
            // shows page 1 for them.
            bool isBound = IsDatabaseBound();
            if (!isBound && !(this.LabelDesign.SequenceHighValue > 0))
                mPrintingPage = 1;

            try
            {
                // Same drawing path as printing, with the panel's zoom scaling instead of the
                // printer offset.
                DrawPage(e.Graphics, mPrintingPage, "Panel");
            }
            catch (Exception exc)
            {
                string message = "Error: " + exc.Message;
                // Drawing errors are logged and drawn on the paper instead of escaping the Paint
                // handler. A message box would repaint the panel on closing, and fail again.
                log.Fatal("Unsuccessful print. Error >" + exc.Message);
                // The transform and clip left by the failed drawing are cleared so the message
                // lands in the panel's own pixel coordinates across its whole client area.
                e.Graphics.ResetTransform();
                e.Graphics.ResetClip();
                Painter.DrawTextMessage(e.Graphics, paperPanel.ClientRectangle, paperPanel.ClientRectangle, message, true, Color.Red);
            }
        }

        /// <summary>
        /// A design counts as bound when its data link reports a database link or when it has a
        /// positive SequenceHighValue; page counting, the page spinner, printing and drawing all
        /// branch on this. A null databaseLink is tolerated by the first test.
        /// </summary>
        public bool IsDatabaseBound()
        {
            if (LabelDesign.databaseLink != null && LabelDesign.databaseLink.HasDatabaseLink)
                return true;

            if (LabelDesign.SequenceHighValue > 0)
                return true;

            return false;
        }

        /// <summary>
        ///     DESCRIPTION: recalculates rectangle metrics from millimeters to
        ///     inches
        /// </summary>
        private static Rectangle RecalculateToInches(Rectangle pRect)
        {
            // The factor is 1 / 25.4 and results are truncated, so 1000 becomes 39 rather than
            // 39.37.
            double koef = 0.03937007874015748;
            return new Rectangle((int)(pRect.X * koef),
                                 (int)(pRect.Y * koef),
                                 (int)(pRect.Width * koef),
                                 (int)(pRect.Height * koef));
        }

        /// <summary>
        ///     DESCRIPTION: newToolStripButton Click event
        /// </summary>
        private void newToolStripButton_Click(object sender, System.EventArgs e)
        {
            // Opens the framework preview on printDocument1; it runs the same PrintPage handler as
            // printing, starting from the current mPrintingPage, and EndPrint resets that page
            // afterwards.
            printDocument1.DefaultPageSettings.Landscape = SelectedDocumentSettings.Orientation
                                                           ==
                                                           Enums.Orientation.Landscape;
            printPreviewDialog1.Document = printDocument1;
            printPreviewDialog1.ShowDialog();
        }

        /// <summary>
        ///     DESCRIPTION: method to draw  page
        /// </summary>
        private void DrawPage(Graphics pG, int pPrintingPage, string pDestination)
        {
            // On paper the printer's physical offset is read again before each page is scaled.
            if (pDestination == "Printer")
            {
                DeterminePrinterOffset();
            }

            // Scaling comes first because label rectangles and element positions are in hundredths
            // of an inch and rely on this transform.
            ScaleGraphics(pG, pDestination);
            // A page that stopped at an error left mLabelNum where it stopped.
            mLabelNum = 0;

            DataRow tmpDataRow = null;
            // Uses the value cached at Load rather than a fresh IsDatabaseBound call.
            if (DatabaseBound)
            {
                // One data page holds exactly one sheet of labels, so page 3 of a 3 by 10 sheet
                // starts at row (3 − 1) × 30 = 60.
                int tmpTotalNumberOfLabels = SelectedDocumentSettings.LabelRows
                                             *
                                             SelectedDocumentSettings.LabelColumns;
                this.LabelDesign.databaseLink.PageSize = tmpTotalNumberOfLabels;
                this.LabelDesign.databaseLink.CurrentIndex = (pPrintingPage - 1)
                                                             *
                                                             tmpTotalNumberOfLabels;

                DataTable tmpDataTable = this.LabelDesign.databaseLink.GetDataPage(false);
                // Without a table nothing is drawn for this page, not even empty label
                // backgrounds.
                if (tmpDataTable == null)
                    return;

                while ((tmpDataTable.Rows != null) && (tmpDataTable.Rows.Count > 0)
                       && (this.mLabelNum < tmpDataTable.Rows.Count))
                {
                    // Rows are taken in order and mLabelNum is raised before DrawLabel, so the
                    // first row fills label 1, the top-left position, and a short last page leaves
                    // the remaining positions empty.
                    tmpDataRow = tmpDataTable.Rows[mLabelNum];
                    if ((tmpDataRow != null) && (tmpDataRow.ItemArray.Length > 0))
                    {
                        mLabelNum++;
                        DrawLabel(pG, mLabelNum, pDestination, tmpDataRow);
                    }
                }
            }
            else
            {
                // Without a data source every position is drawn with a null row. Elements tied to
                // a column then show error.1201 instead of data.
                // A sequence counted per label starts at the first value of this page, so that
                // every draw of the page shows the same values.
                foreach (ControlProxyBase element in LabelDesign.GetDesignElementsZSorted)
                    if (element.Kontrola.DatabaseColumnName.Contains(">Number Sequence<"))
                        element.CurrentSequenceValue = LabelDesign.databaseLink.GetPageStart(
                            SelectedDocumentSettings.LabelRows * SelectedDocumentSettings.LabelColumns, Convert.ToInt32(element.Start),
                            Convert.ToInt32(Math.Abs(element.Stop - element.Start) + 1), element.SequenceIncreasingDirection ? 1 : -1, pPrintingPage);
                // Every position on the sheet is drawn, row by row from the top left, with label
                // numbers 1 to rows × columns.
                for (int r = 0; r < SelectedDocumentSettings.LabelRows; r++)
                {
                    for (int c = 0; c < SelectedDocumentSettings.LabelColumns; c++)
                    {
                        mLabelNum++;
                        DrawLabel(pG, mLabelNum, pDestination, tmpDataRow);
                    }
                }
            }

            // Reset after a complete page so the next call starts counting from the first label.
            mLabelNum = 0;
        }

        /// <summary>
        ///     DESCRIPTION: drows one label
        /// </summary>
        private void DrawLabel(Graphics pG, int pPrintingLabel, string pDestination, DataRow pRow)
        {
            // The incoming transform is the page scale from ScaleGraphics; it is restored at the
            // end so the next label starts from the same page coordinates.
            Matrix transform = pG.Transform;

            // Label box in hundredths of an inch from the sheet's corner.
            Rectangle rect = CalculateDrawingRectangle(pPrintingLabel);

            //fill label rectangle:
            using (Brush b = new SolidBrush(LabelDesign.StickerColor))
            {
                // The background is painted first so the elements drawn afterwards sit on top of
                // it.
                pG.FillRectangle(b, rect);
            }

            // The border uses the design's colour, thickness and dash style and is drawn before
            // the clip is set, so its line is not cut at the label's edge.
            if (LabelDesign.StickerShowBorder)
            {
                using (Brush b = new SolidBrush(LabelDesign.StickerBorderColor))
                {
                    using (Pen p = new Pen(b, LabelDesign.StickerBorderThicknes))
                    {
                        p.DashStyle = LabelDesign.DashStyleX;
                        pG.DrawRectangle(p, rect);
                    }
                }
            }

            using (Region clip = new Region(rect))
            {
                // Clipping to the label keeps elements that are too large or placed outside from
                // spilling onto neighbouring labels.
                pG.Clip = clip;
                Matrix transLabel = new Matrix();
                transLabel = transform.Clone();
                // Translating in page units moves the origin to the label's top-left corner, so
                // element positions stored relative to the label need no further offset.
                transLabel.Translate(rect.X, rect.Y);

                pG.Transform = transLabel;
                // Elements are drawn in the order GetDesignElementsZSorted returns, so later ones
                // cover earlier ones.
                foreach (ControlProxyBase element in LabelDesign.GetDesignElementsZSorted)
                {
                    DrawElement(pG, element, pDestination, pRow);
                }

                // When LicenseManagerV1 reports the program as not registered, a message obtained
                // from Tools.GetStrDecrypted is drawn in red over every label, on screen and on
                // paper alike.
                if (LicenseManagerV1.ProgramRegistered == false)
                {
                    Painter.DrawTextMessage(pG, new Rectangle(), new Rectangle(),
                                            Tools.GetStrDecrypted(new[] { -3, 13, 4, -17, -11, -69, -17, -10, 2, 64, 53, -2, -9 }), false, Color.Red);
                }

                // Clip and transform go back to the page state so the next label, and the error
                // path in Paint, start from the page transform.
                pG.ResetClip();
                pG.Transform = transform;
            }
        }

        /// <summary>
        ///     DESCRIPTION: Movex data pointer. Not used now
        /// </summary>
        private void MoveDataPointer(int pPrintingPage)
        {
        }

        /// <summary>
        ///     DESCRIPTION: calculates drawing rectangle for one specific
        ///     label,takes in count margins, label size and label horizontal and
        ///     vertical
        ///     separations, all values takes from selected document settings
        /// </summary>
        public Rectangle CalculateDrawingRectangle(int pPrintingLabel)
        {
            // A clone is converted to inches so the caller's settings keep their unit; every value
            // below is then in inches.
            DocumentSettings tmpDocumentSettings = ObjectCopier.Clone(SelectedDocumentSettings);
            if (SelectedDocumentSettings.MeasurementUnit == Enums.MeasurementUnit.Milimeter)
                tmpDocumentSettings.ToggleMeasurementUnit();

            //which label on page
            int labelOnPage = (pPrintingLabel - 1) % (tmpDocumentSettings.LabelColumns * tmpDocumentSettings.LabelRows);
            //row
            int row = labelOnPage / tmpDocumentSettings.LabelColumns;
            //column
            int column = labelOnPage % tmpDocumentSettings.LabelColumns;

            // Horizontal gap: the width left after margins and all label widths, shared by the
            // columns − 1 gaps; an 8.5 inch page with 0.25 inch margins and 3 labels of 2.5 inches
            // leaves 0.5 inch, so each gap is 0.25.
            double frameWidth = tmpDocumentSettings.PageWidth - tmpDocumentSettings.LeftMargin
                                -
                                tmpDocumentSettings.RightMargin
                                -
                                (tmpDocumentSettings.LabelColumns * tmpDocumentSettings.LabelWidth);
            // With a single column there is no gap, which also avoids a division by zero.
            frameWidth = tmpDocumentSettings.LabelColumns == 1
                             ? 0
                             : frameWidth / (tmpDocumentSettings.LabelColumns - 1);
            frameWidth = Math.Round(frameWidth, 2);

            // Vertical gap, computed the same way from the page height, the top and bottom margins
            // and the label heights.
            double frameHeight = tmpDocumentSettings.PageHeight - tmpDocumentSettings.TopMargin
                                 -
                                 tmpDocumentSettings.BottomMargin
                                 -
                                 (tmpDocumentSettings.LabelRows * tmpDocumentSettings.LabelHeight);
            frameHeight = tmpDocumentSettings.LabelRows == 1
                              ? 0
                              : frameHeight / (tmpDocumentSettings.LabelRows - 1);
            frameHeight = Math.Round(frameHeight, 2);

            // Label 5 on a 3 by 10 sheet: (5 − 1) mod 30 = 4, row 4 / 3 = 1, column 4 mod 3 = 1,
            // so x = 0.25 + 1 × (2.5 + 0.25) = 3.0 inches; numbers past one sheet wrap round
            // through the modulo.
            double x = tmpDocumentSettings.LeftMargin
                       + column * (Math.Round(tmpDocumentSettings.LabelWidth, 2) + frameWidth);
            double y = tmpDocumentSettings.TopMargin
                       + row * (Math.Round(tmpDocumentSettings.LabelHeight, 2) + frameHeight);

            // Multiplying by 100 and rounding gives whole hundredths of an inch, matching
            // ScaleGraphics, so the x of 3.0 inches becomes 300.
            return new Rectangle((int)Math.Round(x * 100, 0),
                                 (int)Math.Round(y * 100, 0),
                                 (int)Math.Round(tmpDocumentSettings.LabelWidth * 100, 0),
                                 (int)Math.Round(tmpDocumentSettings.LabelHeight * 100, 0));
        }

        /// <summary>
        ///     DESCRIPTION: calculates drawing rectangle for one specific
        ///     label,takes in count margins, label size and label horizontal and
        ///     vertical
        ///     separations, all values takes from selected document settings
        /// </summary>
        public Rectangle CalculateDrawingRectangle_Obrisati(int pPrintingLabel)
        {
            //which label on page
            int labelOnPage = (pPrintingLabel - 1) %
                              (SelectedDocumentSettings.LabelColumns * SelectedDocumentSettings.LabelRows);
            //row
            int row = labelOnPage / SelectedDocumentSettings.LabelColumns;
            //column
            int column = labelOnPage % SelectedDocumentSettings.LabelColumns;

            // Same grid as CalculateDrawingRectangle, but SelectedDocumentSettings is read in its
            // own unit with no conversion to inches, and the step between labels uses the
            // unrounded label width and height.
            double frameWidth = SelectedDocumentSettings.PageWidth
                                - SelectedDocumentSettings.LeftMargin
                                - SelectedDocumentSettings.RightMargin
                                -
                                (SelectedDocumentSettings.LabelColumns
                                 * SelectedDocumentSettings.LabelWidth);
            frameWidth = SelectedDocumentSettings.LabelColumns == 1
                             ? 0
                             : frameWidth / (SelectedDocumentSettings.LabelColumns - 1);
            frameWidth = Math.Round(frameWidth, 2);
            double frameHeight = SelectedDocumentSettings.PageHeight
                                 - SelectedDocumentSettings.TopMargin
                                 - SelectedDocumentSettings.BottomMargin
                                 -
                                 (SelectedDocumentSettings.LabelRows
                                  * SelectedDocumentSettings.LabelHeight);
            frameHeight = SelectedDocumentSettings.LabelRows == 1
                              ? 0
                              : frameHeight / (SelectedDocumentSettings.LabelRows - 1);
            frameHeight = Math.Round(frameHeight, 2);
            double x = SelectedDocumentSettings.LeftMargin
                       +
                       column * (SelectedDocumentSettings.LabelWidth + frameWidth);
            double y = SelectedDocumentSettings.TopMargin
                       + row * (SelectedDocumentSettings.LabelHeight + frameHeight);

            return new Rectangle((int)Math.Round(x * 100, 0), (int)Math.Round(y * 100, 0),
                                 (int)Math.Round(SelectedDocumentSettings.LabelWidth * 100, 0),
                                 (int)Math.Round(SelectedDocumentSettings.LabelHeight * 100, 0));
        }

        /// <summary>
        ///     DESCRIPTION: calculates drawing rectangle for one specific
        ///     label,takes in count margins, label size and label horizontal and
        ///     vertical
        ///     separations, all values takes from selected document settings
        /// </summary>
        public Rectangle CalculateDrawingRectangle_Original(int pPrintingLabel)
        {
            //which label on page
            int labelOnPage = (pPrintingLabel - 1) %
                              (SelectedDocumentSettings.LabelColumns * SelectedDocumentSettings.LabelRows);
            //row
            int row = labelOnPage / SelectedDocumentSettings.LabelColumns;
            //column
            int column = labelOnPage % SelectedDocumentSettings.LabelColumns;

            // Same grid and rounding as CalculateDrawingRectangle, including the rounded label
            // size in the step, except that the settings are used in their own unit without
            // conversion to inches.
            double frameWidth = SelectedDocumentSettings.PageWidth
                                - SelectedDocumentSettings.LeftMargin
                                - SelectedDocumentSettings.RightMargin
                                -
                                (SelectedDocumentSettings.LabelColumns
                                 * SelectedDocumentSettings.LabelWidth);
            frameWidth = SelectedDocumentSettings.LabelColumns == 1
                             ? 0
                             : frameWidth / (SelectedDocumentSettings.LabelColumns - 1);
            frameWidth = Math.Round(frameWidth, 2);
            double frameHeight = SelectedDocumentSettings.PageHeight
                                 - SelectedDocumentSettings.TopMargin
                                 - SelectedDocumentSettings.BottomMargin
                                 -
                                 (SelectedDocumentSettings.LabelRows
                                  * SelectedDocumentSettings.LabelHeight);
            frameHeight = SelectedDocumentSettings.LabelRows == 1
                              ? 0
                              : frameHeight / (SelectedDocumentSettings.LabelRows - 1);
            frameHeight = Math.Round(frameHeight, 2);
            double x = SelectedDocumentSettings.LeftMargin
                       +
                       column * (Math.Round(SelectedDocumentSettings.LabelWidth, 2) + frameWidth);
            double y = SelectedDocumentSettings.TopMargin
                       + row * (Math.Round(SelectedDocumentSettings.LabelHeight, 2) + frameHeight);

            return new Rectangle((int)Math.Round(x * 100, 0), (int)Math.Round(y * 100, 0),
                                 (int)Math.Round(SelectedDocumentSettings.LabelWidth * 100, 0),
                                 (int)Math.Round(SelectedDocumentSettings.LabelHeight * 100, 0));
        }

        /// <summary>
        ///     DESCRIPTION: pageNumberUpDown ValueChanged event
        /// </summary>
        private void pageNumberUpDown_ValueChanged(object sender, System.EventArgs e)
        {
            // A revert below clears this flag before assigning Value; the ValueChanged that the
            // assignment raises lands here, sets the flag again and does nothing else.
            if (mTriggerPageNumberUpDownEvent == false)
            {
                mTriggerPageNumberUpDownEvent = true;
                return;
            }

            //if page text box is connected to the DB
            bool isBound = IsDatabaseBound();
            // For bound designs a page is accepted only if the data source returns rows for it.
            if (isBound)
            {
                if (!DoesPageExist((int)pageNumberUpDown.Value))
                {
                    // error.1202 is translated with the requested page number as its argument and
                    // shown to the user.
                    string message = mLanguageTranslator.Translate("error.1202",
                                                                   new[] { pageNumberUpDown.Value.ToString() });
                    MessageBox.Show(message);
                    mTriggerPageNumberUpDownEvent = false;
                    // Puts the spinner back on the page already shown, which is still
                    // mPrintingPage.
                    pageNumberUpDown.Value = mPrintingPage;
                    return;
                }
                else
                {
                    // An accepted page moves the preview there and repaints at once.
                    mPrintingPage = (int)pageNumberUpDown.Value;
                    paperPanel.Refresh();
                }
            }
            else
            {
                // Sequence designs are checked against the sheet count from DoesPageExist before
                // the preview moves.
                if (this.LabelDesign.SequenceHighValue > 0)
                {
                    if (!DoesPageExist((int)pageNumberUpDown.Value))
                    {
                        string message = mLanguageTranslator.Translate("error.1202",
                                                                       new[] { pageNumberUpDown.Value.ToString() });
                        MessageBox.Show(message);
                        mTriggerPageNumberUpDownEvent = false;
                        pageNumberUpDown.Value = mPrintingPage;
                    }
                    else
                    {
                        mPrintingPage = (int)pageNumberUpDown.Value;
                        paperPanel.Refresh();
                    }
                    return;
                }

                // Designs without data or sequence have only page 1, so the preview stays there
                // whatever was entered.
                mPrintingPage = 1;
                if (pageNumberUpDown.Value != 1)
                {
                    string message = mLanguageTranslator.Translate("error.1202",
                                                                   new[] { pageNumberUpDown.Value.ToString() });
                    MessageBox.Show(message);
                    // This assignment raises ValueChanged again; with the value now 1 that second
                    // call only sets mPrintingPage to 1.
                    pageNumberUpDown.Value = 1;
                }
            }
        }

        /// <summary>
        ///     DESCRIPTION: DESCRIPTION: method that check weather page with requested number
        ///     exists, works for both bind and unbinde fields
        /// </summary>
        public bool DoesPageExist(int pPageNumber)
        {
            // Unbound designs always have page 1; beyond it a page exists only when the sequence's
            // sheet count reaches it.
            bool tmpRetVal = false;
            bool isBound = IsDatabaseBound();
            if (!isBound)
            {
                if (pPageNumber == 1)
                {
                    tmpRetVal = true;
                }
                else if (this.LabelDesign.SequenceHighValue > 0)
                {
                    // ceil(SequenceHighValue / labels per page): 45 values at 20 per page give 3
                    // pages, so page 3 exists and page 4 does not.
                    float tmpNumPerPage = this.SelectedDocumentSettings.LabelColumns * this.SelectedDocumentSettings.
                                                                                           LabelRows;
                    float tmpPagesNum = (float)Math.Ceiling((this.LabelDesign.SequenceHighValue / tmpNumPerPage));
                    tmpRetVal = pPageNumber <= tmpPagesNum;
                }
                else
                {
                    tmpRetVal = false;
                }
            }
            else
            {
                // Queries the data page the same way DrawPage does; the shared data link keeps the
                // PageSize and CurrentIndex set here, and DrawPage sets both itself before
                // reading, so drawing does not depend on them.
                int tmpTotalNumberOfLabels = this.SelectedDocumentSettings.LabelRows * this.SelectedDocumentSettings.
                                                                                           LabelColumns;
                this.LabelDesign.databaseLink.PageSize = tmpTotalNumberOfLabels;
                this.LabelDesign.databaseLink.CurrentIndex = (pPageNumber - 1) * tmpTotalNumberOfLabels;
                DataTable tmpDataTable = this.LabelDesign.databaseLink.GetDataPage(false);
                // A page with at least one row counts as existing, even if it fills only part of
                // the sheet.
                if (tmpDataTable != null && tmpDataTable.Rows != null && tmpDataTable.Rows.Count > 0)
                {
                    tmpRetVal = true;
                }
            }

            return tmpRetVal;
        }


        /// <summary>
        ///     DESCRIPTION: Returns total number of pages in database.
        /// </summary>
        public int GetTotalPages()
        {
            // Walks the pages from 1 upward until one returns no rows, keeping the last number
            // that had rows.
            int tmpRetVal = 0;
            if (IsDatabaseBound())
            {
                int tmpPageNumber = 1;
                bool tmpStop = true;
                int tmpTotalNumberOfLabels = SelectedDocumentSettings.LabelRows
                                             *
                                             SelectedDocumentSettings.LabelColumns;
                this.LabelDesign.databaseLink.PageSize = tmpTotalNumberOfLabels;
                DataTable tmpDataTable = null;
                while (tmpStop)
                {
                    // With 65 rows and 30 labels per page, pages 1, 2 and 3 return rows and page 4
                    // does not, so the result is 3; an empty source gives 0.
                    this.LabelDesign.databaseLink.CurrentIndex = (tmpPageNumber - 1) * tmpTotalNumberOfLabels;
                    tmpDataTable = this.LabelDesign.databaseLink.GetDataPage(false);
                    if ((tmpDataTable != null) && (tmpDataTable.Rows != null) && (tmpDataTable.Rows.Count > 0))
                        tmpRetVal = tmpPageNumber++;
                    else
                        tmpStop = false;
                }
            }
            else
            {
                // Unbound designs always count a single page.
                tmpRetVal = 1;
            }

            return tmpRetVal;
        }

        /// <summary>
        ///     DESCRIPTION: Previewer Resize event
        /// </summary>
        private void BarcodePrintPreviewDialog_Resize(object sender, EventArgs e)
        {
            // Re-centres the paper panel for the new form width. Mono's autoscale resizes the form
            // inside InitializeComponent, before any design is assigned.
            if (SelectedDocumentSettings != null)
                this.AdjustDisplayedPaperSize();
        }

        /// <summary>
        ///     DESCRIPTION: Draws label element to graphics object
        /// </summary>
        private void DrawElement(Graphics pG, ControlProxyBase pProxyElement, string pDestination, DataRow pRow)
        {
            // The caller's transform, already moved to the label's corner, is restored on every
            // exit so the next element starts from the label origin.
            Matrix transform = pG.Transform;
            System.Drawing.PointF location;
            SizeF size;
            // Location and size come back in hundredths of an inch, converted from the dialog's
            // measurement unit.
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            ControlOsnova kontrola = pProxyElement.Kontrola;

            // Centre of the element relative to its own corner, passed to Painter.PaintAll
            // together with the element's box.
            var center = new PointF(size.Width / 2.0F, size.Height / 2.0F);
            float cx = center.X;
            float cy = center.Y;

            // From here on coordinates start at the element's own top-left corner, so rect sits at
            // 0, 0 with the element's size.
            pG.TranslateTransform(location.X, location.Y);

            Rectangle rect = Rectangle.Round(new RectangleF(new PointF(0f, 0f), size));
            // The element's static text is the default; a data value, the date or a sequence
            // number replaces it below.
            string text = kontrola.TextData;
            string columnName = kontrola.DatabaseColumnName ?? string.Empty;
            // A format mask counts only when it is not blank and does not contain "Default";
            // otherwise the application-wide formats apply.
            bool hasFormatMask = kontrola.FormatMask != null && kontrola.FormatMask.Trim().Length > 0
                                 && !kontrola.FormatMask.Contains("Default");

            // Any column name other than the date token needs a data row; the current date is
            // handled further down and needs none.
            if (columnName.Length > 0 && !columnName.Contains(">Current DateTime<"))
            {
                if (pRow == null)
                {
                    //show error if data row is missing
                    pG.Transform = transform;
                    string message = mLanguageTranslator.Translate("error.1201", null);
                    DrawError(pG, pProxyElement, pDestination, message);
                    return;
                }

                try
                {
                    // With a row, the sequence token is replaced by the value in the column named
                    // after the control, kontrola.Name.
                    if (columnName.Contains(">Number Sequence<"))
                    {
                        text = columnName.Replace(">Number Sequence<", pRow[kontrola.Name].ToString());
                    }
                    else
                    {
                        // Settings without a NumberFormat are filled from the current culture and
                        // "#,##0.00"; settings the user has made are kept.
                        if (ForLabDesigner.frm.mAppSettings.NumberFormat == null)
                        {
                            CultureInfo culture = CultureInfo.CurrentCulture;
                            ForLabDesigner.frm.mAppSettings.NumberGroupSeparator = culture.NumberFormat.NumberGroupSeparator;
                            ForLabDesigner.frm.mAppSettings.NumberDecimalSeparator = culture.NumberFormat.NumberDecimalSeparator;
                            ForLabDesigner.frm.mAppSettings.NumberFormat = "#,##0.00";
                            ForLabDesigner.frm.mAppSettings.DateSeparator = culture.DateTimeFormat.DateSeparator;
                            ForLabDesigner.frm.mAppSettings.TimeSeparator = culture.DateTimeFormat.TimeSeparator;
                            ForLabDesigner.frm.mAppSettings.FullDateTimePattern = culture.DateTimeFormat.FullDateTimePattern;
                        }

                        // Reading a column the row lacks throws, and the catch below turns that
                        // into a message drawn in place of the element.
                        object value = pRow[columnName];
                        // Dates use the mask when one is present, otherwise the application's full
                        // date-time pattern, with its own date and time separators.
                        if (value is DateTime)
                        {
                            string dateFormat = ForLabDesigner.frm.mAppSettings.FullDateTimePattern;
                            if (hasFormatMask)
                                dateFormat = kontrola.FormatMask;
                            text = Painter.Date2StringFormatted(Convert.ToDateTime(value), dateFormat,
                                                               ForLabDesigner.frm.mAppSettings.DateSeparator,
                                                               ForLabDesigner.frm.mAppSettings.TimeSeparator);
                        }
                        else if (value is decimal || value is double)
                        {
                            // Barcode elements always get the fixed "###.##" pattern and ignore
                            // any mask.
                            if (pProxyElement is ControlProxyBarcode)
                            {
                                text = Painter.Number2StringFormatted(Convert.ToDecimal(value), "###.##",
                                                                     ForLabDesigner.frm.mAppSettings.NumberGroupSeparator,
                                                                     ForLabDesigner.frm.mAppSettings.NumberDecimalSeparator);
                            }
                            else
                            {
                                // Other elements use the mask when present, otherwise the
                                // application's number format, with its group and decimal
                                // separators.
                                string numberFormat = ForLabDesigner.frm.mAppSettings.NumberFormat;
                                if (hasFormatMask)
                                    numberFormat = kontrola.FormatMask;
                                text = Painter.Number2StringFormatted(Convert.ToDecimal(value), numberFormat,
                                                                     ForLabDesigner.frm.mAppSettings.NumberGroupSeparator,
                                                                     ForLabDesigner.frm.mAppSettings.NumberDecimalSeparator);
                            }
                        }
                        else
                        {
                            // Every other value type is shown through its ToString.
                            text = value.ToString();
                        }
                    }
                }
                catch (Exception exc)
                {
                    string message = "Error: " + exc.Message +
                                     " It seems that data source structure has been changed since label design.";
                    // Drawn in place of the element, as a missing row is.
                    pG.Transform = transform;
                    DrawError(pG, pProxyElement, pDestination, message);
                    return;
                }
            }
            else if (columnName.Contains(">Current DateTime<"))
            {
                // The current time is read at each draw, so the preview and a later printout can
                // show different times.
                string dateFormat = ForLabDesigner.frm.mAppSettings.FullDateTimePattern;
                if (hasFormatMask)
                    dateFormat = kontrola.FormatMask;
                // Only the token is replaced; any text around it in the column name stays in the
                // output.
                text = columnName.Replace(">Current DateTime<",
                                          Painter.Date2StringFormatted(DateTime.Now, dateFormat,
                                                                      ForLabDesigner.frm.mAppSettings.DateSeparator,
                                                                      ForLabDesigner.frm.mAppSettings.TimeSeparator));
            }
            else if (columnName.Contains(">Number Sequence<"))
            {
                // The counter is stored on the control, so it advances once per drawn label.
                // DrawPage sets it to the first value of the page before the page's labels.
                text = columnName.Replace(">Number Sequence<",
                                          string.Format("{0}", Convert.ToInt32(kontrola.CurrentSequenceValue)));
                // Increasing counters step by 1 and restart from ArcStartAngle once they pass
                // ArcSweepAngle: with the value at 5 and ArcSweepAngle 5, this label shows 5 and
                // the next one restarts from ArcStartAngle.
                if (kontrola.SequenceIncreasingDirection)
                {
                    kontrola.CurrentSequenceValue += 1f;
                    if (kontrola.CurrentSequenceValue > kontrola.ArcSweepAngle)
                        kontrola.CurrentSequenceValue = kontrola.ArcStartAngle;
                }
                else
                {
                    // Decreasing counters step down by 1 and restart from ArcStartAngle once they
                    // drop below ArcSweepAngle.
                    kontrola.CurrentSequenceValue -= 1f;
                    if (kontrola.CurrentSequenceValue < kontrola.ArcSweepAngle)
                        kontrola.CurrentSequenceValue = kontrola.ArcStartAngle;
                }
            }

            // Painter.PaintAll draws the element in its local box with the resolved text, in
            // previewer mode for both screen and paper.
            Painter.PaintAll(pG, kontrola, rect, cx, cy, text, Enums.WorkingArea.Previewer);
            pG.Transform = transform;
        }

        private void DrawElementImage(Graphics pG, ControlProxyImage pProxyElement, string pDestination, DataRow pRow)
        {
            // Transform and clip are kept so they can be restored after the possibly rotated image
            // is drawn.
            Matrix transform = pG.Transform;
            var region = pG.Clip;
            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            double rotation = 0;
            // Degrees become radians, and angles of 180 or more are reduced by 180 because a
            // rectangle's bounding box repeats every half turn: 200 degrees gives the box of 20.
            if (pProxyElement.Rotation < 180)
            {
                rotation = pProxyElement.Rotation * 0.017453278;
            }
            else
            {
                rotation = Math.Abs(pProxyElement.Rotation - 180) * 0.017453278;
            }

            // Bounding box of the rotated element: 200 by 100 at 30 degrees needs 200 × 0.866 +
            // 100 × 0.5 = 223.2 by 100 × 0.866 + 200 × 0.5 = 186.6.
            double newWidth = Math.Abs(size.Width * Math.Cos(rotation)) + Math.Abs(size.Height * Math.Sin(rotation));
            double newHeight = Math.Abs(size.Height * Math.Cos(rotation)) + Math.Abs(size.Width * Math.Sin(rotation));

            double newAspectRatio = Math.Abs(newWidth / newHeight);
            double originalAspectRatio = size.Width / size.Height;
            double scale = 0;
            // The scale fits the rotated box back into the element along its tighter side; in the
            // example 223.2 / 186.6 ≈ 1.2 is below 2, so the height decides and the scale is 100 /
            // 186.6 ≈ 0.536.
            if (newAspectRatio > originalAspectRatio)
            {
                scale = size.Width / Math.Abs(newWidth);
            }
            else
            {
                scale = size.Height / Math.Abs(newHeight);
            }

            Rectangle rectangle = new Rectangle(new Point((int)location.X, (int)location.Y),
                                                new Size((int)size.Width, (int)size.Height));
            // Black outline of the element's unrotated box, drawn before any rotation is applied.
            pG.DrawRectangle(Pens.Black, rectangle);

            // For angles other than 90 and 270 the image shrinks by the scale and stays centred:
            // 200 by 100 at 0.536 becomes 107.2 by 53.6, moved in by 46.4 and 23.2.
            if (pProxyElement.Rotation != 90.0f && pProxyElement.Rotation != 270.0f)
            {
                float width = size.Width;
                float height = size.Height;
                size.Width = (float)(size.Width * scale);
                size.Height = (float)(size.Height * scale);
                location.X = location.X + ((width - size.Width) / 2);
                location.Y = location.Y + ((height - size.Height) / 2);
            }
            else if (pProxyElement.Rotation == 90.0f || pProxyElement.Rotation == 270.0f)
            {
                // At 90 and 270 the box is swapped around the same centre: 200 by 100 moves 50
                // right and 50 up and becomes 100 by 200.
                float newDimension = 0.5f * (size.Width - size.Height);
                PointF newLeftTopPointElement = new PointF(location.X + newDimension,
                                                           location.Y - newDimension);
                location.X = newLeftTopPointElement.X;
                location.Y = newLeftTopPointElement.Y;

                //image width
                float width = size.Width;
                size.Width = size.Height;
                size.Height = width;
            }

            // Rotation turns about the centre of the adjusted box, on top of the transform already
            // in place.
            if (pProxyElement.Rotation != 0f)
            {
                Matrix matrix = pG.Transform.Clone();
                PointF point = new PointF(location.X + size.Width / 2,
                                          location.Y + size.Height / 2);

                matrix.RotateAt(pProxyElement.Rotation, point);
                pG.Transform = matrix;
            }

            string imageLocation = pProxyElement.ImageLocation;
            // A path shorter than two characters counts as no image, and error.1101 is drawn in
            // place of the element.
            if (imageLocation == null || imageLocation.Length < 2)
            {
                string message = mLanguageTranslator.Translate("error.1101", null);
                DrawError(pG, pProxyElement, pDestination, message);
                return;
            }
            else
            {
                try
                {
                    // A file that Bitmap cannot open raises ArgumentException, and error.1102
                    // naming the path is drawn instead.
                    using (Image image = new Bitmap(imageLocation))
                    {
                        //adjust image size if neccesary
                        using (Image img = pProxyElement.Sizing ? new Bitmap(image, size.ToSize()) : image)
                        {
                            // The source rectangle is read in the destination's units, the panel's
                            // page unit on screen and pixels on paper; the red outline marks the
                            // area the image was drawn into.
                            pG.DrawImage(img, new RectangleF(location, size), new RectangleF(new PointF(0, 0), size),
                                         pDestination == "Panel"
                                             ? pG.PageUnit
                                             : GraphicsUnit.Pixel);
                            using (Pen p = new Pen(Brushes.Red, 0f))
                            {
                                pG.DrawRectangle(p, Rectangle.Truncate(new RectangleF(location, size)));
                            }
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    string message = mLanguageTranslator.Translate("error.1102", new[] { imageLocation });
                    DrawError(pG, pProxyElement, pDestination, message);
                }
            }

            pG.Transform = transform;
            pG.Clip = region;
        }

        private void DrawElementImage_Fenladex_Proba(Graphics pG, ControlProxyImage pProxyElement, string pDestination,
                                                 DataRow pRow)
        {
            // Draws the image over the element's full box, rotated about its centre, without the
            // fitting and the 90 and 270 degree swap of DrawElementImage; a missing or unreadable
            // file draws error.1101 or error.1102.
            Matrix transform = pG.Transform;
            var region = pG.Clip;
            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            if (pProxyElement.Rotation != 0f)
            {
                Matrix matrix = pG.Transform.Clone();
                PointF point =
                    new PointF(
                            location.X + size.Width / 2f,
                            location.Y + size.Height / 2f);
                matrix.RotateAt(pProxyElement.Rotation, point);
                pG.Transform = matrix;
            }

            string imageLocation = pProxyElement.ImageLocation;
            if (imageLocation == null || imageLocation.Length < 2)
            {
                string message = mLanguageTranslator.Translate("error.1101", null);
                DrawError(pG, pProxyElement, pDestination, message);
                return;
            }

            try
            {
                using (Image image = new Bitmap(imageLocation))
                {
                    //adjust image size if neccesary
                    using (Image img = pProxyElement.Sizing ? new Bitmap(image, size.ToSize()) : image)
                    {
                        pG.DrawImage(img, new RectangleF(location, size), new RectangleF(new PointF(0, 0), size),
                                     pDestination == "Panel"
                                         ? pG.PageUnit
                                         : GraphicsUnit.Pixel);
                    }
                }
            }
            catch (System.ArgumentException)
            {
                string message = mLanguageTranslator.Translate("error.1102", new[] { imageLocation });
                DrawError(pG, pProxyElement, pDestination, message);
            }

            pG.Transform = transform;
            pG.Clip = region;
        }

        private void DrawElementImage_Zaldalor(Graphics pG, ControlProxyImage pProxyElement, string pDestination,
                                              DataRow pRow)
        {
            // Positions the image with the static ActiveMeasurementUnit rather than the dialog's
            // settings, giving position and size in hundredths of an inch.
            Matrix transform = pG.Transform;

            bool isInch = ObteDex.DocumentSettings.ActiveMeasurementUnit ==
                      Enums.MeasurementUnit.Inch;
            float faktorKonverzije = isInch ? 1.0F : ConversionLib.InchesPerMillimeter;

            float prvaPozicija = pProxyElement.LeftPosition * 100.0f * faktorKonverzije;
            float drugaPozicija = pProxyElement.TopPosition * 100.0f * faktorKonverzije;

            float sizeWidth = pProxyElement.ElementSize.Width * 100.0f * faktorKonverzije;
            float sizeHeight = pProxyElement.ElementSize.Height * 100.0f * faktorKonverzije;
            RectangleF drawingRect = new RectangleF(prvaPozicija, drugaPozicija, sizeWidth, sizeHeight);

            ControlOsnova kontrola = pProxyElement.Kontrola;

            // Control pixels per inch of element width and height, the ratios behind the scale
            // computed below.
            float sizeFactorX = kontrola.DisplayRectangle.Width /
                               (drawingRect.Width / 100.0F);
            float sizeFactorY = kontrola.DisplayRectangle.Height /
                               (drawingRect.Height / 100.0F);

            // DpiX cancels out here, so the scale equals sizeFactorX / 100. For example, a 192 px
            // wide control for a 2 in element gives 96 / 100 = 0.96.
            float newDPItoDPIXIndex = sizeFactorX / pG.DpiX;
            float newDPItoDPIYIndex = sizeFactorY / pG.DpiY;

            float koeficijentX = pG.DpiX / 100;
            koeficijentX = koeficijentX * newDPItoDPIXIndex;
            float koeficijentY = pG.DpiY / 100;
            koeficijentY = koeficijentY * newDPItoDPIYIndex;

            // The scale matrix replaces pG's transform entirely, so drawingRect is measured from
            // the surface's origin rather than from the label.
            using (Matrix scaleMatrix = new Matrix())
            {
                scaleMatrix.Scale(koeficijentX, koeficijentY);
                pG.Transform = scaleMatrix;
            }

            Bitmap rotatedImage = null;
            string imageLocation = pProxyElement.ImageLocation;
            float rotacija = pProxyElement.Rotation;

            if (rotatedImage == null)
            {
                // The form's caption picks the source: the placeholder resource when it is empty
                // or ends with "Select File", otherwise the file at ImageLocation.
                using (Bitmap image2 = this.Text.EndsWith("Select File") || this.Text.Length == 0 ?
                                  Resources.placeholder : new Bitmap(imageLocation))
                {
                    // Positive angles rotate the bitmap about its centre; zero or negative angles
                    // pass 0 with the flag false.
                    if (rotacija > 0)
                        rotatedImage = ControlOsnova.RotateImage(image2, image2.Width / 2, image2.Height / 2, rotacija, true);
                    else
                        rotatedImage = ControlOsnova.RotateImage(image2, image2.Width / 2, image2.Height / 2, 0F, false);
                }
            }

            // The whole rotated bitmap, read in its own pixels, is stretched into the truncated
            // drawing rectangle.
            pG.DrawImage(rotatedImage, Rectangle.Truncate(drawingRect), 0, 0, rotatedImage.Width,
                               rotatedImage.Height,
                               GraphicsUnit.Pixel);

            pG.Transform = transform;
        }

        private void DrawElementText_Original(Graphics pG, ControlProxyText pProxyElement, string pDestination,
                                              DataRow pRow)
        {
            // Draws a text element straight with DrawString: the font is rebuilt for the
            // destination, bound text comes from the row, and rotation turns about the element's
            // centre.
            Matrix transform = pG.Transform;
            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            // On the panel the size is divided by DpiY / 100 to cancel the DPI factor
            // ScaleGraphics adds: 10 pt at 96 DPI becomes 10.42 pt, which the 0.96 scale brings
            // back to 10 pt at 100% zoom.
            float emSize = pProxyElement.CurrentFont.SizeInPoints;
            if (pDestination == "Panel")
            {
                emSize = emSize / (pG.DpiY / 100);
            }

            string text = pProxyElement.Text;
            // A bound element needs a row; without one error.1201 is drawn, and with one the
            // column value is cast to string.
            if (pProxyElement.DataSourceColumnName != null && pProxyElement.DataSourceColumnName.Length > 0)
            {
                if (pRow == null)
                {
                    //show error if data row is missing
                    string message = mLanguageTranslator.Translate("error.1201", null);
                    DrawError(pG, pProxyElement, pDestination, message);
                    return;
                }
                else
                {
                    text = (string)pRow[pProxyElement.DataSourceColumnName];
                }
            }

            Font font = new Font(pProxyElement.CurrentFont.FontFamily, emSize, pProxyElement.CurrentFont.Style);

            // Opacity acts as transparency here: 0 gives alpha 255, fully opaque, and 25 gives
            // 0.75 × 255 = 191.
            int alpha = (int)((Math.Abs(100 - pProxyElement.Opacity) / 100.0f) * 255);
            using (Brush brush = new SolidBrush(Color.FromArgb(alpha, pProxyElement.FontColor)))
            {
                // Rotation turns about the element's centre on top of the current transform.
                if (pProxyElement.Rotation != 0f)
                {
                    Matrix matrix = pG.Transform.Clone();
                    PointF point = new PointF(location.X + size.Width / 2f, location.Y + size.Height / 2f);
                    matrix.RotateAt(pProxyElement.Rotation, point);
                    pG.Transform = matrix;
                }

                Rectangle rect = new Rectangle(new Point((int)location.X, (int)location.Y), size.ToSize());
                // Unstretched text wraps inside the element box and is trimmed at a character;
                // stretched text goes to DrawText, which scales it to fill the box.
                if (!pProxyElement.StrechText)
                {
                    StringFormat formatString = new StringFormat();
                    //add trim
                    formatString.Trimming = StringTrimming.Character;
                    pG.DrawString(text, font, brush, rect, formatString);
                }
                if (pProxyElement.StrechText)
                {
                    DrawText(pG, text, font, Color.FromArgb(alpha, pProxyElement.FontColor),
                             pProxyElement.StrechText, location, size.ToSize());
                }
            }

            pG.Transform = transform;
        }

        private void DrawElementTextZZ(Graphics pG, ControlProxyText pProxyElement, string pDestination, DataRow pRow)
        {
            // Draws a text element through Painter.DrawTextElementZ, passing the element's box and
            // the largest rectangle of the same proportions that fits its RotationAngle, with the
            // drawing rotated about the box's centre.
            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);
            ControlOsnova kontrola = pProxyElement.Kontrola;

            var center = new PointF(size.Width / 2.0F, size.Height / 2.0F);
            float cx = center.X;
            float cy = center.Y;

            pG.TranslateTransform(location.X, location.Y);

            Rectangle lRect = Rectangle.Round(new RectangleF(new PointF(0f, 0f), size));
            Rectangle largestRotatedRect = Painter.CalculateLargestProportionalRect(
                    Painter.ConvertToRadians(kontrola.RotationAngle), lRect);

            // The Graphics state is saved before rotating and restored after drawing, which undoes
            // the rotation; the translation to the element made above is kept in backup.
            GraphicsState state = pG.Save();
            Matrix matrix = new Matrix();
            matrix = pG.Transform.Clone();
            matrix.RotateAt(kontrola.RotationAngle, new PointF(cx, cy));

            Matrix backup = pG.Transform;
            pG.Transform = matrix;

            Painter.DrawTextElementZ(kontrola, pG, lRect, largestRotatedRect, kontrola.TextData, Enums.WorkingArea.Previewer);
            pG.Restore(state);

            pG.Transform = backup;
        }

        /// <summary>
        /// DESCRIPTION: draws text element
        /// </summary>
        private void DrawElementText(Graphics pG, ControlProxyText pProxyElement, string pDestination, DataRow pRow)
        {
            Matrix transform = pG.Transform;

            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);
            ControlOsnova kontrola = pProxyElement.Kontrola;
            // Clears the control's cached image so ControlOsnova.DrawTextElement_unused renders it
            // anew at the element's position, with the element's centre passed along.
            kontrola.ResetCacheImage();

            var center = new PointF(size.Width / 2.0F, size.Height / 2.0F);
            float cx = center.X;
            float cy = center.Y;

            pG.TranslateTransform(location.X, location.Y);

            ControlOsnova.DrawTextElement_unused(kontrola, pG, cx, cy, Enums.WorkingArea.Previewer);
            pG.Transform = transform;
        }

        /// <summary>
        /// DESCRIPTION: draws barcode element
        /// </summary>
        private void DrawElementBarcode(Graphics pG, ControlProxyBarcode pProxyElement, string pDestination, DataRow pRow)
        {
            Matrix transform = pG.Transform;
            // The BarCode for this symbology comes from the map filled by PopulateBarcodeMap; a
            // symbology missing from the map throws KeyNotFoundException.
            BarCode barcode = mBarcodesUsedMap[pProxyElement.BarcodeSimbology];
            // One BarCode instance is reused by every element with this symbology, so
            // magnification and font left by the previous element are reset before use.
            barcode.PercentMagnification = 100;
            barcode.Font = null;
            string text = pProxyElement.Text;
            // Bound elements read their text from the row, cast to string; a missing row draws
            // error.1201.
            if (pProxyElement.DatabaseColumnName != null && pProxyElement.DatabaseColumnName.Length > 0)
            {
                if (pRow == null)
                {
                    //show error if data row is missing
                    string message = mLanguageTranslator.Translate("error.1201", null);
                    DrawError(pG, pProxyElement, pDestination, message);
                    return;
                }
                else
                {
                    text = (string)pRow[pProxyElement.DatabaseColumnName];
                }
            }

            // Empty data is reported with error.920 instead of being encoded.
            if ((text == null) || (text.Length == 0))
            {
                string message = mLanguageTranslator.Translate("error.920", null);
                DrawError(pG, pProxyElement, pDestination, message);
                return;
            }

            //test if data is OK
            barcode.setBarCodeString(text);
            // The symbology checks the string once it is set; an invalid one is reported in place
            // of the bars.
            if (!barcode.isBarCodeStringValid())
            {
                string message = barcode.getBarcodeErrorMessage();
                // Messages starting with the key error.9000 carry extra text: the key is
                // translated with the barcode name and data and the remainder is appended, so
                // "error.9000 (x)" becomes the translation followed by " (x)".
                if (message.Length >= 10 && message.Substring(0, 10) == "error.9000")
                {
                    message = mLanguageTranslator.Translate("error.9000",
                                                            new[]
                                                                {
                                                                    barcode.getBarcodeName(),
                                                                    text
                                                                }) + message.Substring(10);
                }
                else
                {
                    // Otherwise the whole message is a translation key, filled in with the barcode
                    // name and the data.
                    message =
                        mLanguageTranslator.Translate(barcode.getBarcodeErrorMessage(),
                                                      new[]
                                                          {
                                                              barcode.getBarcodeName(),
                                                              text
                                                          });
                }


                DrawError(pG, pProxyElement, pDestination, message);
                return;
            }

            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            // At 90 and 270 degrees the box is swapped around its centre, as for images, so the
            // bars fill the turned element.
            if (pProxyElement.Rotation == 90.0f ||
                pProxyElement.Rotation == 270.0f)
            {
                float width = size.Width;
                float height = size.Height;

                float locationX = location.X;
                float locationY = location.Y;


                float newDimension = 0.5f * (width - height);
                PointF newLeftTopPointElement = new PointF(locationX + newDimension,
                                                           locationY - newDimension);

                locationX = newLeftTopPointElement.X;
                locationY = newLeftTopPointElement.Y;

                //image width
                width = size.Width;
                size.Width = size.Height;
                size.Height = width;

                location.X = locationX;
                location.Y = locationY;
            }

            RectangleF rect = new RectangleF(location, size);

            //set properties
            barcode.ShowLabel = pProxyElement.ShowLabel;
            barcode.ShowLabelAbove = pProxyElement.ShowLabelAbove;
            // The element's magnification is used only when automatic sizing is off; otherwise the
            // 100 set above stays.
            if (!pProxyElement.AdjustBarcodeSize)
                barcode.PercentMagnification = pProxyElement.Magnification;
            barcode.FontSizeProportional = pProxyElement.FontSizeProportional;
            barcode.Font = pProxyElement.CurrentFont;
            // BackgroundTransparency 0 gives alpha 255; 50 gives 127.5, which Math.Round takes to
            // 128.
            int alpha = (int)Math.Round((((100.0f - pProxyElement.BackgroundTransparency) / 100.0f) * 255));
            Color color = Color.FromArgb(alpha, pProxyElement.BackColor);

            //draw barcode            
            bool inRange = false;
            string barCodeMessage;
            List<string> messageParameters;
            // DrawBars draws into the element box and reports inRange, and when that is false a
            // message key with its arguments.
            barcode.DrawBars(rect, pG, pDestination, pProxyElement.ForegroundColor, color,
                                                        pProxyElement.Rotation, BarCode.Position.CENTER, pProxyElement.AdjustBarcodeSize,
                                                        out inRange, out barCodeMessage, out messageParameters);

            if (!inRange)
            {
                // An out-of-range result is translated and drawn over the element.
                string message = mLanguageTranslator.Translate(barCodeMessage, messageParameters.ToArray());
                DrawError(pG, pProxyElement, pDestination, message);
            }
        }

        /// <summary>
        /// DESCRIPTION: draws barcode element stripe by stripe
        /// </summary>
        private void DrawElementBarcode_Original(Graphics pG, ControlProxyBarcode pProxyElement, string pDestination)
        {
            Matrix transform = pG.Transform;
            // Draws the bars itself from the stripe widths instead of calling DrawBars; invalid
            // data is only logged and nothing is drawn.
            BarCode barcode = mBarcodesUsedMap[pProxyElement.BarcodeSimbology];
            string text = pProxyElement.Text;
            barcode.setBarCodeString(text);
            if (!barcode.isBarCodeStringValid())
            {
                log.Error("Error - barcode string is not valid - symbology: " + pProxyElement.BarcodeSimbology +
                          "; data >" + text + "<");
                return;
            }

            // Stripes alternate colour, and getStartWith() returning 0 means the first stripe is
            // black.
            int[] stripes = barcode.getStripes();
            Color stripeColor = barcode.getStartWith() == 0 ? Color.Black : Color.White;

            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);

            //painting of element
            Rectangle elementRect = new Rectangle(new Point((int)location.X, (int)location.Y), size.ToSize());
            using (Pen p = new Pen(Brushes.Red, 0f))
            {
                pG.DrawRectangle(p, elementRect);
            }

            Rectangle rect = new Rectangle(Point.Round(location), size.ToSize());
            int marginTop = 0;
            int marginLeft = 0;
            int marginBottom = 0;
            int marginRight = 0;

            // The best X dimension in inches is found for the element size converted from
            // hundredths, and barWidth is that value in hundredths: 0.01 inch gives 1 unit, so a
            // stripe value of 3 is 3 units wide.
            float xDimension = barcode.FindBestFitXDimension(new SizeF(rect.Size.Width / 100f, rect.Size.Height / 100f));
            barcode.XDimension = xDimension;
            double barWidth = xDimension * 100f;

            float x = rect.X + marginLeft;
            float y = rect.Y + marginTop;

            // Barcode area: left quiet zone, symbol width and right quiet zone, scaled to
            // hundredths of an inch.
            RectangleF barcodeRect = new RectangleF(x, y,
                                                    (barcode.LeftQuietZone + barcode.Width + barcode.RightQuietZone) * 100f,
                                                    rect.Height - marginTop - marginBottom);
            float requiredWidth = barcode.getStripesNum() * (float)barWidth;
            float availableWidth = rect.Width - marginLeft - marginRight;
            // Overflow is only logged; the bars are still drawn and may run past the element.
            if (requiredWidth > availableWidth)
            {
                log.Error("Error: insufficent space to draw barcode: " + pProxyElement.BarcodeSimbology +
                          "; data >" + text + "<");
            }

            using (Brush blackBrush = new SolidBrush(Color.Black))
            using (Brush whiteBrush = new SolidBrush(Color.White))
            {
                Brush brush = stripeColor == Color.Black ? blackBrush : whiteBrush;
                float stripeWidth = barcode.LeftQuietZone * 100f;
                float stripeHeight = rect.Height - marginTop - marginBottom;
                // Quiet zones are shown in yellow on screen only; on paper they stay blank but
                // still take up space.
                if (pDestination == "Panel")
                {
                    pG.FillRectangle(Brushes.Yellow, x, y, stripeWidth, stripeHeight);
                }
                x += stripeWidth;

                // Each stripe is stripes[i] bar widths wide, and the colour flips after every
                // stripe.
                for (int i = 0; i < stripes.Length; i++)
                {
                    stripeWidth = (float)(stripes[i] * barWidth);
                    pG.FillRectangle(brush, x, y, stripeWidth, stripeHeight);
                    x += (float)(stripes[i] * barWidth);
                    stripeColor = stripeColor == Color.White ? Color.Black : Color.White;
                    brush = stripeColor == Color.Black ? blackBrush : whiteBrush;
                }

                stripeWidth = barcode.RightQuietZone * 100f;
                if (pDestination == "Panel")
                {
                    pG.FillRectangle(Brushes.Yellow, x, y, stripeWidth, stripeHeight);
                }
            }

            if (pDestination == "Panel")
            {
                using (Pen p = new Pen(Brushes.Red, 0f))
                {
                    pG.DrawRectangle(p, Rectangle.Truncate(barcodeRect));
                }
            }

            // Add-on symbols draw their extra part, and the human-readable text is drawn last in
            // black.
            if (barcode.isAddOn())
            {
                barcode.drawBarCodeAddOn(pG, Rectangle.Truncate(barcodeRect), rect, barWidth, marginLeft, marginTop);
            }

            barcode.drawBarCodeText(pG, Rectangle.Truncate(barcodeRect), rect, barWidth, marginLeft, marginTop, Color.Black);
            pG.Transform = transform;
        }

        /// <summary>
        /// DESCRIPTION: RecalculateLocationAndSize
        /// </summary>
        public static void RecalculateLocationAndSize(ControlProxyBase pElement, out System.Drawing.PointF oLocation,
                                                      out SizeF oSize, Enums.MeasurementUnit pMeasurementUnit)
        {
            // Converts element position and size to hundredths of an inch: inch values are
            // multiplied by 100, millimetre values additionally by
            // ConversionLib.InchesPerMillimeter, so a left position of 1.5 inches gives 150.
            bool iImperijal = pMeasurementUnit == Enums.MeasurementUnit.Inch;
            float faktorKonverzije = iImperijal ? 1.0F : ConversionLib.InchesPerMillimeter;

            float location_x = pElement.LeftPosition * 100f * faktorKonverzije;
            float location_y = pElement.TopPosition * 100f * faktorKonverzije;

            float size_width = (pElement.ElementSize.Width * 100f * faktorKonverzije);
            float size_height = (pElement.ElementSize.Height * 100f * faktorKonverzije);

            oLocation = new System.Drawing.PointF(location_x, location_y);
            oSize = new SizeF(size_width, size_height);
        }

        /// <summary>
        /// DESCRIPTION: RecalculateLocationAndSize
        /// </summary>
        public static void RecalculateLocationAndSize_Old_Brisanje(float pDpiX, float pDpiY,
                                                                   ControlProxyBase pElement,
                                                                   out System.Drawing.PointF oLocation,
                                                                   out SizeF oSize, string pDestination)
        {
            // Treats position and size as pixels at the given DPI and turns them into hundredths
            // of an inch: 192 pixels at 96 DPI gives 200.
            float scaleFX = pDpiX;
            float scaleFY = pDpiY;

            PointF location = new PointF(((float)pElement.LeftPosition / scaleFX) * 100,
                                         ((float)pElement.TopPosition / scaleFY) * 100);
            SizeF size = new SizeF(((float)pElement.ElementSize.Width / scaleFX) * 100,
                                   ((float)pElement.ElementSize.Height / scaleFY) * 100);

            oLocation = location;
            oSize = size;
        }

        /// <summary>
        /// DESCRIPTION: method that draws text at given location, optionally
        ///              stretched to fill the specified area
        /// </summary>
        private static void DrawText(Graphics pG, string pTextToDraw, Font pFont, Color pTextColor, bool pStretchText,
                                    System.Drawing.PointF pLocation, Size pSize)
        {
            //measure text
            SizeF measuredTextSize = pG.MeasureString(pTextToDraw, pFont);

            //set default values
            Point topLeft = Point.Round(pLocation);
            // Without stretching, the text is simply drawn from the rounded top-left corner at its
            // natural size.
            Size printSize = pSize;

            //prepare rectangle for drawing text
            Rectangle rect = new Rectangle(topLeft, printSize);

            //calculate scale factors
            float scaleFactorX = pSize.Width / measuredTextSize.Width;
            // Stretch factors map the measured text onto the box: text measuring 50 wide in a 100
            // wide box gives 2.
            float scaleFactorY = pSize.Height / measuredTextSize.Height;

            Matrix matrix = pG.Transform;
            if (pStretchText)
            {
                // A zero factor would collapse the transform, so in that case the text is drawn
                // unscaled.
                if ((scaleFactorX != 0) && (scaleFactorY != 0))
                {
                    pG.ScaleTransform(scaleFactorX, scaleFactorY);
                    // The position is divided by the factor because the scale applies to it too: x
                    // = 100 with factor 2 is drawn at 50 and lands at 100.
                    rect.X = (int)(rect.X / scaleFactorX);
                    rect.Y = (int)(rect.Y / scaleFactorY);
                }
            }

            pG.DrawString(pTextToDraw, pFont, new SolidBrush(pTextColor), rect.X, rect.Y);
            // The caller's transform is put back once the text is drawn.
            pG.Transform = matrix;
        }

        /// <summary>
        /// DESCRIPTION: fills map of barcode symbologies used in label design
        /// </summary>
        public void PopulateBarcodeMap()
        {
            // Rebuilt from scratch on each call, so symbologies no longer in the design drop out.
            mBarcodesUsedMap.Clear();
            foreach (ControlProxyBase element in LabelDesign.GetDesignElementsZSorted)
            {
                // Only elements whose exact type is ControlProxyBarcode are collected; subclasses
                // do not pass this test.
                if (element.GetType().Equals(typeof(ControlProxyBarcode)))
                {
                    Enums.BarcodeStyle symbology = ((ControlProxyBarcode)element).BarcodeSimbology;
                    // One BarCode per symbology, created by BarCodeFactory; further elements with
                    // the same symbology reuse it.
                    if (!mBarcodesUsedMap.ContainsKey(symbology))
                    {
                        BarCode barcode = BarCodeFactory.CreateDefaultBarCode(symbology, false);
                        mBarcodesUsedMap.Add(symbology, barcode);
                    }
                }
            }
        }

        /// <summary>
        /// DESCRIPTION: creates bar code object for given symbology
        /// </summary>
        private BarCode CreateBarCode(Enums.BarcodeStyle pSymbology)
        {
            // Maps each listed symbology to its encoder class, the ISBN10 styles using the
            // Bookland classes; a symbology not listed returns null.
            BarCode barcode = null;
            switch (pSymbology)
            {
                case Enums.BarcodeStyle.CODE39:
                    barcode = new Code39();
                    break;
                case Enums.BarcodeStyle.EAN13:
                    barcode = new EAN13();
                    break;
                case Enums.BarcodeStyle.EAN8:
                    barcode = new EAN8();
                    break;
                case Enums.BarcodeStyle.UPCA:
                    barcode = new UPCA();
                    break;
                case Enums.BarcodeStyle.ISBN10:
                    barcode = new Bookland();
                    break;
                case Enums.BarcodeStyle.ISBN10_ADD_ON_2:
                    barcode = new BooklandAddOn2();
                    break;
                case Enums.BarcodeStyle.ISBN10_ADD_ON_5:
                    barcode = new BooklandAddOn5();
                    break;
                case Enums.BarcodeStyle.CODABAR:
                    barcode = new Codabar();
                    break;
                case Enums.BarcodeStyle.CODE128:
                    barcode = new Code128ABC();
                    break;
                case Enums.BarcodeStyle.CODE93:
                    barcode = new Code93();
                    break;
                case Enums.BarcodeStyle.EAN13_ADD_ON_2:
                    barcode = new EAN13AddOn2();
                    break;
                case Enums.BarcodeStyle.EAN13_ADD_ON_5:
                    barcode = new EAN13AddOn5();
                    break;
                case Enums.BarcodeStyle.INTERLEAVED_2_OF_5:
                    barcode = new Interleaved2of5();
                    break;
                case Enums.BarcodeStyle.UPCA_ADD_ON_2:
                    barcode = new UPCAAddOn2();
                    break;
                case Enums.BarcodeStyle.UPCA_ADD_ON_5:
                    barcode = new UPCAAddOn5();
                    break;
                case Enums.BarcodeStyle.UPCE:
                    barcode = new UPCE();
                    break;
            }

            return barcode;
        }

        /// <summary>
        /// DESCRIPTION: method that draws error message onto printout instead
        /// of barcode
        /// </summary>
        private void DrawError(Graphics pG, ControlProxyBase pProxyElement, string pDestination, string pErrorMessage)
        {
            //make text component
            Button parent = new Button();
            // A temporary text element, parented to a throwaway Button, carries the 8 pt Arial
            // font and copies the failed element's position and size.
            ControlProxyText textElement = new ControlProxyText(new ControlOsnova() { Parent = parent });
            textElement.CurrentFont = new Font("Arial", 8);
            textElement.FontColor = Color.Black;
            textElement.TopPosition = pProxyElement.TopPosition;
            textElement.LeftPosition = pProxyElement.LeftPosition;
            textElement.ElementSize = pProxyElement.ElementSize;
            textElement.Opacity = 0;
            textElement.StrechText = false;
            textElement.Text = pErrorMessage;
            //draw text instead of barcode
            PointF location;
            SizeF size;
            // The message box uses the failed element's location and size in hundredths of an
            // inch, under whatever transform the caller left on pG.
            RecalculateLocationAndSize(pProxyElement, out location, out size, SelectedDocumentSettings.MeasurementUnit);
            //painting of element
            Rectangle rect = new Rectangle(new Point((int)location.X, (int)location.Y), size.ToSize());
            using (Pen p = new Pen(Brushes.Red, 0f))
            {
                // A red hairline outlines the element; NoClip lets the message run past the box
                // instead of being cut off.
                pG.DrawRectangle(p, rect);
                using (StringFormat stringAlignment = new StringFormat(StringFormatFlags.NoClip))
                {
                    pG.DrawString(pErrorMessage, textElement.CurrentFont, Brushes.Black, rect, stringAlignment);
                }
            }
            // The element, its parent and its font serve this one message only.
            Font font = textElement.CurrentFont;
            parent.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// DESCRIPTION: draws error on control
        /// </summary>
        public static void DrawErrorOnControl(Graphics pG, ControlProxyBase pProxyElement, string pDestination,
                                              string pErrorMessage)
        {
            //draw text instead of barcode
            PointF location;
            SizeF size;

            // Draws on the control's own surface, so the box starts at 0, 0 whatever the element's
            // position on the label.
            RecalculateLocationAndSize(pProxyElement, out location, out size,
                                       DocumentSettings.ActiveMeasurementUnit);
            location.X = 0;
            location.Y = 0;

            // One unit comes off each dimension so the outline's right and bottom edges stay
            // inside the surface: a 100 wide box is drawn 99 wide.
            size = new SizeF(size.Width - 1f, size.Height - 1f);
            //painting of element
            Rectangle rect = new Rectangle(new Point((int)location.X, (int)location.Y), size.ToSize());
            using (Pen p = new Pen(Brushes.Red, 0f))
            {
                StringFormat stringAlignment = new StringFormat(StringFormatFlags.NoClip);
                var errorFont = new Font("Arial", 8);
                pG.DrawString(pErrorMessage, errorFont, Brushes.Black, rect, stringAlignment);
                pG.DrawRectangle(p, rect);
            }
        }

        /// <summary>
        ///     DESCRIPTION: test for drawing
        /// </summary>
        private void DrawLabelTest(Graphics pG, int pPrintingLabel, string pDestination)
        {
            // Test drawing for one label: outlines its box, clips to it, rotates 30 degrees about
            // its corner, draws a line of digits with its measured size and adds fixed test
            // rectangles.
            Matrix transform = pG.Transform;
            Rectangle rect = CalculateDrawingRectangle(pPrintingLabel);

            using (Pen p = new Pen(Brushes.Black, 0f))
            {
                pG.DrawRectangle(p, rect);
            }

            pG.Clip = new Region(rect);

            {
                Matrix transLabel = new Matrix();
                transLabel = transform.Clone();
                transLabel.Translate(rect.X, rect.Y);
                transLabel.Rotate(30);
                pG.Transform = transLabel;

                float emSize = 8f;

                if (pDestination == "Panel")
                {
                    // Same DPI compensation as for text elements, so the 8 pt test font appears at
                    // 8 pt on the panel at 100% zoom.
                    emSize = emSize / (pG.DpiY / 100);
                }

                string text = "0123456789 0123456789 0123456789 0123456789 0123456789 0123456789";

                using (Font printFont = new Font("Arial", emSize))
                {
                    SizeF tekstSz = pG.MeasureString(text, printFont);
                    pG.DrawString(text, printFont, Brushes.Black, new PointF(0f, 0f));
                    pG.DrawString(tekstSz.ToString(), printFont, Brushes.Black, new PointF(0f, 50f));

                    {
                        Rectangle textRect = new Rectangle(new Point(0, 0), tekstSz.ToSize());
                        using (Pen p = new Pen(Brushes.Black, 0f))
                        {
                            pG.DrawRectangle(p, textRect);
                            Rectangle testRect = new Rectangle(2000, 2000, 1500, 2000);
                            testRect = RecalculateToInches(testRect);
                            pG.DrawRectangle(p, testRect);

                            textRect = new Rectangle(new Point(0, 20),
                                                new SizeF(192.9409f, 13.25f).ToSize());
                            pG.DrawRectangle(p, textRect);
                        }
                    }

                    pG.ResetClip();
                    pG.Transform = transform;
                }
            }
        }

        /// <summary>
        /// DESCRIPTION: draws text element on control
        /// </summary>
        public static void DrawTextOnControl(Graphics pG, ControlProxyText pProxyElement, string pDestination, DataRow pRow,
                                             Enums.MeasurementUnit pMeasurementUnit)
        {
            Matrix transform = pG.Transform;
            PointF location;
            SizeF size;
            // Location is zeroed because the control's surface starts at the element's corner; the
            // size comes from the static ActiveMeasurementUnit, while the scale below uses
            // pMeasurementUnit.
            RecalculateLocationAndSize(pProxyElement, out location, out size, DocumentSettings.ActiveMeasurementUnit);
            location.X = 0;
            location.Y = 0;

            bool isInch = pMeasurementUnit == Enums.MeasurementUnit.Inch;
            float conversionFactor = isInch ? 1.0F : ConversionLib.InchesPerMillimeter;

            float sizeWidth = pProxyElement.ElementSize.Width * 100.0f * conversionFactor;
            float sizeHeight = pProxyElement.ElementSize.Height * 100.0f * conversionFactor;
            RectangleF drawingRect = new RectangleF(0f, 0f, sizeWidth, sizeHeight);

            ControlOsnova kontrola = pProxyElement.Kontrola;

            // Control pixels per inch of element; dividing by DpiX and multiplying by DpiX / 100
            // leaves that value / 100, so a 1.5 inch element in a 300 pixel control gets a scale
            // of 200 / 100 = 2.
            float sizeFactorX = kontrola.DisplayRectangle.Width / (drawingRect.Width / 100.0F);
            float sizeFactorY = kontrola.DisplayRectangle.Height / (drawingRect.Height / 100.0F);

            float dpiIndexX = sizeFactorX / pG.DpiX;
            float dpiIndexY = sizeFactorY / pG.DpiY;

            float scaleX = pG.DpiX / 100;
            scaleX = scaleX * dpiIndexX;
            float scaleY = pG.DpiY / 100;
            scaleY = scaleY * dpiIndexY;

            // The scale replaces pG's transform, so hundredths of an inch map straight onto the
            // control's pixels.
            using (Matrix scaleMatrix = new Matrix())
            {
                scaleMatrix.Scale(scaleX, scaleY);
                pG.Transform = scaleMatrix;
            }

            float emSize = pProxyElement.CurrentFont.SizeInPoints;
            if (pDestination == "Panel")
            {
                emSize = emSize / (pG.DpiY / 100);
            }

            string text = pProxyElement.Text;
            if (pProxyElement.DataSourceColumnName != null && pProxyElement.DataSourceColumnName.Length > 0)
            {
                // Without a row, error.1201 is logged as a warning and nothing is drawn.
                if (pRow == null)
                {
                    string message = LanguageTranslator.Instance.Translate("error.1201", null);
                    log.Warn(message);
                    return;
                }

                text = (string)pRow[pProxyElement.DataSourceColumnName];
            }

            Font font = new Font(pProxyElement.CurrentFont.FontFamily, emSize, pProxyElement.CurrentFont.Style);

            // Same opacity rule as DrawElementText_Original: 0 is fully opaque, 100 fully
            // transparent.
            int alpha = (int)((Math.Abs(100 - pProxyElement.Opacity) / 100.0f) * 255);
            using (Brush brush = new SolidBrush(Color.FromArgb(alpha, pProxyElement.FontColor)))
            {
                if (pProxyElement.Rotation != 0f)
                {
                    Matrix matrix = pG.Transform.Clone();
                    PointF point = new PointF(location.X + size.Width / 2f, location.Y + size.Height / 2f);
                    matrix.RotateAt(pProxyElement.Rotation, point);
                    pG.Transform = matrix;
                }

                Rectangle rect = new Rectangle(new Point((int)location.X, (int)location.Y), size.ToSize());
                if (!pProxyElement.StrechText)
                {
                    StringFormat formatString = new StringFormat();
                    formatString.Trimming = StringTrimming.Character;
                    pG.DrawString(text, font, brush, rect, formatString);
                }
                if (pProxyElement.StrechText)
                {
                    DrawText(pG, text, font, Color.FromArgb(alpha, pProxyElement.FontColor),
                             pProxyElement.StrechText, location, size.ToSize());
                }
            }

            pG.Transform = transform;
        }

        /// <summary>
        /// DESCRIPTION: draws image element on control
        /// </summary>
        private static void DrawImageOnControl(ControlProxyImage pProxyElement, Enums.MeasurementUnit pMeasurementUnit,
                                               Graphics g)
        {
            // Scales the control's Graphics the way DrawTextOnControl does, then fits and rotates
            // the image as DrawElementImage does, with the box placed at 0, 0.
            bool isInch = pMeasurementUnit == Enums.MeasurementUnit.Inch;
            float conversionFactor = isInch ? 1.0F : ConversionLib.InchesPerMillimeter;

            float sizeWidth = pProxyElement.ElementSize.Width * 100.0f * conversionFactor;
            float sizeHeight = pProxyElement.ElementSize.Height * 100.0f * conversionFactor;
            RectangleF drawingRect = new RectangleF(0f, 0f, sizeWidth, sizeHeight);

            ControlOsnova kontrola = pProxyElement.Kontrola;

            float sizeFactorX = kontrola.DisplayRectangle.Width / (drawingRect.Width / 100.0F);
            float sizeFactorY = kontrola.DisplayRectangle.Height / (drawingRect.Height / 100.0F);

            float dpiIndexX = sizeFactorX / g.DpiX;
            float dpiIndexY = sizeFactorY / g.DpiY;

            float scaleX = g.DpiX / 100;
            scaleX = scaleX * dpiIndexX;
            float scaleY = g.DpiY / 100;
            scaleY = scaleY * dpiIndexY;

            using (Matrix scaleMatrix = new Matrix())
            {
                scaleMatrix.Scale(scaleX, scaleY);
                g.Transform = scaleMatrix;
            }

            // Kept after the scale is set, so restoring at the end brings back the scale rather
            // than the transform pG had on entry.
            Matrix transform = g.Transform;
            var region = g.Clip;
            PointF location;
            SizeF size;
            RecalculateLocationAndSize(pProxyElement, out location, out size, DocumentSettings.ActiveMeasurementUnit);
            location.X = 0;
            location.Y = 0;

            double rotation = 0;
            if (pProxyElement.Rotation < 180)
            {
                rotation = pProxyElement.Rotation * 0.017453278;
            }
            else
            {
                rotation = Math.Abs(pProxyElement.Rotation - 180) * 0.017453278;
            }

            double newWidth = Math.Abs(size.Width * Math.Cos(rotation)) + Math.Abs(size.Height * Math.Sin(rotation));
            double newHeight = Math.Abs(size.Height * Math.Cos(rotation)) + Math.Abs(size.Width * Math.Sin(rotation));

            double newAspectRatio = Math.Abs(newWidth / newHeight);
            double originalAspectRatio = size.Width / size.Height;
            double scale = 0;
            if (newAspectRatio > originalAspectRatio)
            {
                scale = size.Width / Math.Abs(newWidth);
            }
            else
            {
                scale = size.Height / Math.Abs(newHeight);
            }

            g.DrawRectangle(Pens.Black, new Rectangle(new Point((int)location.X, (int)location.Y),
                                                      new Size((int)size.Width, (int)size.Height)));

            if (pProxyElement.Rotation != 90.0f && pProxyElement.Rotation != 270.0f)
            {
                float width = size.Width;
                float height = size.Height;
                size.Width = (float)(size.Width * scale);
                size.Height = (float)(size.Height * scale);
                location.X = location.X + ((width - size.Width) / 2);
                location.Y = location.Y + ((height - size.Height) / 2);
            }
            else if (pProxyElement.Rotation == 90.0f || pProxyElement.Rotation == 270.0f)
            {
                float newDimension = 0.5f * (size.Width - size.Height);
                PointF newLeftTopPointElement = new PointF(location.X + newDimension,
                                                           location.Y - newDimension);
                location.X = newLeftTopPointElement.X;
                location.Y = newLeftTopPointElement.Y;

                //image width
                float width = size.Width;
                size.Width = size.Height;
                size.Height = width;
            }

            if (pProxyElement.Rotation != 0f)
            {
                Matrix matrix = g.Transform.Clone();
                PointF point = new PointF(location.X + size.Width / 2,
                                          location.Y + size.Height / 2);
                matrix.RotateAt(pProxyElement.Rotation, point);
                g.Transform = matrix;
            }

            string imageLocation = pProxyElement.ImageLocation;
            // A missing path or an unreadable file is only logged as a warning; no message is
            // drawn on the control.
            if (imageLocation == null || imageLocation.Length < 2)
            {
                string message = LanguageTranslator.Instance.Translate("error.1101", null);
                log.Warn(message);
                return;
            }

            try
            {
                using (Image image = new Bitmap(imageLocation))
                {
                    //adjust image size if neccesary
                    using (Image img = pProxyElement.Sizing ? new Bitmap(image, size.ToSize()) : image)
                    {
                        // The source rectangle is always read in pixels here, whatever the
                        // surface's page unit.
                        g.DrawImage(img, new RectangleF(location, size), new RectangleF(new PointF(0, 0), size),
                                    GraphicsUnit.Pixel);
                    }
                }
            }
            catch (System.ArgumentException)
            {
                string message = LanguageTranslator.Instance.Translate("error.1102", new[] { imageLocation });
                log.Warn(message);
            }

            g.Transform = transform;
            g.Clip = region;
        }
    }
}
