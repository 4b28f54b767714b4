using System;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObteDex
{
    /// <summary>
    /// Shown before the main window while the program is unregistered: it says so, shows the
    /// program's serial number and the order and info links, and closes on Continue. It registers
    /// nothing.
    /// </summary>
    public class SplashLogon : Form
    {
        /// <summary>
        /// The program's registry key, opened for reading by Program.Main; null when it could not
        /// be opened.
        /// </summary>
        private RegistryKey mRegKey;

        public SplashLogon(RegistryKey pKey)
        {
            mRegKey = pKey;

            InitializeComponent();

            textBoxSerialNumber.Text = LicenseManagerV1.GetProgramSerialNumber();
            linkLabelOrder.Text = LicenseManagerV1.WebOrderLink;
            linkLabelInfo.Text = LicenseManagerV1.WebInfoLink;
        }

        /// <summary>
        /// The splash runs in its own message loop (Application.Run), so the button closes it.
        /// </summary>
        private void buttonContinue_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void linkLabelOrder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(LicenseManagerV1.WebOrderLink);
        }

        private void linkLabelInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(LicenseManagerV1.WebInfoLink);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelUnregistered;
        private System.Windows.Forms.Label labelSerialNumber;
        private System.Windows.Forms.TextBox textBoxSerialNumber;
        private System.Windows.Forms.Label labelOrder;
        private System.Windows.Forms.LinkLabel linkLabelOrder;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.LinkLabel linkLabelInfo;
        private System.Windows.Forms.Button buttonContinue;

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
            this.labelUnregistered = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.textBoxSerialNumber = new System.Windows.Forms.TextBox();
            this.labelOrder = new System.Windows.Forms.Label();
            this.linkLabelOrder = new System.Windows.Forms.LinkLabel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.linkLabelInfo = new System.Windows.Forms.LinkLabel();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelUnregistered
            // 
            this.labelUnregistered.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.labelUnregistered.Location = new System.Drawing.Point(12, 12);
            this.labelUnregistered.Name = "labelUnregistered";
            this.labelUnregistered.Size = new System.Drawing.Size(456, 24);
            this.labelUnregistered.TabIndex = 0;
            this.labelUnregistered.Text = "This copy of the program is not registered.";
            // 
            // labelSerialNumber
            // 
            this.labelSerialNumber.AutoSize = true;
            this.labelSerialNumber.Location = new System.Drawing.Point(12, 52);
            this.labelSerialNumber.Name = "labelSerialNumber";
            this.labelSerialNumber.Size = new System.Drawing.Size(74, 13);
            this.labelSerialNumber.TabIndex = 1;
            this.labelSerialNumber.Text = "Serial number:";
            // 
            // textBoxSerialNumber
            // 
            this.textBoxSerialNumber.Location = new System.Drawing.Point(110, 49);
            this.textBoxSerialNumber.Name = "textBoxSerialNumber";
            this.textBoxSerialNumber.ReadOnly = true;
            this.textBoxSerialNumber.Size = new System.Drawing.Size(200, 20);
            this.textBoxSerialNumber.TabIndex = 2;
            // 
            // labelOrder
            // 
            this.labelOrder.AutoSize = true;
            this.labelOrder.Location = new System.Drawing.Point(12, 84);
            this.labelOrder.Name = "labelOrder";
            this.labelOrder.Size = new System.Drawing.Size(36, 13);
            this.labelOrder.TabIndex = 3;
            this.labelOrder.Text = "Order:";
            // 
            // linkLabelOrder
            // 
            this.linkLabelOrder.Location = new System.Drawing.Point(110, 84);
            this.linkLabelOrder.Name = "linkLabelOrder";
            this.linkLabelOrder.Size = new System.Drawing.Size(358, 30);
            this.linkLabelOrder.TabIndex = 4;
            this.linkLabelOrder.TabStop = true;
            this.linkLabelOrder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelOrder_LinkClicked);
            // 
            // labelInfo
            // 
            this.labelInfo.AutoSize = true;
            this.labelInfo.Location = new System.Drawing.Point(12, 120);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(28, 13);
            this.labelInfo.TabIndex = 5;
            this.labelInfo.Text = "Info:";
            // 
            // linkLabelInfo
            // 
            this.linkLabelInfo.Location = new System.Drawing.Point(110, 120);
            this.linkLabelInfo.Name = "linkLabelInfo";
            this.linkLabelInfo.Size = new System.Drawing.Size(358, 30);
            this.linkLabelInfo.TabIndex = 6;
            this.linkLabelInfo.TabStop = true;
            this.linkLabelInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInfo_LinkClicked);
            // 
            // buttonContinue
            // 
            this.buttonContinue.Location = new System.Drawing.Point(368, 164);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(100, 27);
            this.buttonContinue.TabIndex = 7;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // SplashLogon
            // 
            this.AcceptButton = this.buttonContinue;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonContinue;
            this.ClientSize = new System.Drawing.Size(480, 203);
            this.Controls.Add(this.labelUnregistered);
            this.Controls.Add(this.labelSerialNumber);
            this.Controls.Add(this.textBoxSerialNumber);
            this.Controls.Add(this.labelOrder);
            this.Controls.Add(this.linkLabelOrder);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.linkLabelInfo);
            this.Controls.Add(this.buttonContinue);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SplashLogon";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ObteDex - Unregistered";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
