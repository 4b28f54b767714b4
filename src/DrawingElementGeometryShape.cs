/*
 * Defines a design-time designer that flags its control while it is being dragged, and a set of
 * element classes that add nothing to ControlOsnova besides their data contract names.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml.Serialization;
using ObteDex.Sticker;
using System.ComponentModel.Design;
using System.Drawing.Design;
using ZXing.Datamatrix.Encoder;
using ZXing.QrCode.Internal;
using System.Runtime.Serialization;


namespace ObteDex
{
    internal class ControlOsnovaDesigner : ControlDesigner
    {
        private ControlOsnova control;

        /// <summary>
        /// Sets Drag when a drag starts; it is cleared only when the mouse leaves, so the flag
        /// stays on until the pointer exits the control.
        /// </summary>
        protected override void OnMouseDragBegin(int x, int y)
        {
            base.OnMouseDragBegin(x, y);
            control = (ControlOsnova)Control;
            control.Drag = true;
        }

        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            control = (ControlOsnova)Control;
            control.Drag = false;
        }

    }
   
    [DataContract(Name="DrawingElementGeometryShape")]
    public class DrawingElementGeometryShape : ControlOsnova
    {

    }

    [DataContract(Name="DrawingElementText")]
    public class DrawingElementText : ControlOsnova
    {
    }

    [DataContract(Name="DrawingElementBarcode")]
    public class DrawingElementBarcode : ControlOsnova
    {
    }

    [DataContract(Name="DrawingElementImage")]
    public class DrawingElementImage : ControlOsnova
    {
    }

    /// <summary>
    /// The contract name, not the class name, is what serialized data carries, so it must stay as
    /// spelled for existing data to load.
    /// </summary>
    [DataContract(Name="DrawingElementUnknowm")]
    public class DrawingElementUnknown : ControlOsnova
    {
    }
    
}
