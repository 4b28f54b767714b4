/*
 * Exposes a text element's settings to a property grid and to data-contract serialization by
 * forwarding each property to the ControlOsnova held in Kontrola. Getters read straight from the
 * control, and setters write the control and then redraw it, usually by clearing its cached image
 * and refreshing the control and its parent. Several setters do the cache reset and parent redraw
 * only once the control has a parent, so values can be assigned before it is placed on a surface.
 * The Category, DisplayName and Description attributes drive the grid, while the DataMember names
 * and orders fix the serialized layout.
 */
using System;
using System.Drawing;

namespace ObteDex
{
	/// <summary>
	/// Property proxy for a text element.
	/// </summary>
	[Serializable]
	[System.Runtime.Serialization.DataContractAttribute]
	public class ControlProxyText : ControlProxyBase
	{
        #region Constructor
        /// <summary>
        /// Binds the proxy to the control whose values it forwards and tags it as a text element.
        /// Every property below dereferences Kontrola, so a null transControl makes each later
        /// access throw.
        /// </summary>
        public ControlProxyText(ControlOsnova transControl)
		{
            Kontrola = transControl;
            TipKontrole = Enums.LabelElement.Text;
        }
        #endregion Constructor

        #region Properties

        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.Description("Transparency (0 - 100)")]
        [System.ComponentModel.DisplayName("Transparency %")]
        [System.Runtime.Serialization.DataMemberAttribute(Order = 1)]
        public int Opacity
        {
            // The grid shows transparency, the inverse of the control's opacity. An Opacity of 70
            // on the control reads back as 30, and Math.Abs keeps the result non-negative even if
            // the control holds more than 100.
            get
            {
                return Math.Abs(100 - Kontrola.Opacity);
            }
            set
            {
                // Values outside 0..100 are ignored silently, and the control keeps its previous
                // opacity. Storing 30 writes an Opacity of 70 to the control.
                if (value >= 0 && value <= 100)
                {
                    Kontrola.Opacity = Math.Abs(100 - value);


                    // Without a parent the new opacity is stored, but the cache is not cleared and
                    // nothing is redrawn.
                    if (Kontrola.Parent != null)
                    {
                        Kontrola.ResetCacheImage();
                        Kontrola.Refresh();
                        Kontrola.Parent.Refresh();
                    }

                }
            }
        }

        #region Crystal Clone Reports comp properties ordering

