/*
 * Builds the label design surface, a white, double-buffered panel. The panel paints the sticker
 * colour and an optional border taken from its labDes. It also offers a Paste, Print and Print
 * Preview context menu, whose handlers and Paste state come from the static ForLabDesigner.frm.
 * ForLabDesigner.frm must therefore be set before a GUIDesigner is constructed. A static helper
 * moves a control by a DPI-based step for an arrow key and then reselects it through the form's
 * grip resizer. PositionF is a serializable float pair that a property grid can expand.
 * SheetLabelsProxy formats the number of labels on a sheet from the designer's document settings.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ObteDex.Properties;

namespace ObteDex
{
    /// <summary>
    /// Left and Top are the DataMember properties over xPos and yPos, so they are what a
    /// DataContractSerializer writes.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(PositionFConverter))]
    [DataContract(Name="PositionF")]
    public class PositionF
    {
        #region Private variables

        private float xPos;
        private float yPos;

        #endregion

        #region Constructors

        public PositionF(float XPos, float Ypos)
        {
            this.xPos = XPos;
            this.yPos = Ypos;
        }

        #endregion

        #region Public Properties

        [EditorBrowsable(EditorBrowsableState.Always)]
        [NotifyParentProperty(true)]
        [Browsable(true)]
        [DataMember]
        public float Left
        {
            get { return xPos; }
            set { xPos = value; }
        }

        [DataMember]
        [NotifyParentProperty(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        public float Top
        {
            get { return yPos; }
            set { yPos = value; }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            // Uses current-culture formatting, so Left 1.5 and Top 2 give "1.5; 2", or "1,5; 2"
            // where the decimal separator is a comma.
            return this.Left.ToString() + "; " + this.Top.ToString();
        }
        #endregion
    }

    public class PositionFConverter : ExpandableObjectConverter
    {
        #region Public Methods

        public override object ConvertTo(ITypeDescriptorContext context, 
            CultureInfo culture, object value, Type destinationType)
        {
          // Any conversion to string yields the fixed "***" rather than the coordinates; Left and
          // Top still appear as expandable child rows.
          if (destinationType==typeof(string))
            return "***";
          return base.ConvertTo(context, culture, value, destinationType);
        }

        #endregion
    }

    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class SheetLabelsProxy
    {
        #region Constructors

        public SheetLabelsProxy(GUIDesigner pgdes)
        {
            gdes = pgdes;
        }

        #endregion      

        #region Overriden Methods

        public override string ToString()
        {
            // With 3 columns and 4 rows this gives "12 (3x4)". An empty string is returned while
            // labDes or its documentSettings is null.
            if (gdes.labDes != null && gdes.labDes.documentSettings!=null)
                return string.Format("{0} ({1}x{2})", gdes.labDes.documentSettings.LabelColumns *  gdes.labDes.documentSettings.LabelRows, gdes.labDes.documentSettings.LabelColumns, gdes.labDes.documentSettings.LabelRows);
            else
                return "";
        }
        #endregion
          
        #region Private variables        

        /// <summary>
        /// Set once in the constructor and dereferenced by ToString without a null check, so it
        /// must be non-null.
        /// </summary>
        private GUIDesigner gdes;
        #endregion

    }

    public class GUIDesigner : System.Windows.Forms.Panel
    {
        #region PublicVariables

        /// <summary>
        /// Copied from the static ForLabDesigner.frm when the panel is constructed.
        /// </summary>
        public ForLabDesigner frm;
        /// <summary>
        /// While null, the background is cleared to plain white and no border is drawn.
        /// </summary>
        public BdocLabelDesign labDes;

        public ContextMenu contextMenu1;
        public SheetLabelsProxy LabelsPerSheet;

        #endregion

        #region Constructors

        public GUIDesigner()
        {
            //reduces flickering
            this.DoubleBuffered = true;
            // AllPaintingInWmPaint with OptimizedDoubleBuffer paints the background and foreground
            // together in a buffer. ResizeRedraw makes a resize repaint everything, so the border
            // follows the new size.
            SetStyle(ControlStyles.UserPaint | 
                     ControlStyles.ResizeRedraw | 
                     ControlStyles.SupportsTransparentBackColor | 
                     ControlStyles.AllPaintingInWmPaint | 
                     ControlStyles.OptimizedDoubleBuffer, 
                     true);
            UpdateStyles();
            
            this.BackColor = Color.White;

            this.LabelsPerSheet  = new SheetLabelsProxy(this);

            //initalize frm
            this.frm = ForLabDesigner.frm;

            // The menu must exist before InitContextMenu, which adds its items to it.
            contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.InitContextMenu();          

            //cpm kontrol link on designer area
            this.ContextMenu = contextMenu1;

        }


        #endregion
        #region private
        private void InitContextMenu()
        {
            MenuItem pasteMenuItem = new MenuItem("&Paste");
            // Given the Name "Paste" because the Popup handler finds the item by that key.
            pasteMenuItem.Name = "Paste";
            // Handlers bind to the form instance current at this call; a null ForLabDesigner.frm
            // throws here.
            pasteMenuItem.Click += new EventHandler(ForLabDesigner.frm.pasteToolStripButton_Click);

            MenuItem printMenuItem = new MenuItem("&Print");
            printMenuItem.Click += new EventHandler(ForLabDesigner.frm.tsPrint_Click);
                 
            MenuItem printPreviewMenuItem = new MenuItem("Print Preview");
            printPreviewMenuItem.Click += new EventHandler(ForLabDesigner.frm.tsPrintPreview_Click);


            contextMenu1.Popup += new EventHandler(contextMenu1_Popup);
           
            if(contextMenu1.MenuItems != null)
            {
                contextMenu1.MenuItems.Clear();
            }
            //Add the MenuItem to the ContextMenu's MenuItem collection.
            contextMenu1.MenuItems.Add(pasteMenuItem);
            contextMenu1.MenuItems.Add(printMenuItem);
            contextMenu1.MenuItems.Add(printPreviewMenuItem);
        }

        void contextMenu1_Popup(object sender, EventArgs e)
        {
            // Runs each time the menu opens, so Paste always mirrors the current enabled state of
            // the toolbar paste button.
            if(ForLabDesigner.frm.pasteToolStripButton.Enabled==false)
            {
                contextMenu1.MenuItems["Paste"].Enabled = false;
            }            
            else
            {
                contextMenu1.MenuItems["Paste"].Enabled = true;
            }
        }
       
        #endregion
        #region Overriden

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            Graphics g = e.Graphics;

            if (this.labDes != null)
            {
                g.Clear(labDes.StickerColor);                

                if (labDes.StickerShowBorder)
                {
                    try
                    {              
                        Rectangle rect = this.ClientRectangle;
                        
                        Pen pen = null;
                        // Border thickness is truncated to whole pixels.
                        int bw = (int)labDes.StickerBorderThicknes;
                        try
                        {
                         // If creating the pen fails, pen stays null, and the next check replaces
                         // it with a 1-pixel black pen.
                         pen = new Pen(this.labDes.StickerBorderColor, bw);
                        pen.DashStyle = labDes.DashStyleX;
                        }
                        catch { }
                        if (pen == null || pen.Color == Color.Empty)
                        {
                            if (pen != null) { pen.Dispose(); }
                            pen = new Pen(System.Drawing.Color.Black, 1);
                        }
                        pen.Alignment = PenAlignment.Center;
                        // The rectangle is inset by half the width so the centred stroke stays in
                        // view. For a 100x60 client and bw 3: X and Y become 1, pad becomes 2,
                        // then 3 because bw is odd, giving 97x57. For bw 4: X and Y become 2, pad
                        // is 4, giving 96x56.
                        rect.X = (int)Math.Floor(bw / 2d);
                        rect.Y = rect.X;
                       
                        
                        int pad = (int)(Math.Floor(bw / 2d) * 2);
                        if (bw % 2 != 0)
                            pad++;
                        rect.Width = rect.Width - pad;
                        rect.Height = rect.Height - pad;

                        // Disposes whichever pen was chosen, the border pen or the fallback.
                        using (pen)
                        {
                            g.DrawRectangle(pen, rect);
                        }
                    }
                    catch (Exception) { }
                }               
            }
            else
            {
                g.Clear(Color.White);
            }
        }

        #endregion

        /// <summary>
        /// A null control is ignored. Keys other than the four arrows move nothing but still
        /// trigger the reselect below.
        /// </summary>
        public static void MoveDesignElement(Keys key, ControlOsnova ctrl)
        {
            if (ctrl == null)
                return;
            int step = 25;

            if (key==Keys.Up)
            {
                // The step is DPI divided by 25, rounded up; at 96 DPI, 96/25 = 3.84 gives 4
                // pixels.
                double yPixels = Math.Ceiling((double)ForLabDesigner.mGraphics.DpiY / step);

                // Up and Left clamp at 0, so a control at Top 3 moves to 0 rather than -1. Down
                // and Right have no upper bound.
                if (ctrl.Top > (int)yPixels)
                    ctrl.Top = ctrl.Top - (int)yPixels;
                else
                    ctrl.Top = 0;
            }

            else if (key == Keys.Down)
            {
                double yPixels = Math.Ceiling((double)ForLabDesigner.mGraphics.DpiY / step);
                ctrl.Top = ctrl.Top + (int)yPixels;
            }

            
            else if (key == Keys.Left)
            {
                double xPixels = Math.Ceiling((double)ForLabDesigner.mGraphics.DpiX / step);

                if (ctrl.Left > (int)xPixels)
                    ctrl.Left = ctrl.Left - (int)xPixels;
                else
                    ctrl.Left = 0;
            }
            else if (key == Keys.Right)
            {
                double xPixels = Math.Ceiling((double)ForLabDesigner.mGraphics.DpiX / step);
                ctrl.Left = ctrl.Left + (int)xPixels;
            }

            if (ForLabDesigner.frm.LabelDesignerArea != null)
            {
                if (ForLabDesigner.frm.LabelDesignerArea.labDes != null)
                {
                    // Reselecting makes the grip resizer follow the control's new position. It is
                    // skipped while the designer area or its labDes is null.
                    ForLabDesigner.frm.LabelDesignerArea.labDes.gripResizer.SelectControl(ctrl, new EventArgs());
                }
            }
        }
     
    }
}
