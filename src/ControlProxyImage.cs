/*
 * Exposes an image label element to the property grid and to serialization, with an image path, an
 * image folder, a size-to-fit flag and a data source column. Each setter writes to the wrapped
 * control and drops its cached image so the next paint redraws the picture. The two path setters
 * ignore values they reject instead of throwing.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using static ObteDex.Enums;

namespace ObteDex
{
	[Serializable]
	[DataContract]
	class ControlProxyImage : ControlProxyBase
	{

		/// <summary>
		/// Kontrola is assigned before TipKontrole because the TipKontrole setter creates an
		/// element only when none is set. Reversing these lines would build a DrawingElementImage
		/// and then throw it away.
		/// </summary>
		public ControlProxyImage(ControlOsnova transControl)
		{
            this.Kontrola = transControl;
            this.TipKontrole = Enums.LabelElement.Image;
		}


     

        [Category("Data")]
        [Editor(typeof(ImageFilesSelectorPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [DataMember(Name = "ImageLocation", Order = 0)]
        [Description("full path to image")]
        [DisplayName("Image")]
		public string ImageLocation 
        { 
            get { return this.Kontrola.Text; }
            // The path is kept in the control's Text. It is accepted only when non-empty and when
            // the file exists; otherwise the old path stays and no message is shown. This also
            // applies when the value is restored from a saved design. Exceptions are reported in a
            // message box instead of being propagated.
            set { try
                {
                    if (value != null && value.Length > 0 && File.Exists(value))
                    {
                        this.Kontrola.Text = value;
                        this.Kontrola.ResetCacheImage();

                        if (this.Kontrola.Parent != null)
                        {
                            this.Kontrola.Refresh();
                            this.Kontrola.Parent.Refresh();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }


        [DataMember(Name = "ImageLocationPath", Order = 0)]
        [Description("Path to image folder")]
        [DisplayName("Image Folder")]
        [Category("Data")]
        public string   ImageLocationFolder
        {
            get { return Kontrola.ImageLocationFolder; }
            // Unlike ImageLocation, the folder is not checked for existence; only null and empty
            // strings are ignored.
            set
            {
                try
                {
                    if (value != null && value.Length > 0 )
                    {
                        this.Kontrola.ImageLocationFolder  = value;
                        this.Kontrola.ResetCacheImage();

                        if (this.Kontrola.Parent != null)
                        {
                            this.Kontrola.Refresh();
                            this.Kontrola.Parent.Refresh();
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        
		
        [DisplayName("Size to fit")]
		[DataMember(Name = "Sizing", Order = 1)]
        [Category("Visuals")]
        [Description("Image sizing - Size to fit container")]
		public bool  Sizing
		{
			get{return this.Kontrola.ImageSize2Fit ; }
            // Only the parent is repainted here, not the control itself.
            set
            {
                this.Kontrola.ImageSize2Fit = value;
                this.Kontrola.ResetCacheImage();
                if (this.Kontrola.Parent != null)
                {
                    this.Kontrola.Parent.Refresh();
                }
            }
        }

        [DataMember(Name = "DatabaseColumnName")]
        [TypeConverter(typeof(DatabaseColumnListConverter))]
        [Category("Data")]
        [Description("Read image path from data source column. Data source should be selected before selecting this value")]
        [DisplayName("Data source column")]
        public string DatabaseColumnName
        {
            get { return this.Kontrola.DatabaseColumnName; }             
            // There is no Parent check; the control is repainted right after its cached image is
            // dropped.
            set            
            {
                this.Kontrola.DatabaseColumnName=value;
                this.Kontrola.ResetCacheImage();
                this.Kontrola.Refresh();
            }
        }
	}
}