        /// <summary>
        /// Defines if text should be stretched fill the entire printable section
        /// </summary>
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.Description("Text stretched to fill the entire layout of text element.")]
        [System.ComponentModel.DisplayName("Stretch Text")]
        [System.Runtime.Serialization.DataMemberAttribute(Order = 1)]
        public bool StrechText
        {
            get
            {
                return Kontrola.StretchText;
            }
            // Unlike the alignment setters, this one refreshes only the parent, after clearing the
            // cache, and never calls Refresh on the control itself.
            set
            {
                Kontrola.StretchText = value;

                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Parent.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property that defines Horizontal Alignment of the text element
        /// 
        /// Uses an enum
        /// 
        /// </summary>
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.Description("Use the Horizontal Alignment option to manipulate horizonal alignment of text element contents.")]
        [System.ComponentModel.DisplayName("Horizontal Alignment")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "HorizontalAlignment", Order = 10)]
        public Enums.TextHorizontalAlignment HorizontalAlignment
        {
            // Both alignment properties share Order 10 with FillColor. DataContractSerializer
            // writes members with equal Order alphabetically, so their relative position follows
            // their data-member names.
            get
            {
                return Kontrola.HorizontalAlignment;
            }
            set
            {
                Kontrola.HorizontalAlignment = value;

                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Refresh();
                    Kontrola.Parent.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets a property that defines Vertical Alignment of the text element
        /// 
        /// Uses an enum
        /// 
        /// </summary>
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.DisplayName("Vertical Alignment")]
        [System.ComponentModel.Description("Use the Horizontal Alignment option to manipulate vertical alignment of text element contents.")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "VerticalAlignment", Order = 10)]
        public Enums.TextVerticalAlignment VerticalAlignment
        {
            get
            {
                return Kontrola.VerticalAlignment;
            }
            set
            {
                // Follows the same guarded order as HorizontalAlignment: the value is stored
                // first, and the cache reset and both refreshes run only once the control has a
                // parent.
                Kontrola.VerticalAlignment = value;

                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Refresh();
                    Kontrola.Parent.Refresh();
                }
            }
        }

        #endregion Crystal Clone Reports comp properties ordering

        /// <summary>
        /// Text to display inside the label
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order = 0)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Text for display inside the control.")]
        [System.ComponentModel.DisplayName("Text")]
        public string Text
        {
            get
            {
                return Kontrola.Text;
            }
            // Clears the cached image and refreshes the control whether or not it has a parent, so
            // new text shows at once. The parent is never redrawn here.
            set
            {
                Kontrola.Text = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        /// <summary>
        /// FontColor to display inside the label
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order = 4)]
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.DisplayName("Font Color")]
        [System.ComponentModel.Description("FontColor")]
        public Color FontColor
        {
            get
            {
                return Kontrola.ForeColor;
            }

            set
            {

                // Maps to the control's ForeColor. Like Text, it redraws the control
                // unconditionally and leaves the parent alone.
                Kontrola.ForeColor = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }

        }
        /// <summary>
        /// Font to display inside the label
        /// </summary>
        [System.ComponentModel.Description("Font")]
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.DisplayName("Font")]
        [System.Runtime.Serialization.DataMemberAttribute(Order = 5)]
        public Font CurrentFont
        {
            get
            {
                return Kontrola.Font;
            }
            set
            {
                // The control is refreshed before the parent check, so it repaints even when it
                // has no parent. The cache reset and the parent redraw follow only once a parent
                // exists.
                Kontrola.Font = value;
                
                Kontrola.Refresh();
                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Parent.Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets is text background transparent
        /// </summary>
        [System.ComponentModel.DisplayName("Transparent Background")]
        [System.ComponentModel.Description("Transparent Background.")]
        [System.ComponentModel.Category("Visuals")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "GlassMode", Order = 7)]
        public bool GlassMode
        {
            get
            {
                return Kontrola.GlassMode;
            }
            // Serialized under the name GlassMode but shown in the grid as Transparent Background.
            // It uses the same refresh order as CurrentFont.
            set
            {
                Kontrola.GlassMode = value;                
                Kontrola.Refresh();
                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Parent.Refresh();
                }
            }
        }


        /// <summary>
        /// The grid edits this string through DatabaseColumnListConverter, and the value is stored
        /// on the control as DatabaseColumnName. It shares Order 1 with Opacity, StrechText and
        /// FormatMask.
        /// </summary>
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.Description("Read text value from data source column. Data source should be selected before selecting this value.")]
        [System.ComponentModel.DisplayName("Data source column")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "DataSourceColumnName", Order = 1)]
        [System.ComponentModel.TypeConverter(typeof(DatabaseColumnListConverter))]
        public string DataSourceColumnName
        {
            get
            {
                return Kontrola.DatabaseColumnName;
            }
            set
            {
                // Only the control is redrawn here. The parent is left alone.
                Kontrola.DatabaseColumnName = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [System.ComponentModel.Description("Format mask for database data.")]
        [System.ComponentModel.Category("Data")]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FormatMask", Order = 1)]
        [System.ComponentModel.DisplayName("Data source format string")]
        public string FormatMask
        {
            get
            {
                return Kontrola.FormatMask;
            }
            // Only refreshes the control. Unlike the other setters, it does not reset the cached
            // image first.
            set
            {
                Kontrola.FormatMask = value;
                Kontrola.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the color of text element's background.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "FillColor", Order = 10)]
        [System.ComponentModel.Category("Visuals")]
        [System.ComponentModel.Description("Text background color.")]
        [System.ComponentModel.DisplayName("Text Background Color")]
        public Color FillColor
        {
            get
            {
                return Kontrola.FillColor;
            }
            // Like Opacity, nothing is redrawn and the cache is kept until the control has a
            // parent.
            set
            {
                Kontrola.FillColor = value;
                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Refresh();
                    Kontrola.Parent.Refresh();
                }
            }
        }
        #endregion

	}

}
