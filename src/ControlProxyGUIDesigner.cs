/*
 * Presents the label designer's document settings as a property-grid object. Getters read from the
 * designer's labDes only when both labDes and its documentSettings are present, and otherwise
 * return fixed defaults: Inch, 0, White, false, Black, 1 or Solid. Setters store the value under
 * the same condition. They then repaint the designer and its parent whenever the designer has a
 * parent, even if nothing was stored. Measurement unit, label width, label height and labels per
 * sheet have no setters.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace ObteDex
{
   public class ControlProxyGUIDesigner
    {
       private GUIDesigner _control ;


       /// <summary>
       /// A null argument is replaced with a new GUIDesigner, so _control is never null and every
       /// property can dereference it without a check.
       /// </summary>
       public ControlProxyGUIDesigner(GUIDesigner ldesigner)
        {
           if (ldesigner == null)
               ldesigner = new GUIDesigner();
            _control = ldesigner;
        }

        #region Izgled Nalepke                
        /// <summary>
        /// U ali Mm
        /// </summary>
        [Category("Misc")]
        [Description("Measurement units: Inch or Millimeter")]
        [DisplayName("Measurement unit")]
        public Enums.MeasurementUnit MesurementUnit
        {
            // Without loaded document settings, the unit is reported as Inch.
            get 
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    return this._control.labDes.documentSettings.MeasurementUnit;
                }
                return Enums.MeasurementUnit.Inch;
            }           
        }

        /// <summary>
        /// Reports 0 until a document with settings is loaded.
        /// </summary>
        [Category("Design Setup")]
       [Description("Label width")]
       [DisplayName("Label width")]
       public double  LabelWidth
        {
            get 
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    return this._control.labDes.documentSettings.LabelWidth;
                }
                return 0; 
            }           
        }

        [Description("Label height")]
        [Category("Design Setup")]
        [DisplayName("Label height")]
       public double  LabelHeight
        {
            get 
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    return this._control.labDes.documentSettings.LabelHeight;
                }
                return 0;
            }           
        }

        [Category("Design Setup")]
        [Description("Labels per Sheet. Expand to edit")]
        [DisplayName("Labels/Sheet")]
        public SheetLabelsProxy LabelsPerSheet
        {
            // The value comes straight from the designer's LabelsPerSheet, without the labDes
            // check that the other properties use.
            get { return this._control.LabelsPerSheet; }           
        }
        
        #endregion
        #region Display colors

        [DisplayName("BackgroundColor")]
        [Description("BackgroundColor")]
        [Category("Label Setup")]
        public Color  BackgroundColor
        {
            // Defaults to White when no document settings are loaded.
            get 
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    Color ocl = this._control.labDes.StickerColor;
                    return this._control.labDes.StickerColor;
                }               
                return Color.White;
            }
            // The color is stored only when document settings exist. Both the designer and its
            // parent are repainted whenever the designer has a parent, so the sticker shows the
            // change at once.
            set
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {                    
                    this._control.labDes.StickerColor = value;
                }
                if (this._control.Parent != null)
                {
                    this._control.Refresh();
                    this._control.Parent.Refresh();
                }
            } 
        }

        [DisplayName("Show Border")]
        [Description("Show Border")]
        [Category("Label Setup")]
        public bool  StickerShowBorder
        {
            get 
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    Color ocl = this._control.labDes.StickerColor;
                    return this._control.labDes.StickerShowBorder;
                }
                return false;
            }
            // Follows the same store-then-repaint pattern as BackgroundColor.
            set
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    this._control.labDes.StickerShowBorder = value;
                }
                if (this._control.Parent != null)
                {
                    this._control.Refresh();
                    this._control.Parent.Refresh();
                }
            }

        }

        [Description("Border Line Color")]
        [DisplayName("Border Line Color")]
        [Category("Label Setup")]
        public Color  StickerBorderColor        
        {
            get
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    Color ocl = this._control.labDes.StickerColor;
                    return this._control.labDes.StickerBorderColor;

                }
                return Color.Black;
            }
            set
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    this._control.labDes.StickerBorderColor = value;
                }
                if (this._control.Parent != null)
                {
                    this._control.Refresh();
                    this._control.Parent.Refresh();
                }
            }
        }

        [DisplayName("Border Line Thicknes")]
        [Description("Border line thicknes")]
        [Category("Label Setup")]
        public float StickerBorderThicknes        
        {
            // Without loaded settings, the getter reports a thickness of 1.
            get
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    Color ocl = this._control.labDes.StickerColor;
                    return this._control.labDes.StickerBorderThicknes;

                }
                return 1;
            }
            set
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    this._control.labDes.StickerBorderThicknes = value;
                }                
                if (this._control.Parent != null)
                {
                    this._control.Refresh();
                    this._control.Parent.Refresh();
                }
            }
        }

        [Description("Border line dash style")]
        [Category("Label Setup")]
        [DisplayName("Border Line Dash Style")]
        public System.Drawing.Drawing2D.DashStyle    DashStyle
        {
            get
            { 
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    Color ocl = this._control.labDes.StickerColor;
                   return this._control.labDes.DashStyleX;

                }
                return System.Drawing.Drawing2D.DashStyle.Solid;
            }
            // A Custom choice is turned back into Solid right after it is stored, so DashStyleX
            // never stays Custom. GDI+ needs a dash pattern for Custom, and this property does not
            // supply one; picking Custom in the grid therefore leaves the border solid.
            set
            {
                if (this._control.labDes != null && this._control.labDes.documentSettings != null)
                {
                    this._control.labDes.DashStyleX  = value;
                    if (this._control.labDes.DashStyleX == System.Drawing.Drawing2D.DashStyle.Custom)
                    {
                        this._control.labDes.DashStyleX = System.Drawing.Drawing2D.DashStyle.Solid;
                    }
                }
                if (this._control.Parent != null)
                {
                    this._control.Refresh();
                    this._control.Parent.Refresh();
                }
            }
        }
       #endregion


    }
}
