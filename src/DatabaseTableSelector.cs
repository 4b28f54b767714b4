/*
 * Lets the user pick a table or view of the worker's data source and an optional column to order
 * by, then commits the choice to the worker. Load may run the logon dialog first, restores the
 * stored object type, fills the name list and puts back the stored names. Switching between Tables
 * and Views refills the name list. Entering the order-by box reads the columns of the named
 * object. OK closes only when the worker returns at least one column for that name; it then stores
 * table, type and order column, rebuilds the worker's column list and marks the database setup
 * completed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace ObteDex
{
    /// <summary>
    /// Picks the table or view of the chosen data source and, optionally, the column to order by.
    /// OK reads the columns of the object (GetColumnList, PrepareDatabaseColumnList), which the
    /// elements then offer in their Data Source Column list. The name list is editable: a source
    /// that cannot list its objects (Mono's ODBC provider has no GetSchema) takes a typed name.
    /// </summary>
    public class DatabaseTableSelector : System.Windows.Forms.Form
    {
        /// <summary>
        /// The worker passed to the constructor; every list shown here is read from it, and OK
        /// writes the choice back to it.
        /// </summary>
        public DatabaseWorker worker;

        private System.ComponentModel.IContainer components;
        internal GroupBox groupBox1;
        internal RadioButton radioButtonTables;
        internal RadioButton radioButtonViews;
        internal Label lblObjectName;
        internal ComboBox comboBoxObjects;
        internal Label lblOrderBy;
        internal ComboBox comboBoxOrderBy;
        internal Label lblInfo;
        internal Button buttonOK;
        internal Button buttonCancel;

        public DatabaseTableSelector(DatabaseWorker pWorker)
        {
            worker = pWorker;
            InitializeComponent();
        }

        /// <summary>
        /// A source that needs a logon and holds no credentials (they are never stored with the
        /// design) asks for them first; cancelling the logon cancels the picker.
        /// </summary>
        private void DatabaseTableSelector_Load(object sender, EventArgs e)
        {
            if (worker.RequireLogon && string.IsNullOrEmpty(worker.Username) && string.IsNullOrEmpty(worker.Password))
            {
                if (worker.showDatabaseLogonDlg() != DialogResult.OK)
                {
                    // Setting DialogResult during Load closes the modal form as soon as it opens,
                    // so the caller's ShowDialog returns Cancel and the picker is never used.
                    this.DialogResult = DialogResult.Cancel;
                    return;
                }
            }
            if (worker.SelectedObjectType == Enums.SelectedDatabaseObjectType.View)
                radioButtonViews.Checked = true;
            else
                radioButtonTables.Checked = true;
            // Checking Views already fired radioButtonViews_CheckedChanged and filled the list.
            // Checking Tables fires no event on Views, so this call is what fills the list in that
            // case.
            FillObjectList();
            comboBoxObjects.Text = worker.SelectedTable;
            comboBoxOrderBy.Text = worker.OrderByColumn;
        }

        private void FillObjectList()
        {
            // The typed or restored name is kept across Items.Clear and put back at the end, so
            // refilling the list never loses it.
            string text = comboBoxObjects.Text;
            comboBoxObjects.Items.Clear();
            lblInfo.Text = "";
            try
            {
                // The column at index 2 of each returned row is taken as the object name.
                DataTable list = radioButtonViews.Checked ? worker.GetViewList : worker.GetTableList;
                foreach (DataRow r in list.Rows)
                    comboBoxObjects.Items.Add(r[2].ToString());
            }
            catch (Exception ex)
            {
                // On failure the list stays empty but stays editable, and the message asks for a
                // typed name instead.
                lblInfo.Text = "This data source does not list its " + (radioButtonViews.Checked ? "views" : "tables")
                    + " (" + ex.Message + "). Please type the name.";
            }
            comboBoxObjects.Text = text;
        }

        /// <summary>
        /// CheckedChanged fires both when Views is checked and when it is unchecked, so this one
        /// handler covers a switch in either direction.
        /// </summary>
        private void radioButtonViews_CheckedChanged(object sender, EventArgs e)
        {
            FillObjectList();
        }

        /// <summary>
        /// Offers the columns of the named object when the order-by box is entered.
        /// </summary>
        private void comboBoxOrderBy_Enter(object sender, EventArgs e)
        {
            // The text is kept and restored as in FillObjectList. The columns are read again each
            // time the box gains focus, so they always follow the name typed at that moment.
            string text = comboBoxOrderBy.Text;
            comboBoxOrderBy.Items.Clear();
            // A blank name offers no columns and calls nothing.
            if (comboBoxObjects.Text.Trim().Length > 0)
            {
                try
                {
                    // The column at index 0 of each row is taken as the column name.
                    foreach (DataRow r in worker.GetColumnList(comboBoxObjects.Text.Trim()).Rows)
                        comboBoxOrderBy.Items.Add(r[0].ToString());
                }
                catch (Exception ex)
                {
                    // On failure the list stays empty, but the order column already typed is still
                    // kept.
                    lblInfo.Text = ex.Message;
                }
            }
            comboBoxOrderBy.Text = text;
        }

        /// <summary>
        /// Closes only when the columns of the named object could be read.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string table = comboBoxObjects.Text.Trim();
            if (table.Length == 0)
            {
                MessageBox.Show("Please select or type a table or view name!", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // columns stays null when GetColumnList throws, so the check below covers both a
            // failed read and an object with no columns, and the form stays open in either case.
            DataTable columns = null;
            try
            {
                columns = worker.GetColumnList(table);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Get column list from " + table + " failed!",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (columns == null || columns.Rows.Count == 0)
                return;

            // The worker is written only after the check passes, so a rejected OK leaves the
            // previous selection as it was.
            worker.SelectedTable = table;
            worker.SelectedObjectType = radioButtonViews.Checked ? Enums.SelectedDatabaseObjectType.View
                                                                  : Enums.SelectedDatabaseObjectType.Table;
            // A blank box is stored as an empty string.
            worker.OrderByColumn = comboBoxOrderBy.Text.Trim();
            // Called after the new table, type and order column have been stored.
            worker.PrepareDatabaseColumnList();
            worker.DatabaseSetupCompleted = true;
            // The OK button has no DialogResult of its own, unlike Cancel, so only this assignment
            // closes the form with OK.
            this.DialogResult = DialogResult.OK;
        }

        #region Designer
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonTables = new System.Windows.Forms.RadioButton();
            this.radioButtonViews = new System.Windows.Forms.RadioButton();
            this.lblObjectName = new System.Windows.Forms.Label();
            this.comboBoxObjects = new System.Windows.Forms.ComboBox();
            this.lblOrderBy = new System.Windows.Forms.Label();
            this.comboBoxOrderBy = new System.Windows.Forms.ComboBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonTables);
            this.groupBox1.Controls.Add(this.radioButtonViews);
            this.groupBox1.Controls.Add(this.lblObjectName);
            this.groupBox1.Controls.Add(this.comboBoxObjects);
            this.groupBox1.Controls.Add(this.lblOrderBy);
            this.groupBox1.Controls.Add(this.comboBoxOrderBy);
            this.groupBox1.Controls.Add(this.lblInfo);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(440, 200);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Database Object";
            // 
            // radioButtonTables
            // 
            this.radioButtonTables.AutoSize = true;
            this.radioButtonTables.Location = new System.Drawing.Point(24, 24);
            this.radioButtonTables.Name = "radioButtonTables";
            this.radioButtonTables.Size = new System.Drawing.Size(57, 17);
            this.radioButtonTables.TabIndex = 0;
            this.radioButtonTables.TabStop = true;
            this.radioButtonTables.Text = "Tables";
            this.radioButtonTables.UseVisualStyleBackColor = true;
            // 
            // radioButtonViews
            // 
            this.radioButtonViews.AutoSize = true;
            this.radioButtonViews.Location = new System.Drawing.Point(109, 24);
            this.radioButtonViews.Name = "radioButtonViews";
            this.radioButtonViews.Size = new System.Drawing.Size(53, 17);
            this.radioButtonViews.TabIndex = 1;
            this.radioButtonViews.Text = "Views";
            this.radioButtonViews.UseVisualStyleBackColor = true;
            this.radioButtonViews.CheckedChanged += new System.EventHandler(this.radioButtonViews_CheckedChanged);
            // 
            // lblObjectName
            // 
            this.lblObjectName.Location = new System.Drawing.Point(21, 52);
            this.lblObjectName.Name = "lblObjectName";
            this.lblObjectName.Size = new System.Drawing.Size(120, 16);
            this.lblObjectName.TabIndex = 2;
            this.lblObjectName.Text = "Table / View:";
            // 
            // comboBoxObjects
            // 
            this.comboBoxObjects.FormattingEnabled = true;
            this.comboBoxObjects.Location = new System.Drawing.Point(24, 70);
            this.comboBoxObjects.Name = "comboBoxObjects";
            this.comboBoxObjects.Size = new System.Drawing.Size(400, 21);
            this.comboBoxObjects.TabIndex = 3;
            // 
            // lblOrderBy
            // 
            this.lblOrderBy.Location = new System.Drawing.Point(21, 100);
            this.lblOrderBy.Name = "lblOrderBy";
            this.lblOrderBy.Size = new System.Drawing.Size(120, 16);
            this.lblOrderBy.TabIndex = 4;
            this.lblOrderBy.Text = "Order By Column:";
            // 
            // comboBoxOrderBy
            // 
            this.comboBoxOrderBy.FormattingEnabled = true;
            this.comboBoxOrderBy.Location = new System.Drawing.Point(24, 118);
            this.comboBoxOrderBy.Name = "comboBoxOrderBy";
            this.comboBoxOrderBy.Size = new System.Drawing.Size(400, 21);
            this.comboBoxOrderBy.TabIndex = 5;
            this.comboBoxOrderBy.Enter += new System.EventHandler(this.comboBoxOrderBy_Enter);
            // 
            // lblInfo
            // 
            this.lblInfo.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfo.Location = new System.Drawing.Point(21, 150);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(403, 40);
            this.lblInfo.TabIndex = 6;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(296, 222);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(377, 222);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            // 
            // DatabaseTableSelector
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(464, 257);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DatabaseTableSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Table or View";
            this.Load += new System.EventHandler(this.DatabaseTableSelector_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
