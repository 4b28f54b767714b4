/*
 * Exposes a geometry shape control's line settings and shape type as serializable,
 * property-grid-visible properties that read and write straight through to the wrapped control.
 * Each setter stores the value on the control, calls ResetCacheImage and then Refresh on it, and
 * the getters keep no copy of their own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using ObteDex.Sticker;
using System.Runtime.Serialization;
using System.Drawing.Drawing2D;

namespace ObteDex
{
    [Serializable]
#pragma warning disable 1591
    [DataContract]
    class ControlProxyGeometryShape : ControlProxyBase
    {
        /// <summary>
        /// Binds the proxy to the given control and tags its element kind as a geometry shape; a
        /// null control makes every property below throw when used.
        /// </summary>
        public ControlProxyGeometryShape(ControlOsnova transControl)
        {
            Kontrola = transControl;
            TipKontrole = Enums.LabelElement.GeometryShape;

        }

        /// <summary>
        /// Hidden from the property grid but still serialized, as member order 1.
        /// </summary>
        [DataMember(Order = 1)]
        [Browsable(false)]
        public Enums.GeometryShape GeometryShapeType
        {
            get { return Kontrola.GeometryShapeType; }
            set
            {
                Kontrola.GeometryShapeType = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [DataMember(Order = 2)]
        [Description("LineColor")]
        [DisplayName("Line Color")]
        [Category("Visuals")]
        public Color LineColor
        {
            // Line color is held in the control's ForeColor, so the two always match.
            get { return Kontrola.ForeColor; }
            set
            {
                Kontrola.ForeColor = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        /// <summary>
        /// LineColor, LineWidth and DashStyle share Order 2, so DataContractSerializer orders these
        /// three by name.
        /// </summary>
        [DataMember(Order = 2)]
        [Description("Line width")]
        [DisplayName("Line Width")]
        [Category("Visuals")]
        public float LineWidth
        {
            get { return Kontrola.LineWidth; }
            set
            {
                Kontrola.LineWidth = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [DataMember(Order = 2)]
        [Description("Line dash style")]
        [DisplayName("Line Dash Style")]
        [Category("Visuals")]
        public DashStyle DashStyle
        {
            get { return Kontrola.DashStyle; }
            set
            {
                Kontrola.DashStyle = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

    }

    #pragma warning restore 1591
}
