/*
 * Wraps a ControlOsnova drawing element so its layout can be edited in a property grid and saved
 * as the "DesignElement" data contract. Each layout setter stores the value in the document's unit
 * on the wrapped control. It then recomputes the pixel Size or Location through the DPI helpers
 * and moves the designer's resize grips. Finally it marks the design as changed through
 * SignalPropertyChanged. While a proxy is being deserialized, notifications are switched off, and
 * TipKontrole creates the wrapped element when none exists yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;

using static ObteDex.Enums;

namespace ObteDex
{
    /// <summary>
    /// The KnownType list lets the data contract serializer accept these subclasses, fonts and
    /// enums where a member is typed as the base class or as object; a new proxy subclass saved
    /// through such a member needs its own entry.
    /// </summary>
    [Serializable]
    [KnownType(typeof(List<object>))]
    
	[KnownType(typeof(ControlProxyBarcode))]
    [KnownType(typeof(ControlProxyGeometryShape))]
    [KnownType(typeof(ControlProxyGeometryShapeArcPie))]
    [KnownType(typeof(ControlProxyGeometryShapeEx))]
    [KnownType(typeof(ControlProxyGeometryShapeRoundRect))]
    [KnownType(typeof(ControlProxyGeometryShapeStar))]
    [KnownType(typeof(ControlProxyImage))]
    [KnownType(typeof(ControlProxyText))]

    [KnownType(typeof(Font))]
    [KnownType(typeof(FontStyle))]
    [KnownType(typeof(GraphicsUnit))]
    [KnownType(typeof(LabelElement))]
    [KnownType(typeof(SelectedDatabaseType))]
    [KnownType(typeof(GeometryShape))]
    [DataContract(Name = "DesignElement")]
    public class ControlProxyBase
    {
        /// <summary>
        /// Most properties go through this reference without a null check, so it must be set,
        /// directly or through TipKontrole, before any of them is used.
        /// </summary>
        private ControlOsnova _control;
        [Browsable(false)]
        public ControlOsnova Kontrola
        {
            get { return _control; }
            set { _control = value; }
        }

        /// <summary>
        /// MemberwiseClone copies fields only, so the copy shares the same wrapped control, and a
        /// layout change made through either proxy moves the same element.
        /// </summary>
        public ControlProxyBase ShallowCopy()
        {
            return (ControlProxyBase)this.MemberwiseClone();
        }

        /// <summary>
        /// Element Size
        /// </summary>
        [DisplayName("Element Size")]
        [DataMember(Name = "Size", Order = 1)]
        [Category("Layout")]
        [Description("The size of the element in selected unit of measurement")]
        public SizeF ElementSize
        {
            get
            {                
                return Kontrola.SizeInUnit;
            }
            // The size is stored in units first, then converted to pixels through the DPI helper
            // and rounded; for example, a converted 150.6 x 75.4 becomes 151 x 75. The grips move
            // only when a designer surface exists.
            set
            {
                this.SignalPropertyChanged();
                Kontrola.SizeInUnit = value;
                ForLabDesigner.SizeSetPropertyBox = true;
                Kontrola.Size = Size.Round(ControlOsnova.GetControlDPISize(Kontrola));

                if (ForLabDesigner.frm.LabelDesignerArea != null && ForLabDesigner.frm.LabelDesignerArea.labDes != null)
                {
                    ForLabDesigner.frm.LabelDesignerArea.labDes.gripResizer.MoveHandles(Kontrola);
                }

               
                ForLabDesigner.SizeSetPropertyBox = false;
            }
        }

        /// <summary>
        /// Label Location X
        /// </summary>
        [Description("Representing the distance, in selected unit of measurement, from the left edge of the label.")]
        [DisplayName("Left Position")]
        [DataMember(Name = "Left distance", Order = 2)]
        [Category("Layout")]
        public float LeftPosition
        {
            get { return Kontrola.LeftPosition; }
            // Same sequence as ElementSize, except that it recomputes the pixel Location from the
            // unit-based left and top values.
            set { 
                    Kontrola.LeftPosition = value;
                    this.SignalPropertyChanged();

                    ForLabDesigner.SizeSetPropertyBox = true;
                    Kontrola.Location = Point.Round(ControlOsnova.GetControlDPILocation(Kontrola));
                    
                    if (ForLabDesigner.frm.LabelDesignerArea != null && ForLabDesigner.frm.LabelDesignerArea.labDes!=null)
                    {
                        ForLabDesigner.frm.LabelDesignerArea.labDes.gripResizer.MoveHandles(Kontrola);
                    }

                    ForLabDesigner.SizeSetPropertyBox = false;
                }
             
        }

        /// <summary>
        /// Label Location Y
        /// </summary>
        [DataMember(Name = "Top distance", Order = 3)]
        [Description("Representing the distance, in selected unit of measurement, from the top edge of the label.")]
        [DisplayName("Top Position")]
        [Category("Layout")]
        public float  TopPosition
        {
            get { return Kontrola.TopPosition; }
            set {
                    Kontrola.TopPosition = value;
                    this.SignalPropertyChanged();
                    ForLabDesigner.SizeSetPropertyBox = true;
                    Kontrola.Location = Point.Round(ControlOsnova.GetControlDPILocation(Kontrola));


                    if (ForLabDesigner.frm.LabelDesignerArea != null && ForLabDesigner.frm.LabelDesignerArea.labDes != null)
                    {
                        ForLabDesigner.frm.LabelDesignerArea.labDes.gripResizer.MoveHandles(Kontrola);
                    }

                    ForLabDesigner.SizeSetPropertyBox = false;
                }
        }

        [DataMember(Name = "RotationAngle", Order = 9)]
        [Category("Layout")]
        [Description("Rotation angle of element 0-360")]
        public float  Rotation
        {
            get { return _control.RotationAngle; }
            // Rotation only changes the drawing, so the cached image is dropped and the control is
            // repainted, with no pixel or grip update.
            set {
                    Kontrola.RotationAngle  = value;
                    Kontrola.ResetCacheImage();
                    SignalPropertyChanged();
                Kontrola.Refresh();
            }
        }

        [Browsable(false)]
        public float CurrentSequenceValue
        {
            get { return _control.CurrentSequenceValue; }
            set { _control.CurrentSequenceValue = value; }
        }

        [Browsable(false)]
        public bool SequenceIncreasingDirection
        {
            get { return _control.SequenceIncreasingDirection; }
            set { _control.SequenceIncreasingDirection = value; }
        }
        
        /// <summary>
        /// Start and Stop map to the arc start and sweep angles; they are hidden from the grid but
        /// still saved.
        /// </summary>
        [Browsable(false)]
        [DataMember(Name = "StartVal", Order = 0)]
        public float Start
        {
            get { return _control.ArcStartAngle; }
            set { _control.ArcStartAngle = value; }
        }

        [DataMember(Name = "StopVal", Order = 0)]
        [Browsable(false)]
        public float Stop
        {
            get { return _control.ArcSweepAngle; }
            set { _control.ArcSweepAngle = value; }
        }

        public int ctrlZorder;

		/// <summary>
		/// Whenever the control has a parent, the getter refreshes ctrlZorder from the control's
		/// index in the parent's Controls, so a save records the current stacking. Without a parent
		/// it returns the last stored number. The setter only records the number and does not
		/// reorder anything.
		/// </summary>
		[Category("Debug")]        
		[DataMember(Name = "Zorder", Order = 11)]
         [Browsable(false)]  
        [DisplayName("Index kontrole")]
        [Description("Index kontrole. Display Samo za debug")]
        public int ControlIndex
        {
            get
            {
                if (_control != null && _control.Parent != null)
                {
                    ctrlZorder = this.Kontrola.Parent.Controls.GetChildIndex(_control);
                }
                return ctrlZorder;
            }
            set
            {
                this.ctrlZorder = value;
                SignalPropertyChanged();
            }
        }

        private LabelElement tipKontrole;
        /// <summary>
        /// No constructor runs during deserialization, so _control starts null and this setter
        /// builds the matching element. With Order 0, the name ControlType sorts before StartVal
        /// and StopVal, and base members are read before derived ones, so Kontrola exists before
        /// they are applied.
        /// </summary>
        [DataMember(Name = "ControlType", Order = 0)]
        internal LabelElement TipKontrole
        {
            get { return tipKontrole; }
            set
            {
                tipKontrole = value;

                if (_control == null)
                {
                    switch (tipKontrole)
                    {
                        case LabelElement.Barcode:
                            _control = new DrawingElementBarcode();
                            break;
                        case LabelElement.Image:
                            _control = new DrawingElementImage();
                            break;
                        case LabelElement.GeometryShape:
                            _control = new DrawingElementGeometryShape();
                            break;
                        case LabelElement.Text:
                            _control = new DrawingElementText();
                            break;
                        default:
                            _control = new DrawingElementUnknown();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The serializer skips field initializers, so notifications are turned off before members
        /// are applied and turned back on afterwards; otherwise each restored value would flag the
        /// design as changed.
        /// </summary>
        [OnDeserialized]
		internal void OnDeserializedAttribute(StreamingContext context)
		{
			SendNotificationSignals =true;
		}
		[OnDeserializing]
		internal void OnDeserializingAttribute(StreamingContext context)
		{
			SendNotificationSignals =false;
		}

		bool SendNotificationSignals = true;
		/// <summary>
		/// This runs only when notifications are on and a designer surface exists. Any exception
		/// raised here is caught and ignored, so the calling setter carries on.
		/// </summary>
		private void SignalPropertyChanged()
		{
			try
			{
                if (SendNotificationSignals && ForLabDesigner.frm.LabelDesignerArea != null && ForLabDesigner.frm.LabelDesignerArea.labDes != null)
                {
                    ForLabDesigner.frm.LabelDesignerArea.labDes.Changed = true;
                    this.Kontrola.ResetCacheImage();
                }
			}
			catch (Exception)
			{ ;}

		}
    }
}
