/*
 * Exposes one barcode label element to a property grid and to DataContract serialization by
 * forwarding each property to the wrapped ControlOsnova held in Kontrola. Reads return the
 * control's current value; each setter writes through to the control, then calls ResetCacheImage
 * before Refresh so the repaint builds a new image from the changed setting instead of reusing the
 * cached one. Text depends on DatabaseColumnName: once a column is bound, the barcode value shows
 * as the bracketed column name and typed values are not stored. AdjustBarcodeSize also switches
 * the grid's read-only state of Magnification and XDimension.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing.Design;

namespace ObteDex
{
    /// <summary>
    /// Category, DisplayName and Description attributes on the members below set how the grid
    /// groups and labels them, and the DataMember names fix the serialized element names.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ControlProxyBarcode : ControlProxyBase
    {
       /// <summary>
       /// Leaves Kontrola unset, so property reads that go through it need a control assigned
       /// first; only ShowLabel checks for a missing control.
       /// </summary>
       public ControlProxyBarcode()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor, then binds the proxy to the given control and
        /// marks it as a barcode element.
        /// </summary>
        public ControlProxyBarcode(ControlOsnova transControl)
            : this()
        {
            Kontrola = transControl;
            TipKontrole = Enums.LabelElement.Barcode;
        }

        /// <summary>
        /// DatabaseColumnListConverter supplies the drop-down of data source columns and dynamic
        /// entries. With no Order on its DataMember, a DataContractSerializer writes this member
        /// before the ordered ones, so a stored column name is read back before Text.
        /// </summary>
        [Category("Data")]
        [DisplayName("Data source column")]
        [Description("Read barcode value from data source column. Data source should be selected before selecting this value")]
        [TypeConverter(typeof(DatabaseColumnListConverter))]
        [DataMember(Name = "DatabaseColumnName")]
        public String DatabaseColumnName
        {
            get{


                return Kontrola.DatabaseColumnName;
            }
            set
            {
                Kontrola.DatabaseColumnName = value;

                // Changing the column also changes what Text returns, so the cached image is
                // dropped before the repaint.
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [Category("Data")]
        [DisplayName("Barcode Value")]
        [Description("Barcode Value")]
        [DataMember(Name = "Text", Order = 0)]
        public String Text
        {
            get
            {

                // Bound case: a non-empty column name that does not contain the phrase "Select
                // data source" is returned in brackets, e.g. column Price gives "[Price]";
                // otherwise the control's own text is shown.
                if(DatabaseColumnName.Length>0 && !DatabaseColumnName.Contains("Select data source"))   
                    return "[" + DatabaseColumnName + "]";
                
                return Kontrola.Text;
            }
            set
            {
                // Stores the typed value only while no column is bound; when one is bound the
                // value is discarded and only the redraw below runs.
                if (DatabaseColumnName.Length == 0 || DatabaseColumnName.Contains("Select data source"))
                {
                    Kontrola.Text = value;
                }

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [Category("Data")]
        [DisplayName("Barcode Type")]
        [Description("Barcode Type (symbology)")]
        [DataMember(Name = "BarcodeSimbology", Order = 1)]
        public Enums.BarcodeStyle BarcodeSimbology
        {
            get
            {
                return Kontrola.barcodestyle;
            }
            set
            {
                // The redraw below rebuilds the image with the new symbology.
                Kontrola.barcodestyle = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [Category("Visuals")]
        [DisplayName("Font")]
        [Description("Font bellow barcode")]
        [DataMember(Name = "CurrentFont", Order = 2)]
        public Font CurrentFont
        {
            get
            {
                return Kontrola.Font;
            }
            set
            {
                Kontrola.Font = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }

        }
        [Category("Visuals")]
        [DisplayName("Background Color")]
        [Description("Background Color - white is recommended!")]
        [DataMember(Name = "BackColor", Order = 3)]
        public Color BackColor
        {
            get
            {
                // Reads and writes go through BackColorSettable rather than the control's
                // BackColor.
                return Kontrola.BackColorSettable;
            }
            set
            {
                Kontrola.BackColorSettable = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }

        }
        [Category("Visuals")]
        [DisplayName("Show Label")]
        [Description("Show human readable text below barcode.")]
        [DataMember(Name = "ShowLabel", Order = 4)]
        public Boolean ShowLabel
        {
            get
            {
                // With no control attached, reads report true and writes are ignored without a
                // redraw.
                if(Kontrola == null)
                    return true;
                
                return Kontrola.ShowLabel;
            }
            set
            {
                if (Kontrola != null)
                {
                    Kontrola.ShowLabel = value;

                    Kontrola.ResetCacheImage();
                    Kontrola.Refresh();
                }
            }
        }

        [Category("Visuals")]
        [DisplayName("Show Label Above Barcode")]
        [Description("Show human readable text above barcode.")]
        [DataMember(Name = "ShowLabelAbove", Order = 5)]
        public Boolean ShowLabelAbove
        {
            get
            {
                return Kontrola.ShowLabelAbove;
            }
            set
            {
                Kontrola.ShowLabelAbove = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
        /// <summary>
        /// RefreshProperties.All makes the grid re-read every property after a change, so the new
        /// read-only state of Magnification and XDimension shows at once.
        /// </summary>
        [Category("Visuals")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Adjust Barcode Size")]
        [Description("Adjust barcode size to fit element. If true, Magnification and XDimension will be locked.")]
        [DataMember(Name = "AdjustBarcodeSize", Order = 6)]
        public Boolean AdjustBarcodeSize
        {
            get
            {
                return Kontrola.AdjustBarcodeSize;
            }
            set
            {
               Kontrola.AdjustBarcodeSize = value;
                    // The descriptor is found by property name, so renaming Magnification or
                    // XDimension breaks these lookups.
                    PropertyDescriptor descriptor =
                    TypeDescriptor.GetProperties(GetType())["Magnification"];
                    // The attribute instance obtained here is shared by every proxy of this type,
                    // so the grid's selection sets it again for each barcode it shows.
                    ReadOnlyAttribute attrib = (ReadOnlyAttribute)descriptor.Attributes[typeof(ReadOnlyAttribute)];
                    // Mono's ReadOnlyAttribute keeps the flag in an auto-property's backing field.
                    FieldInfo fld =  attrib.GetType().GetField("isReadOnly",BindingFlags.NonPublic | BindingFlags.Instance) ?? attrib.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Writes the new AdjustBarcodeSize value into the flag: true locks
                    // Magnification, false unlocks it.
                    fld.SetValue(attrib, Kontrola.AdjustBarcodeSize);
                    
                    // The same lock is applied to XDimension with the same value.
                    descriptor =
                    TypeDescriptor.GetProperties(GetType())["XDimension"];
                    attrib = (ReadOnlyAttribute)descriptor.Attributes[typeof(ReadOnlyAttribute)];
                   
                    
                    fld = attrib.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance) ?? attrib.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
                    fld.SetValue(attrib, Kontrola.AdjustBarcodeSize);
                    


                // Redraw once both flags are updated.
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        /// <summary>
        /// The ReadOnly attribute declared here is the one AdjustBarcodeSize looks up and rewrites,
        /// so the property starts editable and its state changes at run time.
        /// </summary>
        [Category("Visuals")]
        [DisplayName("Magnification")]
        [Description("Magnification of barcode %. Every symbology has a range of allowed values for this property (e.g. for EAN13 it is between 80% and 200%).")]
        [ReadOnly(false)]
        [DataMember(Name = "Magnification", Order = 7)]
        public Single Magnification
        {
            get
            {
                return Kontrola.Magnification;
            }
            set
            {
                Kontrola.Magnification = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        /// <summary>
        /// Its ReadOnly attribute is switched together with Magnification's by AdjustBarcodeSize.
        /// </summary>
        [Category("Visuals")]
        [DisplayName("XDimension")]
        [Description("The XDimension is the width of the narrowest element (bar or space) in a barcode. The value is expressed in selected measurement units.")]
        [ReadOnly(false)]
        [DataMember(Name = "XDimension", Order = 8)]
        public float XDimension
        {
            get
            {
                return Kontrola.XDimension;
            }
            set
            {
                Kontrola.XDimension = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
        [Category("Visuals")]
        [DisplayName("Font Size Proportional")]
        [Description("Font size proportional to magnification of barcode.")]
        [DataMember(Name = "FontSizeProportional", Order = 9)]
        public bool FontSizeProportional
        {
            get
            {
                return Kontrola.FontSizeProportional;
            }
            set
            {
                Kontrola.FontSizeProportional = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
        [Category("Visuals")]

        [DisplayName("Foreground Color")]
        [Description("Foreground Color - Barcode line color. Black is recommended!")]
        [DataMember(Name = "ForegroundColor", Order = 10)]
        public Color ForegroundColor
        {
            get
            {
                return Kontrola.ForegroundColor;
            }
            set
            {
                Kontrola.ForegroundColor = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }

        }
        [Category("Visuals")]
        [DisplayName("Background Transparency")]
        [Description("Background Transparency (0 - 100)")]
        [DataMember(Name = "BackgroundTransparency", Order = 11)]
        public Single BackgroundTransparency
        {
            get
            {
                return Kontrola.BackgroundTransparency;
            }
            set
            {
                // Clamps input to 0..100 before storing, e.g. 150 becomes 100 and -5 becomes 0;
                // the getter returns the stored value without further checks.
                if (value < 0)
                    Kontrola.BackgroundTransparency = 0;
                else if (value > 100)
                    Kontrola.BackgroundTransparency = 100;
                else
                    Kontrola.BackgroundTransparency = value;
                
                
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }


 
    }
}
