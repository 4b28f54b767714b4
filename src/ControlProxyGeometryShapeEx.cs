/*
 * Adds fill color and transparency to the geometry shape proxy, then derives three shape-specific
 * proxies for a star, a rounded rectangle and an arc or pie. The derived proxies hold no values of
 * their own: they reuse the control's ArcStartAngle and ArcSweepAngle under other meanings, so the
 * star's point count and the rectangle's radius live where the arc's start angle does. Each setter
 * writes to the wrapped control, resets its cached image and refreshes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using ObteDex.Sticker;
using System.Runtime.Serialization;

namespace ObteDex
{
    [Serializable]
#pragma warning disable 1591
    [DataContract]
    class ControlProxyGeometryShapeEx : ControlProxyGeometryShape
    {
        public ControlProxyGeometryShapeEx(ControlOsnova transControl) : base(transControl)
		{
		}
        
        [Description("Transparent Background")]
        [DisplayName("Transparent Background")]
        [Category("Visuals")]
        [DataMember(Name="GlassMode", Order = 7)]
        public bool GlassMode
        {
            get { return Kontrola.GlassMode; }
            set 
            {
                Kontrola.GlassMode = value;
                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

		[DataMember(Name="FillColor", Order = 10)]
		[Description("Fill color")]
		[DisplayName("Fill Color")]
		[Category("Visuals")]
		public Color FillColor
        {
            // Unlike the other setters, FillColor repaints only when the control has a parent.
            get {return Kontrola.FillColor;}
            set 
            {
               // The color is stored even when there is no parent; only the repaint is skipped,
               // and the parent is refreshed as well as the control.
               Kontrola.FillColor = value;

                if (Kontrola.Parent != null)
                {
                    Kontrola.ResetCacheImage();
                    Kontrola.Refresh();
                    Kontrola.Parent.Refresh();
                }
            }
        }
    }

    [Serializable]
    [DataContract]
    class ControlProxyGeometryShapeStar : ControlProxyGeometryShapeEx
    {
        public ControlProxyGeometryShapeStar(ControlOsnova transControl) : base(transControl)
		{
		}

        [Description("Number of points")]
        [DisplayName("Number of Points")]
        [Category("Visuals")]
        [DataMember(Order = 7)]
        public float NumberOfPoints
        {
            // The point count is held in the control's ArcStartAngle.
            get {return Kontrola.ArcStartAngle;}
            set 
            {
                // Convert.ToInt32 rounds to the nearest integer with halves going to even, so 6.5
                // becomes 6 and 7.5 becomes 8.
                var lArcStartAngle = Convert.ToInt32(value);
                // The highest draw step is (points - 1) / 2 in integer arithmetic before it
                // reaches the decimal: 7 points give 3, and 8 points also give 3.
                decimal lSweepAngle = (lArcStartAngle - 1)/2;

                var lArcSweepAngle = (int) lSweepAngle;

                // Only lowers the draw step: with a step of 4 and 7 new points it drops to 3,
                // while a step of 2 is left as it is.
                if (Kontrola.ArcSweepAngle > lArcSweepAngle)
                {
                    Kontrola.ArcSweepAngle = lArcSweepAngle;
                }

                Kontrola.ArcStartAngle = lArcStartAngle;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [Description("Draw Step")]
        [DisplayName("Draw Step")]
        [Category("Visuals")]
        [DataMember(Order = 8)]
        public float DrawStep
        {
            // The draw step is held in the control's ArcSweepAngle.
            get {return Kontrola.ArcSweepAngle;}
            set 
            {
                var lStarNumberOfPoints = Convert.ToInt32(Kontrola.ArcStartAngle);
                // Caps the step against the stored point count, not a new one, so the point count
                // has to be set first for the cap to match it.
                int lDrawStepLimit = (lStarNumberOfPoints - 1)/2;

                // With 7 points the limit is 3: a value of 5 becomes 3, and 2 stays 2; a fraction
                // under the limit is rounded by Convert.ToInt32, so 2.5 becomes 2.
                if (value > lDrawStepLimit)
                {
                    Kontrola.ArcSweepAngle = lDrawStepLimit;
                }
                else
                {
                    Kontrola.ArcSweepAngle = Convert.ToInt32(value);
                }

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
    }

    [Serializable]
	[DataContract]
    class ControlProxyGeometryShapeRoundRect : ControlProxyGeometryShapeEx
    {
        public ControlProxyGeometryShapeRoundRect(ControlOsnova transControl)
            : base(transControl)
        {
        }

        [Description("Radius")]
        [DisplayName("Radius")]
        [Category("Visuals")]
        [DataMember(Order = 7)]
        public float Radius
        {
            get { return Kontrola.ArcStartAngle; }
            set 
            {
                // Radius goes into ArcStartAngle, the same field the arc proxy uses as its start
                // angle, with no range check.
                Kontrola.ArcStartAngle = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
    }

    [Serializable]
    [DataContract]
    class ControlProxyGeometryShapeArcPie : ControlProxyGeometryShapeEx
    {
        public ControlProxyGeometryShapeArcPie(ControlOsnova transControl)
            : base(transControl)
        {
        }

        [Description("Start Angle")]
        [DisplayName("Start Angle")]
        [Category("Visuals")]
        [DataMember(Order = 7)]
        public float ArcStartAngle
        {
            get { return Kontrola.ArcStartAngle; }
            set 
            {
                // The angle goes to the control as given, with no range check.
                Kontrola.ArcStartAngle = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }

        [Description("Sweep Angle")]
        [DisplayName("Sweep Angle")]
        [Category("Visuals")]
        [DataMember(Order = 8)]
        public float ArcSweepAngle
        {
            get { return Kontrola.ArcSweepAngle; }
            set 
            {
                Kontrola.ArcSweepAngle = value;

                Kontrola.ResetCacheImage();
                Kontrola.Refresh();
            }
        }
    }

}
#pragma warning restore 1591
