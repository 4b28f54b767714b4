using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObteDex
{
    // SKELETON: members only, filled by issue 4.
    public class ForLabDesigner : Form
    {
        public static ForLabDesigner frm;
        public static float ZoomFactor = 100;
        public static Graphics mGraphich;
        public static bool SizeSetPropertyBox;
        public GUIDesigner LabelDesignerArea;
        public PropertyGrid propertyGrid;
        public ToolStripButton pasteToolStripButton;
        public AppSettings mAppSettings = new AppSettings();

        public static void ShowNumSequenceSelector(ForLabDesigner owner) { }
        public void copyToolStripButton_Click(object sender, EventArgs e) { }
        public void cutToolStripButton_Click(object sender, EventArgs e) { }
        public void pasteToolStripButton_Click(object sender, EventArgs e) { }
        public void deleteToolStripMenuItem_Click(object sender, EventArgs e) { }
        public void tsPrint_Click(object sender, EventArgs e) { }
        public void tsPrintPreview_Click(object sender, EventArgs e) { }
        public void CutDeleteControl(bool cut) { }
        public void DesignElementSelectionChanged(bool selected) { }
    }
}
