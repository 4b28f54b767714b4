using System;
using System.Windows.Forms;

namespace ObteDex
{
    /// <summary>
    /// The number sequence of one element bound to ">Number Sequence<": its Start and Stop, whether
    /// it counts up or down, and how many labels the design prints (SequenceHighValue, shared by
    /// every sequence of the design). Values are written back only on OK.
    /// </summary>
    public class NumSequenceSelector : Form
    {
        private ControlProxyBase mProxyElement;
        private BdocLabelDesign mLabelDesign;

        public NumSequenceSelector(ControlProxyBase pProxyElement, BdocLabelDesign pLabelDesign)
        {
            mProxyElement = pProxyElement;
            mLabelDesign = pLabelDesign;

            InitializeComponent();

            numericUpDownStart.Value = (decimal)mProxyElement.Start;
            numericUpDownStop.Value = (decimal)mProxyElement.Stop;
            radioButtonIncreasing.Checked = mProxyElement.SequenceIncreasingDirection;
            radioButtonDecreasing.Checked = !mProxyElement.SequenceIncreasingDirection;
            numericUpDownLabels.Value = (decimal)mLabelDesign.SequenceHighValue;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            mProxyElement.Start = (float)ShownValue(numericUpDownStart);
            mProxyElement.Stop = (float)ShownValue(numericUpDownStop);
            mProxyElement.SequenceIncreasingDirection = radioButtonIncreasing.Checked;
            mLabelDesign.SequenceHighValue = (float)ShownValue(numericUpDownLabels);
            mLabelDesign.Changed = true;
        }

        /// <summary>
        /// Mono's NumericUpDown drops the first edit of its text (a write of an unchanged text
        /// leaves its ChangingText flag set), so Value can lag behind the number shown: the shown
        /// number is taken when it reads as one.
        /// </summary>
        private static decimal ShownValue(NumericUpDown pUpDown)
        {
            decimal value;
            return decimal.TryParse(pUpDown.Text, out value) ? value : pUpDown.Value;
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelStart;
        private System.Windows.Forms.NumericUpDown numericUpDownStart;
        private System.Windows.Forms.Label labelStop;
        private System.Windows.Forms.NumericUpDown numericUpDownStop;
        private System.Windows.Forms.GroupBox groupBoxDirection;
        private System.Windows.Forms.RadioButton radioButtonIncreasing;
        private System.Windows.Forms.RadioButton radioButtonDecreasing;
        private System.Windows.Forms.Label labelLabels;
        private System.Windows.Forms.NumericUpDown numericUpDownLabels;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelStart = new System.Windows.Forms.Label();
            this.numericUpDownStart = new System.Windows.Forms.NumericUpDown();
            this.labelStop = new System.Windows.Forms.Label();
            this.numericUpDownStop = new System.Windows.Forms.NumericUpDown();
            this.groupBoxDirection = new System.Windows.Forms.GroupBox();
            this.radioButtonIncreasing = new System.Windows.Forms.RadioButton();
            this.radioButtonDecreasing = new System.Windows.Forms.RadioButton();
            this.labelLabels = new System.Windows.Forms.Label();
            this.numericUpDownLabels = new System.Windows.Forms.NumericUpDown();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLabels)).BeginInit();
            this.groupBoxDirection.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Location = new System.Drawing.Point(12, 16);
            this.labelStart.Name = "labelStart";
            this.labelStart.Size = new System.Drawing.Size(62, 13);
            this.labelStart.TabIndex = 0;
            this.labelStart.Text = "Start value:";
            // 
            // numericUpDownStart
            // 
            this.numericUpDownStart.Location = new System.Drawing.Point(130, 14);
            this.numericUpDownStart.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.numericUpDownStart.Minimum = new decimal(new int[] { 99999999, 0, 0, -2147483648 });
            this.numericUpDownStart.Name = "numericUpDownStart";
            this.numericUpDownStart.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownStart.TabIndex = 1;
            // 
            // labelStop
            // 
            this.labelStop.AutoSize = true;
            this.labelStop.Location = new System.Drawing.Point(12, 44);
            this.labelStop.Name = "labelStop";
            this.labelStop.Size = new System.Drawing.Size(62, 13);
            this.labelStop.TabIndex = 2;
            this.labelStop.Text = "Stop value:";
            // 
            // numericUpDownStop
            // 
            this.numericUpDownStop.Location = new System.Drawing.Point(130, 42);
            this.numericUpDownStop.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.numericUpDownStop.Minimum = new decimal(new int[] { 99999999, 0, 0, -2147483648 });
            this.numericUpDownStop.Name = "numericUpDownStop";
            this.numericUpDownStop.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownStop.TabIndex = 3;
            // 
            // groupBoxDirection
            // 
            this.groupBoxDirection.Controls.Add(this.radioButtonIncreasing);
            this.groupBoxDirection.Controls.Add(this.radioButtonDecreasing);
            this.groupBoxDirection.Location = new System.Drawing.Point(12, 72);
            this.groupBoxDirection.Name = "groupBoxDirection";
            this.groupBoxDirection.Size = new System.Drawing.Size(238, 48);
            this.groupBoxDirection.TabIndex = 4;
            this.groupBoxDirection.TabStop = false;
            this.groupBoxDirection.Text = "Direction";
            // 
            // radioButtonIncreasing
            // 
            this.radioButtonIncreasing.AutoSize = true;
            this.radioButtonIncreasing.Location = new System.Drawing.Point(12, 20);
            this.radioButtonIncreasing.Name = "radioButtonIncreasing";
            this.radioButtonIncreasing.Size = new System.Drawing.Size(80, 17);
            this.radioButtonIncreasing.TabIndex = 0;
            this.radioButtonIncreasing.Text = "Increasing";
            // 
            // radioButtonDecreasing
            // 
            this.radioButtonDecreasing.AutoSize = true;
            this.radioButtonDecreasing.Location = new System.Drawing.Point(118, 20);
            this.radioButtonDecreasing.Name = "radioButtonDecreasing";
            this.radioButtonDecreasing.Size = new System.Drawing.Size(85, 17);
            this.radioButtonDecreasing.TabIndex = 1;
            this.radioButtonDecreasing.Text = "Decreasing";
            // 
            // labelLabels
            // 
            this.labelLabels.AutoSize = true;
            this.labelLabels.Location = new System.Drawing.Point(12, 134);
            this.labelLabels.Name = "labelLabels";
            this.labelLabels.Size = new System.Drawing.Size(92, 13);
            this.labelLabels.TabIndex = 5;
            this.labelLabels.Text = "Number of labels:";
            // 
            // numericUpDownLabels
            // 
            this.numericUpDownLabels.Location = new System.Drawing.Point(130, 132);
            this.numericUpDownLabels.Maximum = new decimal(new int[] { 99999999, 0, 0, 0 });
            this.numericUpDownLabels.Name = "numericUpDownLabels";
            this.numericUpDownLabels.Size = new System.Drawing.Size(120, 20);
            this.numericUpDownLabels.TabIndex = 6;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(94, 168);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(175, 168);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "Cancel";
            // 
            // NumSequenceSelector
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(264, 204);
            this.Controls.Add(this.labelStart);
            this.Controls.Add(this.numericUpDownStart);
            this.Controls.Add(this.labelStop);
            this.Controls.Add(this.numericUpDownStop);
            this.Controls.Add(this.groupBoxDirection);
            this.Controls.Add(this.labelLabels);
            this.Controls.Add(this.numericUpDownLabels);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NumSequenceSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Number Sequence";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStop)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLabels)).EndInit();
            this.groupBoxDirection.ResumeLayout(false);
            this.groupBoxDirection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
