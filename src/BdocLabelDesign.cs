/*
 * Keeps a label design's document state and connects it to a WinForms design surface. Serialized
 * settings such as sticker colour, border and dash style sit beside a list of proxy objects that
 * is rebuilt on demand from the surface's child controls. Init must supply the main form and the
 * design surface before elements are added, restored or serialized, because those paths read the
 * surface's Controls. AddElement builds default controls and RestoreElement turns a proxy back
 * into a control; both wire change monitoring, a context menu and keyboard and mouse handlers. Any
 * monitored property change sets Changed, which raises DocumentChangedEvent unless
 * IgnoreChangedEvent is set, and static placement state cascades successive new or pasted controls
 * across the surface.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
using Microsoft.Win32;

using ObteDex.Sticker;

namespace ObteDex
{
    /// <summary>
    /// Serialized through data contract attributes, so only members marked DataMember are written;
    /// the form, surface, grip resizer and tooltip stay out of the saved document.
    /// </summary>
    [DataContract(Name = "BdocLabelDesign")]
    public class BdocLabelDesign
    {
        /// <summary>
        /// Raised by the Changed setter on every assignment, including assignments of false, while
        /// IgnoreChangedEvent is false.
        /// </summary>
        public event EventHandler DocumentChangedEvent;

        [DataMember(Name = "DatabaseLink", Order = 1)]
        public DatabaseWorker databaseLink;
        [DataMember(Name = "DocumentSettings", Order = 2)]
        public DocumentSettings documentSettings;

        bool ignoreChangedEvent = false;
        bool changed = false;
        /// <summary>
        /// Serialized directly as a field, so a loaded value reaches dashStyleX without passing
        /// through the DashStyleX setter.
        /// </summary>
        [DataMember(Name = "StickerBorderDashStyle", Order = 0)]
        private DashStyle dashStyleX;

        public float SequenceHighValue = 0.0f;
    
        [XmlIgnore]
        public ControlGripResizer gripResizer;
     
        /// <summary>
        /// Main form and design surface, both supplied by Init and used by every path that adds,
        /// restores or lists elements.
        /// </summary>
        [XmlIgnore]
        ForLabDesigner mainFrm;
        [XmlIgnore]
        GUIDesigner LabelDesignerArea;

        /// <summary>
        /// Static, so it keeps counting across every design instance; it only grows and feeds
        /// control names, tab indices and child indices.
        /// </summary>
        static int elementCounter = 0;
        ToolTip buttonToolTip;
        /// <summary>
        /// Static cascade position shared by FixControlPosition across all designs; a zero in X or
        /// Y makes the next placement restart near the centre.
        /// </summary>
        public static System.Drawing.Point LastUsedLoc = new Point(0, 0);
        /// <summary>
        /// Cascade step in pixels, recomputed by FixControlPosition as a tenth of the surface width
        /// and used for both axes.
        /// </summary>
        public static int Posmak = 0;
    
        ~BdocLabelDesign()
        {
            if (DocumentChangedEvent != null) { DocumentChangedEvent = null; }
        }
        /// <summary>
        /// Returns the backing list as the ProxyElements getter last built it, without rebuilding
        /// it from the surface.
        /// </summary>
        public List<ControlProxyBase> GetElements { get { return proxyElements; } }

        /// <summary>
        /// Rebuilds the proxy list through ProxyElements and orders it by ControlIndex, highest
        /// first; the ordering is deferred until the result is enumerated.
        /// </summary>
        public IEnumerable<ControlProxyBase> GetDesignElementsZSorted
        {
            get
            {
                IEnumerable<ControlProxyBase> q = ProxyElements;
                return q.OrderByDescending(c => c.ControlIndex);
            }
        }

        /// <summary>
        /// Serialization reads this getter, so Init must have set the surface before saving; each
        /// read clears the same list instance and refills it from the surface's child controls.
        /// </summary>
        [DataMember(Name = "ProxyElements", Order = 5)]
        public List<ControlProxyBase> ProxyElements
        {
            get
            {
                proxyElements.Clear();
                foreach (Control x in LabelDesignerArea.Controls)
                {
                    ControlProxyBase proxyElement = null;

                    // Exact type matches are used, so a control of any other or derived type
                    // produces no proxy and is left out.
                    if (x.GetType().Equals(typeof(DrawingElementBarcode)))
                    {
                        proxyElement = new ControlProxyBarcode((ControlOsnova)x);
                        proxyElements.Add(proxyElement);
                    }

                    else
                    if (x.GetType().Equals(typeof(DrawingElementImage)))
                    {
                        proxyElement = new ControlProxyImage((ControlOsnova)x);
                        proxyElements.Add(proxyElement);
                    }

                    else
                    if (x.GetType().Equals(typeof(DrawingElementText)))
                    {
                        proxyElement = new ControlProxyText((ControlOsnova)x);
                        proxyElements.Add(proxyElement);
                    }

                    else
                    if (x.GetType().Equals(typeof(DrawingElementGeometryShape)))
                    {
                        // The shape kind picks the proxy class; a shape kind that none of these
                        // tests match leaves proxyElement null and is skipped below.
                        ControlOsnova ctr = (ControlOsnova)x;
                        proxyElement = null;
                        if (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeRoundRectangle) { proxyElement = new ControlProxyGeometryShapeRoundRect(ctr); }
                        if ((ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeArc) || (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapePie)) { proxyElement = new ControlProxyGeometryShapeArcPie(ctr); }
                        if (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeLine) { proxyElement = new ControlProxyGeometryShape(ctr); }
                        // The else branch belongs only to the star test, so rectangle, ellipse,
                        // triangle and Heagon reach the extended proxy, while line, round
                        // rectangle, arc and pie pass through it with the proxy already chosen.
                        if (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeStar) { proxyElement = new ControlProxyGeometryShapeStar(ctr); }
                       else if (
                            (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeRectangle) ||
                            (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeEllipse) ||
                            (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeTriangle) ||
                            (ctr.GeometryShapeType == Enums.GeometryShape.GeometryShapeHeagon)
                            ) { proxyElement = new ControlProxyGeometryShapeEx(ctr); }

                        if (proxyElement != null)
                        {
                            proxyElements.Add(proxyElement);
                        }
                    }

                    proxyElement = null;
                }
                return proxyElements;
            }

            // Replaces the backing list, as happens when a saved document is loaded.
            set { proxyElements = value; }
        }
        private List<ControlProxyBase> proxyElements;

        public bool IgnoreChangedEvent
        {
            get { return ignoreChangedEvent; }
            set { ignoreChangedEvent = value; }
        }

        public bool Changed
        {
            get { return changed; }
            // Raises the event even when the value does not change, so ControlPropertyChanged
            // notifies on every monitored property change.
            set
            {
                changed = value;

                if (IgnoreChangedEvent == false)
                    if (DocumentChangedEvent != null)
                    {
                        DocumentChangedEvent(this, new UserSelectionEventArgs());
                    }
            }
        }//Changed

        /// <summary>
        /// Defaults for a new design are version 4.2, a white sticker and a hidden solid black
        /// border one unit thick; Changed = false here notifies no one, since no handler can be
        /// attached yet.
        /// </summary>
        public BdocLabelDesign()
        {
            ignoreChangedEvent = false;
            Changed = false;

            proxyElements = new List<ControlProxyBase>();

            DocumentVersionMajor = 4;
            DocumentVersionMinor = 2;

            StickerColor = Color.White;
            StickerShowBorder = false;
            StickerBorderColor = Color.Black;
            StickerBorderThicknes = 1;
            DashStyleX = DashStyle.Solid;
        }

        /// <summary>
        /// Must run before elements are added or restored and before the proxy list is read; an
        /// existing database link, such as one just loaded, is kept.
        /// </summary>
        public void Init(ForLabDesigner pmainFrm, GUIDesigner pdesignControl)
        {
            mainFrm = pmainFrm;
            LabelDesignerArea = pdesignControl;
            if (databaseLink == null)
            {
                databaseLink = new DatabaseWorker();
            }
        }

        /// <summary>
        /// Replaces any earlier resizer with a new one bound to the same surface; until this runs,
        /// restored and selected controls get no grip handles.
        /// </summary>
        public void AddGripHandles()
        {
            gripResizer = null;
            gripResizer = new ControlGripResizer(mainFrm);
            gripResizer.designer = LabelDesignerArea;
        }

        /// <summary>
        /// Runs after loading; ignoreChangedEvent is still true from OnDeserializing when Changed
        /// is cleared, so no event fires, and only then are notifications turned back on. The
        /// version is then forced to 4.2, overwriting the stored numbers.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedAttribute(StreamingContext context)
        {
            Changed = false;
            ignoreChangedEvent = false;

            DocumentVersionMajor = 4;
            DocumentVersionMinor = 2;
        }

        /// <summary>
        /// Suppresses change notifications while members are being set during loading.
        /// </summary>
        [OnDeserializing]
        internal void OnDeserializingAttribute(StreamingContext context)
        {
            ignoreChangedEvent = true;
        }

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
        }

        [DataMember(Name = "DocumentVersionMajor")]
        public int DocumentVersionMajor { get; set; }
        
        [DataMember(Name = "DocumentVersionMinor")]
        public int DocumentVersionMinor { get; set; }
        
        [DataMember(Name = "StickerColor", Order = 0)]
        public Color StickerColor { get; set; }
        [DataMember(Name = "StickerShowBorder", Order = 0)]
        public bool StickerShowBorder { get; set; }
        [DataMember(Name = "StickerBorderColor", Order = 0)]
        public Color StickerBorderColor { get; set; }
        [DataMember(Name = "StickerBorderThicknes", Order = 0)]
        public float StickerBorderThicknes { get; set; }
        
        /// <summary>
        /// Assigning Custom stores Solid instead; every other style is stored as given.
        /// </summary>
        public DashStyle DashStyleX { get { return dashStyleX; } set { dashStyleX = value; if (dashStyleX == DashStyle.Custom) { dashStyleX = DashStyle.Solid; } } }

        /// <summary>
        /// Restores without treating the proxy as a copy, so a control already attached to it is
        /// reused.
        /// </summary>
        public Control RestoreElement(ControlProxyBase restoreElement)
        {
            return RestoreElement(restoreElement, false);
        }

        /// <summary>
        /// A control attached to the proxy is reused unless copiedElement asks for a fresh one;
        /// rotation, bounds, naming, z-order, monitoring and grips are then applied, and the
        /// control is added to the surface.
        /// </summary>
        public Control RestoreElement(ControlProxyBase restoreElement, bool copiedElement)
        {
            ControlOsnova ctrl = null;

            if ((restoreElement.Kontrola != null)&&(!copiedElement))
            {
                ctrl = restoreElement.Kontrola;
            }
            else
            {
                // New controls are chosen by the exact proxy type; only text proxies carry their
                // content across here.
                if (restoreElement.GetType().Equals(typeof(ControlProxyText)))
                {
                    ControlProxyText rctrl = (ControlProxyText)restoreElement;
                    ctrl = new DrawingElementText();
                    ctrl.Text = rctrl.Text;
                    ctrl.ForeColor = rctrl.FontColor;
                    ctrl.Font = rctrl.CurrentFont;
                    // The proxy shows transparency, the complement of the control's opacity.
                    ctrl.Opacity = Math.Abs(100 - rctrl.Opacity);
                    ctrl.StretchText = rctrl.StrechText;
                }
                else if (restoreElement.GetType().Equals(typeof(ControlProxyBarcode)))
                {
                    ctrl = new DrawingElementBarcode();
                }
                else if (restoreElement.GetType().Equals(typeof(ControlProxyImage)))
                {
                    ctrl = new DrawingElementImage();
                }
                else if (
                    (restoreElement.GetType().Equals(typeof(ControlProxyGeometryShape))) || 
                    (restoreElement.GetType().Equals(typeof(ControlProxyGeometryShapeRoundRect))) || 
                    (restoreElement.GetType().Equals(typeof(ControlProxyGeometryShapeArcPie))) || 
                    (restoreElement.GetType().Equals(typeof(ControlProxyGeometryShapeEx))) ||
                    (restoreElement.GetType().Equals(typeof(ControlProxyGeometryShapeStar)))
                    )
                {
                    // The shape kind is read from the proxy's attached control, so shape proxies
                    // are expected to carry one.
                    ctrl = new DrawingElementGeometryShape();
                    ctrl.GeometryShapeType = restoreElement.Kontrola.GeometryShapeType;
                }
                // Every other freshly built control starts at opacity 100; a text copy keeps the
                // opacity just taken from the proxy.
                if (!restoreElement.GetType().Equals(typeof(ControlProxyText))) { ctrl.Opacity = 100; }
            }

            // Rotation and bounds are applied to reused controls as well as new ones.
            ctrl.RotationAngle = restoreElement.Rotation;

            // Proxy positions and sizes are in the document's unit; they are converted to pixels
            // against the main form's graphics and truncated to whole pixels.
            if (documentSettings.MeasurementUnit == Enums.MeasurementUnit.Inch)
            {
                ctrl.Bounds = new Rectangle(
                (int)ConversionLib.Inch2HorizontalPixel(restoreElement.LeftPosition, ForLabDesigner.mGraphics),
                (int)ConversionLib.Inch2VerticalPixel(restoreElement.TopPosition, ForLabDesigner.mGraphics),
                (int)ConversionLib.Inch2HorizontalPixel(restoreElement.ElementSize.Width, ForLabDesigner.mGraphics),
                (int)ConversionLib.Inch2VerticalPixel(restoreElement.ElementSize.Height, ForLabDesigner.mGraphics)
                );
            }
            else
            {
                ctrl.Bounds = new Rectangle(
                (int)ConversionLib.Millimeter2HorizontalPixel(restoreElement.LeftPosition, ForLabDesigner.mGraphics),
                (int)ConversionLib.Millimeter2VerticalPixel(restoreElement.TopPosition, ForLabDesigner.mGraphics),
                (int)ConversionLib.Millimeter2HorizontalPixel(restoreElement.ElementSize.Width, ForLabDesigner.mGraphics),
                (int)ConversionLib.Millimeter2VerticalPixel(restoreElement.ElementSize.Height, ForLabDesigner.mGraphics)
                );
            }

            // A pasted copy is moved to the next cascade spot, which replaces the converted Left
            // and Top, and keeps the source's data source column.
            if (copiedElement == true)
            {
                FixControlPosition(ref ctrl);
                if (restoreElement.Kontrola != null)
                {
                    ctrl.DatabaseColumnName = restoreElement.Kontrola.DatabaseColumnName;
                }
            }

            // elementCounter is static and shared by every design. Together with the control count it
            // keeps names distinct after deletions; for example, 3 controls and elementCounter 7 give
            // "ForlabDesignElement37".
            elementCounter++;
            ctrl.Name = "ForlabDesignElement" + LabelDesignerArea.Controls.Count + "" + elementCounter;           
            ctrl.TabIndex = LabelDesignerArea.Controls.Count + elementCounter;
            ctrl.AutoSize = false;            
            ctrl.BackColor = Color.Transparent;

            // The proxy stays attached to its control through Tag.
            ctrl.Tag = restoreElement;

            // Handlers are wired before the control is added, so later property changes mark the
            // document changed.
            InitMonitoringEvents(ctrl);

            LabelDesignerArea.Controls.Add(ctrl);


            // Grips are wired and the control selected only once AddGripHandles has created the
            // resizer.
            if (gripResizer != null)
            {
                gripResizer.WireControl(ctrl);
                gripResizer.SelectControl(ctrl, null);
            }
            LabelDesignerArea.Controls.SetChildIndex(ctrl, (100) + LabelDesignerArea.Controls.Count + elementCounter);

            ctrl.designer = LabelDesignerArea;

            // BringToFront runs after SetChildIndex, so the restored control ends up topmost in
            // the surface's z-order.
            ctrl.BringToFront();

            LabelDesignerArea.Invalidate();   
            LabelDesignerArea.Refresh();
            ctrl.ResetCacheImage();

            return ctrl;
        }

        /// <summary>
        /// Creates a default control of the requested kind, sizes it for the current zoom and
        /// places it at the next cascade spot. It also stores its size and position in document
        /// units, adds it on top of the surface and marks the document changed.
        /// </summary>
        public ControlOsnova AddElement(Enums.LabelElement elementType)
        {
            ControlProxyText cp_text = null;
            ControlProxyBarcode cp_barcode = null;
            ControlProxyImage cp_image = null;
            ControlProxyGeometryShape cp_geometryShape = null;

            ControlOsnova lbx = null;
            Graphics g = null;
            SizeF pixelSize = new SizeF();
            string elementText = "";


            if (elementType == Enums.LabelElement.Text)
            {
                // A failure to get a graphics object for the surface is swallowed; the fallback
                // width below covers it.
                try
                {
                    g = Graphics.FromHwnd(LabelDesignerArea.Handle);
                }
                catch (Exception)
                {
                }

                lbx = new DrawingElementText();
                elementText = "Enter Text";
                lbx.Font = new System.Drawing.Font("Arial", 12.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

                // Measures the placeholder text in 12-pixel Arial to size the box. Without a
                // graphics object the width is a quarter of the surface and the height stays 0,
                // which also makes FixControlPosition leave the position as it is.
                if (g != null)
                {
                    pixelSize = g.MeasureString(elementText, lbx.Font, LabelDesignerArea.Width, StringFormat.GenericDefault);
                    g.Dispose();
                }
                else
                {
                    pixelSize.Width = LabelDesignerArea.Width / 4;
                }
                cp_text = null;
            }
            else if (elementType == Enums.LabelElement.Barcode)
            {
                lbx = new DrawingElementBarcode();
                ((DrawingElementBarcode)lbx).barcodestyle = Enums.BarcodeStyle.EAN13;
                BarCode brc = BarCodeFactory.CreateDefaultBarCode(Enums.BarcodeStyle.EAN13, false);

                lbx.FontSizeProportional = true;
                lbx.ForeColor = System.Drawing.Color.Black;
                lbx.ForegroundColor = System.Drawing.Color.Black;
                lbx.Magnification = 100;
                lbx.ShowLabelAbove = brc.ShowLabelAbove;
                lbx.ShowLabel = brc.ShowLabel;

                // The default barcode's X dimension is taken as inches and scaled to millimetres
                // when the active unit is not inch; for example, 0.013 becomes 0.3302 after
                // rounding to four places.
                double factor = (DocumentSettings.ActiveMeasurementUnit == Enums.MeasurementUnit.Inch) ? 1.0 : 25.4;
                int decimalplaces = 4;
                lbx.XDimension = (float)Math.Round(factor * brc.XDimension, decimalplaces);

                elementText = brc.DefaultData;
                lbx.Font = brc.DefaultFont;
                lbx.AdjustBarcodeSize = true;

                // The default barcode box is 2 by 0.8 inches, converted to pixels for the main
                // form's graphics.
                pixelSize.Width = ConversionLib.Inch2HorizontalPixel((2.0f), ForLabDesigner.mGraphics);
                pixelSize.Height = ConversionLib.Inch2VerticalPixel((0.8f), ForLabDesigner.mGraphics);

                cp_barcode = null;
            }
            else if (elementType == Enums.LabelElement.Image)
            {
                lbx = new DrawingElementImage();
                lbx.Text = "Select File";
                elementText = "Select File";
                pixelSize.Width = 92; pixelSize.Height = 58;
                cp_image = null;
            }
            else if (elementType == Enums.LabelElement.GeometryShape)
            {
                lbx = new DrawingElementGeometryShape();
                lbx.Text = "N/A";
                elementText = "";
                pixelSize.Width = 100; pixelSize.Height = 100;
                cp_geometryShape = null;
                lbx.ArcStartAngle = 7; lbx.ArcSweepAngle = 3;
            }

            // Uses the same static counter as RestoreElement but a different name prefix; for
            // example, 2 controls and a counter of 5 give DWElement2W5.
            elementCounter++;
            lbx.Name = "DWElement" + LabelDesignerArea.Controls.Count + "W" + elementCounter;
            Console.Out.WriteLine("lbx.Name = " + lbx.Name);
            lbx.Text = elementText;
            // Width and height are scaled by the zoom percentage; at 200, a 92 by 58 image box
            // becomes 184 by 116 pixels.
            lbx.Width = System.Convert.ToInt32((pixelSize.Width) * (ForLabDesigner.ZoomFactor / 100));
            lbx.Height = System.Convert.ToInt32((pixelSize.Height) * (ForLabDesigner.ZoomFactor / 100));
            // Centring uses the unzoomed size and is clamped at 0, but FixControlPosition below
            // replaces it whenever the control has a nonzero width and height.
            lbx.Left = (LabelDesignerArea.Width - (int)(pixelSize.Width)) / 2;
            lbx.Top = (LabelDesignerArea.Height - (int)(pixelSize.Height)) / 2;
            if (lbx.Left < 0) { lbx.Left = 0; }
            if (lbx.Top < 0) { lbx.Top = 0; }

            // Zoomed pixels are converted to document units and divided by the zoom factor, so the
            // stored size does not depend on the current zoom; for example, at 200 a converted
            // width of 4 units is stored as 2.
            SizeF sizeInUnit = ConversionLib.ConvertElementPixels2Unit(lbx.Width, lbx.Height, documentSettings.MeasurementUnit);
            sizeInUnit.Width = sizeInUnit.Width / (ForLabDesigner.ZoomFactor / 100);
            sizeInUnit.Height = sizeInUnit.Height / (ForLabDesigner.ZoomFactor / 100);

            FixControlPosition(ref lbx);

            // The position is read after FixControlPosition, so the stored Left and Top match the
            // cascade spot.
            SizeF positionInUnit = ConversionLib.ConvertElementPixels2Unit(lbx.Left, lbx.Top, documentSettings.MeasurementUnit);
            positionInUnit.Width = positionInUnit.Width / (ForLabDesigner.ZoomFactor / 100);
            positionInUnit.Height = positionInUnit.Height / (ForLabDesigner.ZoomFactor / 100);

            lbx.SizeInUnit = sizeInUnit;
            lbx.LeftPosition = positionInUnit.Width;
            lbx.TopPosition = positionInUnit.Height;

            // TabIndex is set again after adding, from a count that then includes this control.
            lbx.TabIndex = 100 + LabelDesignerArea.Controls.Count;
            lbx.AutoSize = false;
            lbx.BackColor = Color.Transparent;
            lbx.Tag = cp_geometryShape;
            InitMonitoringEvents(lbx);

            LabelDesignerArea.Controls.Add(lbx);

            LabelDesignerArea.Invalidate();
            LabelDesignerArea.Refresh();

            // As in RestoreElement, BringToFront below makes the new control topmost after this
            // child index is set.
            LabelDesignerArea.Controls.SetChildIndex(lbx, LabelDesignerArea.Controls.Count + elementCounter);
            lbx.TabIndex = LabelDesignerArea.Controls.Count + elementCounter;

            lbx.designer = LabelDesignerArea;

            lbx.BringToFront();

            // Raises DocumentChangedEvent unless notifications are suppressed.
            Changed = true;

            return lbx;            
        }

        /// <summary>
        /// Does nothing until AddGripHandles has created the resizer; after that it wires grips to
        /// the control and selects it.
        /// </summary>
        public void SelectControl(ControlOsnova lbx)
        {
            if (gripResizer != null)
            {
                gripResizer.WireControl(lbx);
                gripResizer.SelectControl(lbx, null);
            }
        }

        /// <summary>
        /// Each call adds another set of handlers: monitored property changes set Changed, key
        /// releases go to lbx_KeyUp, and a double-click jumps to a property in the grid.
        /// </summary>
        private void InitMonitoringEvents(ControlOsnova lbx)
        {
            lbx.BackgroundImageChanged += new EventHandler(ControlPropertyChanged);
            lbx.BackColorChanged += new EventHandler(ControlPropertyChanged);
            lbx.Resize += new EventHandler(ControlPropertyChanged);
            lbx.FontChanged += new EventHandler(ControlPropertyChanged);
            lbx.ForeColorChanged += new EventHandler(ControlPropertyChanged);
            lbx.KeyUp += new KeyEventHandler(lbx_KeyUp);
            lbx.TabIndexChanged += new EventHandler(ControlPropertyChanged);
            lbx.LocationChanged += new EventHandler(ControlPropertyChanged);
            lbx.MouseDoubleClick += new MouseEventHandler(lbx_MouseDoubleClick);
            lbx.MouseClick += new MouseEventHandler(lbx_MouseClick);
            
  

            // A new context menu replaces the control's current one.
            ContextMenu cm = new ContextMenu();
            InitContextMenu(lbx, cm);
            lbx.ContextMenu = cm;
        }

        void lbx_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// The menu commands reuse the main form's toolbar handlers through the static
        /// ForLabDesigner.frm, which must exist when this runs; the sender argument is not used.
        /// </summary>
        private void InitContextMenu(object sender, ContextMenu contextMenu1)
        {            
            MenuItem mc = new MenuItem("&Copy");
            mc.Click += new EventHandler(ForLabDesigner.frm.copyToolStripButton_Click);
            MenuItem mt = new MenuItem("Cut");
            mt.Click += new EventHandler(ForLabDesigner.frm.cutToolStripButton_Click);
            MenuItem md = new MenuItem("&Delete");
            md.Click += new EventHandler(ForLabDesigner.frm.deleteToolStripMenuItem_Click);

            // Existing items are cleared so the menu ends with exactly Copy, Cut and Delete.
            if (contextMenu1.MenuItems != null)
            {
                contextMenu1.MenuItems.Clear();
            }
            
            contextMenu1.MenuItems.Add(mc);
            contextMenu1.MenuItems.Add(mt);
            contextMenu1.MenuItems.Add(md);

        }

        /// <summary>
        /// Uses the element type and whether the element is bound to a data source column to pick a
        /// property grid entry, then selects it and shows a hint tooltip over the element.
        /// </summary>
        private void lbx_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
            if (e.Button == MouseButtons.Left)
            {
                GridItem parentItem = null;
                string searchName = "Image";
                string hlpTxt = "";

                // A text element bound to the number sequence column opens the sequence selector
                // instead of the grid.
                if (sender is DrawingElementText)
                {
                    searchName = "Text";

                    DrawingElementText de = (DrawingElementText)sender;                    
                    if (de.DatabaseColumnName != null && de.DatabaseColumnName.Length > 0)
                    {
                        searchName = "Data Source Column";
                        
                        if (de.DatabaseColumnName.Contains(">Number Sequence<"))
                        {
                            ForLabDesigner.ShowNumSequenceSelector(ForLabDesigner.frm);
                            return;
                        }                        
                    }
                    hlpTxt = "You may edit text value in property grid >>>";
                }
                else if (sender is DrawingElementBarcode)
                {
                    searchName = "Barcode Value";
                    hlpTxt = "You may edit barcode value in property grid >>>";
                    DrawingElementBarcode de = (DrawingElementBarcode)sender;
                    if (de.DatabaseColumnName.Length > 0)
                    {
                        searchName = "data source column";
                    }
                }
                else if (sender is DrawingElementImage)
                {
                    searchName = "Image";
                    hlpTxt = "You may select path to Image in property grid >>>";
                    DrawingElementImage de = (DrawingElementImage)sender;
                    if (de.DatabaseColumnName.Length > 0)
                    {
                        searchName = "data source column";
                    }
                }
                else
                {
                    searchName = "ElementSize";
                    hlpTxt = "You may edit element in property grid >>>";
                }

                // Matches by display name; First throws when no grid item has that name, and the
                // outer catch then ends the handler with nothing selected.
                parentItem = PropertyGridExtensions.EnumerateAllItems(ForLabDesigner.frm.propertyGrid).Where(
                       item => item.PropertyDescriptor != null && item.PropertyDescriptor.DisplayName == searchName).First();

                if (parentItem != null)
                {
                    ForLabDesigner.frm.propertyGrid.SelectedGridItem = parentItem;
                    ForLabDesigner.frm.propertyGrid.Select();
                    
                    // A new tooltip is created on each double-click; the previous one is disposed.
                    if (buttonToolTip != null) { buttonToolTip.Dispose(); }
                    buttonToolTip = new System.Windows.Forms.ToolTip();
                    buttonToolTip.ToolTipTitle = hlpTxt;
                    buttonToolTip.UseAnimation = true;
                    buttonToolTip.UseFading = true;
                    buttonToolTip.ShowAlways = true;
                    // The hint appears after 100 ms and stays for 5 seconds.
                    buttonToolTip.AutoPopDelay = 5000;
                    buttonToolTip.InitialDelay = 100;
                    buttonToolTip.ReshowDelay = 5000;
                    buttonToolTip.Show("Click on " + searchName + " property to edit...", (ControlOsnova)sender);
                }
            }
        }
        catch (Exception)
        {

        }
           
        }

        /// <summary>
        /// Delete removes the selected control through the main form. Arrow keys move the element
        /// behind the proxy currently shown in the property grid, which need not be the sender.
        /// </summary>
        void lbx_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    ForLabDesigner.frm.CutDeleteControl(false);
                    break;
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    try
                    {
                        // If the grid shows something other than a proxy, the cast throws and the
                        // key is ignored.
                        ControlProxyBase cc = (ControlProxyBase)ForLabDesigner.frm.propertyGrid.SelectedObject;
                        GUIDesigner.MoveDesignElement(e.KeyCode, cc.Kontrola);
                    }
                    catch (Exception)
                    {

                    }
                    break;
            }
        }

        /// <summary>
        /// Shared handler for all monitored property events; the sender and event data are not
        /// used.
        /// </summary>
        private void ControlPropertyChanged(object sender, EventArgs e)
        {
            Changed = true;
            
        }

        /// <summary>
        /// Each call moves the shared position one step down and right, the step being a tenth of
        /// the surface width. Placement starts from a centred spot and wraps to (2, 2) when the
        /// control would cross the right or bottom edge.
        /// </summary>
        public static void FixControlPosition(ref ControlOsnova ctrl)
        {
            try
            {
            // Null or zero-sized controls keep their position and leave the shared cascade
            // untouched.
            if (ctrl == null) { return; }
            if (ctrl.Width == 0 || ctrl.Height == 0) { return; }
            if (ForLabDesigner.frm.LabelDesignerArea != null)
            {
                Posmak = (ForLabDesigner.frm.LabelDesignerArea.Width) / 10;
                // With no position yet, the start is the centred spot less one step, so the step
                // added below lands the first control centred; for example, a 500 by 300 surface
                // and a 100 by 50 control give Posmak 50, start (150, 75) and first placement
                // (200, 125).
                if ((LastUsedLoc.X == 0) || (LastUsedLoc.Y == 0))
                {
                    float xx = ((ForLabDesigner.frm.LabelDesignerArea.Width - ctrl.Width) / 2)-Posmak;
                    float yy = ((ForLabDesigner.frm.LabelDesignerArea.Height - ctrl.Height) / 2)-Posmak;
                    if (xx < 0) { xx = 0; }
                    if (yy < 0) { yy = 0; }
                    LastUsedLoc = new Point((int)xx, (int)yy);
                }
                
                LastUsedLoc.X = LastUsedLoc.X + Posmak;
                LastUsedLoc.Y = LastUsedLoc.Y + Posmak;

                // Continuing that example, (250, 175) and (300, 225) fit, but (350, 275) would end
                // at 325, past the 300-pixel bottom, so that control goes to (2, 2) and the next
                // one to (52, 52).
                if ((LastUsedLoc.X+ctrl.Width > ForLabDesigner.frm.LabelDesignerArea.Width)||((LastUsedLoc.Y + ctrl.Height > ForLabDesigner.frm.LabelDesignerArea.Height)))
                {
                    LastUsedLoc.X = 2; LastUsedLoc.Y = 2;               
                }

                ctrl.Left = LastUsedLoc.X;
                ctrl.Top = LastUsedLoc.Y;
            }            
            }
            catch (Exception)
            {
                // Any failure, such as a missing main form, resets the cascade to (2, 2) without
                // moving the control.
                LastUsedLoc = new Point(2, 2);
            }
        }
     }
}
