/*
 * Shows a tabbed dialog where the user picks a data source (an Excel file, an Access file, an ODBC
 * DSN or a typed connection string), fills in its settings and tests it. Every choice is written
 * into the DatabaseWorker passed to the constructor, and whether its TestDatabaseConnection call
 * throws decides whether OK is enabled. Load restores the worker's saved choice into the controls
 * and fills the provider and DSN lists once through initProviders. After loadCompleted is set,
 * change handlers on the Excel and Access fields turn OK off again, so an edit there needs a new
 * test. The ODBC tab switches one combo between a DSN list and a data-provider list, and the
 * caption of buttonDataProviders records which list is shown.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.DirectoryServices;
using System.Data.Odbc;

namespace ObteDex
{
    /// <summary>
    /// Tab 0 picks the source type and tabs 1 to 3 hold the Excel, Access and
    /// ODBC/connection-string settings; the handlers use these index numbers directly.
    /// </summary>
    public class DatabaseSelector : System.Windows.Forms.Form
	{
        /// <summary>
        /// Supplied by the caller; the saved settings restored in Load come from it, and every
        /// tested setting is written back to it.
        /// </summary>
        public DatabaseWorker worker;

        //Flags for recognizing is loaded or not
        public bool loadCompleted;
        /// <summary>
        /// Set on the first initProviders call so the lists are read once; it is set before the
        /// read, so a failed read is not retried on later tab changes.
        /// </summary>
        private bool initProvidersCompleted;

        private System.ComponentModel.IContainer components;
        private TabControl tabControl;
        private TabPage tabPageWelcome;
        private TabPage tabPageExcel;
        internal Button btnCancel;
        internal Button btnTestConnection;
        internal GroupBox gbxButtons;
        private TabPage tabPageAccess;
        private TabPage tabPageOthers;
        private DirectorySearcher directorySearcher1;
        private GroupBox groupBox1;
        internal GroupBox groupBox3;
        internal Label label3;
        internal GroupBox groupBox4;
        internal Button buttonExcelFileSelect;
        internal TextBox txtExcelDBname;
        internal Label label4;
        internal GroupBox gbxAccess3;
        internal TextBox txtAccessPassword;
        internal TextBox txtAccessUserID;
        internal Label lblAccessPassword;
        internal Label lblAccessUserID;
        internal GroupBox gbxAccess1;
        internal Label lblAccessProvider;
        internal GroupBox gbxAccess2;
        internal Button btnBrowse;
        internal TextBox txtAccessDBname;
        internal Label lblAccessDBname;
        private ComboBox comboBoxProvidersExcel;
        private ComboBox comboBoxProvidersAccess;
        private Button btnNext;
        internal GroupBox groupBox2;
        internal TextBox textBoxExcelVersion;
        internal Label label1;
        internal Button buttonOK;
        internal GroupBox groupBox5;
        internal TextBox textBoxDSNPassword;
        internal TextBox textDSNUser;
        internal Label label2;
        internal Label label5;
        internal GroupBox groupBox6;
        private TextBox textBoxDSNConnString;
        internal Label label7;
        private ComboBox comboBoxDSNSelector;
        internal Label DSNLabel;
        private Button buttonDataProviders;
        internal Button buttonHelp;
        private CheckBox checkBoxFirstRowColumn;
        private RadioButton radioButtonManualConnString;
        private RadioButton radioButtonODBC;
        private RadioButton radioButtonAccess;
        private RadioButton radioButtonExcel;

        //**************************************************
        //***************       LOAD      ******************
        #region Load & Init
        public DatabaseSelector(DatabaseWorker pWorker)
		{
            // Kept false until Load has run initProviders, so the flag-guarded change handlers do
            // nothing before then.
            loadCompleted = false;
            worker = pWorker;
            InitializeComponent();
		}

        private void initProviders()
        {
            if (initProvidersCompleted) return;
            initProvidersCompleted = true;

            try
            {
                //Read Oledb data providers
                DataTable table = new DataTable();
                // Column Name holds the text shown in both combos and NameVal the provider name
                // used as value; the test handlers fall back to index 1, which is NameVal.
                table.Columns.Add("Name");
                table.Columns.Add("NameVal");
                foreach (DataRow dr in worker.GetDataProviders.Rows)
                {
                    // Only Jet and ACE providers are kept: a name such as Microsoft.Jet.OLEDB.4.0
                    // contains .JET. once upper-cased, so it passes, and its row shows as the
                    // name, a dash and the second column.
                    if (dr[0].ToString().ToUpper().Contains(".JET.")
                        || dr[0].ToString().ToUpper().Contains("MICROSOFT.ACE."))
                        table.Rows.Add(new object[] { dr[0] + " - " + dr[1], dr[0] });
                }
                table.AcceptChanges();
                // Both combos bind the same table, so through the form's shared BindingContext
                // they share one current row: picking a provider on one tab also selects it on the
                // other.
                comboBoxProvidersExcel.DataSource = table;
                comboBoxProvidersExcel.DisplayMember = "Name";
                comboBoxProvidersExcel.ValueMember = "NameVal";
                comboBoxProvidersAccess.DataSource = table;
                comboBoxProvidersAccess.DisplayMember = "Name";
                comboBoxProvidersAccess.ValueMember = "NameVal";


                //Read list of DSN
                comboBoxDSNSelector.DataSource = worker.GetDSNList();
                // The DSN list is loaded here as well, matching the designer caption of
                // buttonDataProviders, which marks the DSN view.
                comboBoxDSNSelector.DisplayMember = "DSNNameDecription";
                comboBoxDSNSelector.ValueMember = "DSNName";

            }
            catch (Exception ex)
            {
                // A failure while reading either list is reported once; combos bound before the
                // exception keep their data.
                MessageBox.Show("Read list of database providers failed: " + ex.Message);

            }
        }

        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
            // The welcome tab has nothing to test, so Test is disabled there and the lists are not
            // needed.
            if (e.TabPage.Name == "tabPageWelcome")
            {
                btnTestConnection.Enabled = false;
                return;
            }
            
            // Covers tabs reached before Load has run the init; once the flag is set this line
            // does nothing.
            if (!initProvidersCompleted) initProviders(); //It is necessary to init provider list to avoid exceptions             
            
            btnTestConnection.Enabled = true;
        }



        /// <summary>
        /// Copies the worker's saved source into the controls; each source branch returns once its
        /// tab is filled.
        /// </summary>
        private void DatabaseSelector_Load(object sender, EventArgs e)
        {
            try
            {
                //Init database provider lists
                initProviders();
                // Set before the saved values are copied in, so each assignment below fires its
                // change handler and turns OK off; the OK checks at the end of each branch
                // therefore decide the final state.
                loadCompleted = true;

                // With nothing saved, the dialog opens on the welcome tab with Excel preselected.
                if (worker.SelectedDatabaseType == Enums.SelectedDatabaseType.NoDatabaseSelected)
                {
                    tabControl.TabPages[0].Select();
                    tabControl.SelectedIndex = 0;
                    radioButtonExcel.Checked = true;
                    return;
                }

                //******************* Select Excel by default *********************
                if(worker.SelectedDatabaseType == Enums.SelectedDatabaseType.Excel)
                {
                    try
                    {
                        //File exist? if yes, set it up.
                        radioButtonExcel.Checked = true;
                        tabControl.TabPages[1].Select();
                        tabControl.SelectedIndex = 1;
                        // An empty saved version keeps the designer default of 8.0.
                        if (worker.ExcelVerString.Length > 0)
                            textBoxExcelVersion.Text = worker.ExcelVerString;
                        checkBoxFirstRowColumn.Checked = worker.ExcelFirstRowColumns;
                        
                        //Select Excel Provider
                        try
                        {
                            // An exception while matching the saved provider is swallowed so the
                            // file and version still restore.
                            if (worker.ProviderString.Length > 0)
                                comboBoxProvidersExcel.SelectedValue = worker.ProviderString;
                        }
                        catch (Exception) { }

                        if (worker.SelectedFilename.Length > 0)
                        {
                            txtExcelDBname.Text = worker.SelectedFilename;
                            if (!System.IO.File.Exists(worker.SelectedFilename))
                            {
                                MessageBox.Show("Excel file not found! " + worker.SelectedFilename, "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                buttonOK.Enabled = false;
                            }
                            else
                            {
                                // OK is enabled without a new test only when the file exists, a
                                // version string was saved and a provider is selected.
                                if (worker.ExcelVerString.Length > 0 
                                    && comboBoxProvidersExcel.SelectedValue != null)
                                    buttonOK.Enabled = true;
                            }

                        }
                    }
                    catch (Exception) { }

                    return; //************* Done / Excel selected **************
                }

                //******************* Select Access by default *********************
                if (worker.SelectedDatabaseType == Enums.SelectedDatabaseType.Access)
                {
                    radioButtonAccess.Checked = true;
                    tabControl.TabPages[2].Select();
                    tabControl.SelectedIndex = 2;
                    try
                    {
                        //Select Provider
                        try
                        {
                            if (worker.ProviderString.Length > 0)
                                comboBoxProvidersAccess.SelectedValue = worker.ProviderString;
                        }
                        catch (Exception) { }

                        // Null or empty saved credentials leave the text boxes as they are.
                        if (worker.Username != null && worker.Username.Length > 0)
                            txtAccessUserID.Text = worker.Username;

                        if (worker.Password != null && worker.Password.Length > 0)
                            txtAccessPassword.Text = worker.Password;

                        if (worker.SelectedFilename.Length > 0)
                        {
                            txtAccessDBname.Text = worker.SelectedFilename;
                            if (!System.IO.File.Exists(worker.SelectedFilename))
                            {
                                MessageBox.Show("Access file not found! " + worker.SelectedFilename, "Error",
                                    MessageBoxButtons.OK,MessageBoxIcon.Error);
                                buttonOK.Enabled = false;
                            }
                            else
                            {
                                // Access has no version string, so an existing file and a selected
                                // provider are enough to enable OK.
                                if (comboBoxProvidersAccess.SelectedValue != null)
                                    buttonOK.Enabled = true;
                            }

                        }
                    }
                    catch (Exception) { }
                    return; //************* Done / Access selected **************
                }

                //******************* Select ODBC DSN by default *********************
                if (worker.SelectedDatabaseType == Enums.SelectedDatabaseType.ODBCDSN)
                {
                    // The DSN and typed-string modes share tab 3; the combo keeps the DSN list
                    // that initProviders loaded.
                    radioButtonODBC.Checked = true;
                    tabControl.TabPages[3].Select();
                    tabControl.SelectedIndex = 3;
                }
                else if (worker.SelectedDatabaseType == Enums.SelectedDatabaseType.ManualyEnteredString)
                {
                    radioButtonManualConnString.Checked = true;
                    tabControl.TabPages[3].Select();
                    tabControl.SelectedIndex = 3;
                }
            }
            catch (Exception ) { }
        }
        #endregion

        //***************************************************
        //***************        WELCOME        *************
        #region Welcome
        private void radioButtonExcel_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Moves from the welcome tab to the settings tab of the checked source and records that
        /// type on worker.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            // A new choice of source needs a new test, so OK is cleared before switching tabs.
            buttonOK.Enabled = false;
            if (radioButtonExcel.Checked)
            {
                tabControl.TabPages[1].Select();
                tabControl.SelectedIndex = 1;
                worker.SelectedDatabaseType = Enums.SelectedDatabaseType.Excel;
                return;
            }
            if (radioButtonAccess.Checked)
            {
                tabControl.TabPages[2].Select();
                tabControl.SelectedIndex = 2;
                worker.SelectedDatabaseType = Enums.SelectedDatabaseType.Access;
                return;
            }

            // The ODBC choice rebuilds the combo as a DSN list; the fall-through case below
            // rebuilds it as a provider list.
            if (radioButtonODBC.Checked)
            {
                tabControl.TabPages[3].Select();
                tabControl.SelectedIndex = 3;
                worker.SelectedDatabaseType = Enums.SelectedDatabaseType.ODBCDSN;
                SetupDSNProviders(false);
                return ;
            }

            // Reached when none of the first three radios is checked, which selects the typed
            // connection-string mode.
            tabControl.TabPages[3].Select();
            tabControl.SelectedIndex = 3;
            worker.SelectedDatabaseType = Enums.SelectedDatabaseType.ManualyEnteredString;
            SetupDSNProviders(true);
            textBoxDSNConnString.Focus();
        }
        #endregion

        //***************************************************
        //***************  Brawose Excel & Access  **********
        #region Browse file //Excel & Access
        private void buttonExcelFileSelect_Click(object sender, EventArgs e)
        {
            // A cancelled dialog keeps the chosen file and version.
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Excel file";
            dialog.DefaultExt = "xls";
            dialog.Filter = ("Excel file (*.xls)|*.xls|" +
                "Excel file (*.xlsx)|*.xlsx|All files (*.*)|*.*");
            if (dialog.ShowDialog() != DialogResult.OK) return;
            txtExcelDBname.Text = dialog.FileName;
            // The version follows the extension alone: Book1.XLS lower-cases to book1.xls and gets
            // 8.0, while book1.xlsx or any other extension gets 12.0.
            if (txtExcelDBname.Text.ToLower().EndsWith(".xls"))
            {
                textBoxExcelVersion.Text = "8.0";
            }
            else
            {
                textBoxExcelVersion.Text = "12.0";
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "MS Access Database";
            dialog.DefaultExt = "mdb";
            dialog.Filter = ("Access 2000-2003 Database (*.mdb)|*.mdb|" 
                + "Access Database (*.accdb)|*.accdb|" 
                + "All files (*.*)|*.*");
            // Only the path is taken; no version or provider is inferred for Access files.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            txtAccessDBname.Text = dialog.FileName;
        }
        #endregion
        private void txtExcelDBname_TextChanged(object sender, EventArgs e)
        {
            // Ignored until loadCompleted is set; after that any change to the path clears OK
            // until the next successful test.
            if (!loadCompleted) return;

            buttonOK.Enabled = false;
        }

        //********************************************
        //*************** Test Connections ***********
        #region Test Connection
        private void btnTestConnection_Click(object sender, EventArgs e)
        {
            // The active tab, not the radio buttons, decides which source is tested; the radio and
            // the worker's type are brought in line with it first.
            if (tabControl.SelectedIndex == 1) //Excel
            {
                radioButtonExcel.Checked = true;
                worker.SelectedDatabaseType = Enums.SelectedDatabaseType.Excel;

                // Fewer than four characters counts as no file: an empty box or a short entry like
                // a.b stops here.
                if (txtExcelDBname.Text.Length < 4)
                {
                    MessageBox.Show("Please select Excel file!", "Error", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    txtExcelDBname.Focus();
                    return;
                }

                try
                {
                    // The provider is read as text from the selected value; if that throws, column
                    // 1 of the selected row, the NameVal column, is used instead.
                    worker.ProviderString = comboBoxProvidersExcel.GetItemText(comboBoxProvidersExcel.SelectedValue);
                }
                catch (Exception)
                {
                    var dr = (DataRowView)comboBoxProvidersExcel.SelectedItem;
                    worker.ProviderString = dr[1].ToString();
                }

                // Excel connections are set up without logon.
                worker.RequireLogon = false;
                // Whitespace around the typed path is trimmed before it is stored.
                worker.SelectedFilename = txtExcelDBname.Text.Trim();

                worker.ExcelFirstRowColumns = checkBoxFirstRowColumn.Checked;
                worker.ExcelVerString = textBoxExcelVersion.Text;

                try
                {
                    // TestDatabaseConnection takes no arguments, so every field above is assigned
                    // on worker first; returning without an exception is what enables OK.
                    worker.TestDatabaseConnection();
                    buttonOK.Enabled = true;

                }
                catch (Exception ex)
                {
                    buttonOK.Enabled = false;
                    MessageBox.Show(ex.Message, "Excel Connection Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }




            } else if(tabControl.SelectedIndex == 2) //Access
            {
                radioButtonAccess.Checked = true;
                worker.SelectedDatabaseType = Enums.SelectedDatabaseType.Access;

                // Same four-character check as for Excel, applied to the Access path.
                if (txtAccessDBname.Text.Length < 4)
                {
                    MessageBox.Show("Please select Access file!", "Error", MessageBoxButtons.OK, 
                        MessageBoxIcon.Error);
                    txtAccessDBname.Focus();
                    return;
                }

                worker.SelectedFilename = txtAccessDBname.Text.Trim();
                try
                {
                    worker.ProviderString = comboBoxProvidersAccess.GetItemText(comboBoxProvidersAccess.SelectedValue);
                } catch (Exception)
                {
                    var dr = (DataRowView)comboBoxProvidersAccess.SelectedItem;
                    worker.ProviderString = dr[1].ToString();
                }

                worker.Username = txtAccessUserID.Text;
                worker.Password = txtAccessPassword.Text;

                // Either field alone turns logon on: an empty user with password x gives
                // RequireLogon true, and only both empty gives false.
                if (worker.Username.Length > 0 || worker.Password.Length > 0)
                    worker.RequireLogon = true;
                else
                    worker.RequireLogon = false;

                try
                {
                    worker.TestDatabaseConnection();
                    buttonOK.Enabled = true;
                }
                catch (Exception ex)
                {
                    buttonOK.Enabled = false;
                    MessageBox.Show(ex.Message, "MS Access Connection Error",
                        MessageBoxButtons.OK,MessageBoxIcon.Error);
                    return;
                }
            }

            //******************** DSN ********************
            //************** otherwise ODBC ***************
            else if (tabControl.SelectedIndex == 3)
            {
                // Credentials follow the Access rule, taken from this tab's own user and password
                // boxes.
                worker.Username = textDSNUser.Text;
                worker.Password = textBoxDSNPassword.Text;

                if (worker.Username.Length > 0 || worker.Password.Length > 0)
                    worker.RequireLogon = true;
                else
                    worker.RequireLogon = false;

                string dbprefix = "";
                // The list mode is read back from the button caption set in SetupDSNProviders.
                // These tests, the one in comboBoxDSNSelector_SelectedIndexChanged and the
                // captions must change together. "Show Data" is the caption of the DSN view.
                // The type's setter picks the factory from the string, so the string comes first.
                if(!buttonDataProviders.Text.Contains("Show Data"))
                {
                    dbprefix = "Connect String ";
                    worker.ProviderString = Convert.ToString(comboBoxDSNSelector.SelectedValue);
                    // The connection string is passed exactly as it stands in the text box,
                    // including any edits made after the combo filled it.
                    worker.ConnString = this.textBoxDSNConnString.Text;
                    worker.SelectedDatabaseType = Enums.SelectedDatabaseType.ManualyEnteredString;
                    radioButtonManualConnString.Checked = true;
                }
                else
                {
                    dbprefix = "OLEDB/ODBC ";
                    worker.ProviderString = Convert.ToString(comboBoxDSNSelector.SelectedValue);
                    worker.ConnString = this.textBoxDSNConnString.Text;
                    worker.SelectedDatabaseType = Enums.SelectedDatabaseType.ODBCDSN;
                    radioButtonODBC.Checked = true;
                }
                
                try
                {
                    worker.TestDatabaseConnection();
                    buttonOK.Enabled = true;
                }
                catch (Exception ex)
                {
                    // A failed test clears OK and shows the message under a title that names the
                    // mode.
                    buttonOK.Enabled = false;
                    MessageBox.Show(ex.Message, dbprefix + " Connection Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

        }

        #endregion

        //************* Misc *************
        private void tabPageOthers_Click(object sender, EventArgs e)
        {

        }

        private void gbxButtons_Enter(object sender, EventArgs e)
        {

        }

        private void DatabaseSelector_FormClosing(object sender, FormClosingEventArgs e)
        {

        }



        //*************************************************
        //******************  Posibleime    ***************
        private void comboBoxProvidersExcel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same rule as the path boxes: after loading, a different provider invalidates the
            // last test.
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        private void comboBoxProvidersAccess_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        /// <summary>
        /// A changed version string after loading also needs a new test.
        /// </summary>
        private void textBoxExcelVersion_TextChanged(object sender, EventArgs e)
        {
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        private void txtAccessDBname_TextChanged(object sender, EventArgs e)
        {
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        /// <summary>
        /// Credential edits count too, since the test derives RequireLogon from them.
        /// </summary>
        private void txtAccessUserID_TextChanged(object sender, EventArgs e)
        {
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        private void txtAccessPassword_TextChanged(object sender, EventArgs e)
        {
            if (!loadCompleted) return;
            buttonOK.Enabled = false;
        }

        #region DSN
        private void comboBoxDSNSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SetupDSNProviders sets the index to -1 while rebinding, and this check leaves the
            // text box untouched in that case.
            if (this.comboBoxDSNSelector.SelectedIndex != -1)
            {
                string strTempName = "";
                try
                {
                    try
                    {
                        // The selected value can arrive either as a row view or as a plain value;
                        // for a row view the first column is taken as the name.
                        if (comboBoxDSNSelector.SelectedValue is DataRowView)
                        {
                            DataRowView tempDataRowView = (DataRowView)comboBoxDSNSelector.SelectedValue;
                            strTempName = tempDataRowView.Row[0].ToString();
                        }
                        else
                        {
                            strTempName = comboBoxDSNSelector.SelectedValue.ToString();
                        }
                    }
                    catch (Exception)
                    {
                        DataRowView dr = (DataRowView)comboBoxDSNSelector.SelectedValue;
                        strTempName = dr[1].ToString();
                    }
                }
                catch (Exception)
                {
                    // If reading the name fails, the text built below starts with
                    // Error.DSN.Name.Read followed by the value's text, so the failure shows in
                    // the connection string.
                    strTempName = "Error.DSN.Name.Read" + comboBoxDSNSelector.SelectedValue.ToString();
                }

                // In the DSN view a selected DSN Sales gives
                // DSN=Sales;Uid=#USERNAME#;Pwd=#PASSWORD#; and in the provider view the same name
                // gives Provider=Sales;Uid=#USERNAME#;Pwd=#PASSWORD#; any edits in the box are
                // replaced on every selection.
                if (buttonDataProviders.Text.StartsWith("Show Data"))
                {
                    this.textBoxDSNConnString.Text = "DSN=" + strTempName + ";" +
                        "Uid=#USERNAME#;Pwd=#PASSWORD#;";
                } else
                {
                    this.textBoxDSNConnString.Text = "Provider=" + strTempName + ";" +
                        "" +
                        "Uid=#USERNAME#;Pwd=#PASSWORD#;";
                }
            }
        }
        #endregion

        #region DataProviders

        private void buttonDataProviders_Click(object sender, EventArgs e)
        {
            // loadCompleted is cleared for the rebind and set to true afterwards, whatever its
            // earlier value.
            loadCompleted = false;
            // The DSN view's caption, Show Data Providers, contains Data, so a click there
            // switches to providers; the provider view's caption, Show ODBC DSN-s, does not, so a
            // click there switches back to DSNs.
            if (buttonDataProviders.Text.Contains("Data"))
                SetupDSNProviders(true);
            else
                SetupDSNProviders(false);
            loadCompleted = true;
        }
        #endregion

        //*******************************************
        //**************** OLDDB Data Providers *****
        #region Providers
        private void SetupDSNProviders(bool showOleDBProviders)
        {
            // Unbinding and clearing the index before rebinding lets the new table bind cleanly;
            // the selection handler ignores the -1 index.
            comboBoxDSNSelector.DataSource = null;
            comboBoxDSNSelector.SelectedIndex = -1;
            if (showOleDBProviders)
            {
                // Label and caption are set before DataSource because binding raises the selection
                // handler, which reads the caption to choose between Provider= and DSN= text.
                this.DSNLabel.Text = "Data Providers:";
                this.buttonDataProviders.Text = "Show ODBC DSN-s";
                comboBoxDSNSelector.DataSource = worker.GetDataProviders;
                comboBoxDSNSelector.DisplayMember = "Description";
                comboBoxDSNSelector.ValueMember = "Name";
                // Checking the matching radio keeps the welcome tab consistent with the list now
                // shown.
                radioButtonManualConnString.Checked = true;
            }
            else
            {
                this.DSNLabel.Text = "ODBC DSN:";
                this.buttonDataProviders.Text = "Show Data Providers";

                comboBoxDSNSelector.DataSource = worker.GetDSNList();
                comboBoxDSNSelector.DisplayMember = "DSNNameDecription";
                comboBoxDSNSelector.ValueMember = "DSNName";
                radioButtonODBC.Checked = true;
            }
            return;
        }
        #endregion //Providers

        //******************* Buttons **********
        #region Buttons: OK / Help
        private void buttonOK_Click(object sender, EventArgs e)
        {

        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the page named databaseselector.html through Tools.PokreniLocalHelp.
            Tools.PokreniLocalHelp("databaseselector.html");
        }
        #endregion

        #region Designer
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true and it exists; base Dispose then
            // handles the form and its child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the order of tabControl.Controls.Add makes tabs 0 to 3 the welcome,
        /// Excel, Access and other-source pages that the handlers index. Test and OK start
        /// disabled, and OK and Cancel carry DialogResult values, so clicking either closes a modal
        /// ShowDialog with that result.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageWelcome = new System.Windows.Forms.TabPage();
            this.btnNext = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonManualConnString = new System.Windows.Forms.RadioButton();
            this.radioButtonODBC = new System.Windows.Forms.RadioButton();
            this.radioButtonAccess = new System.Windows.Forms.RadioButton();
            this.radioButtonExcel = new System.Windows.Forms.RadioButton();
            this.tabPageExcel = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.textBoxExcelVersion = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.comboBoxProvidersExcel = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBoxFirstRowColumn = new System.Windows.Forms.CheckBox();
            this.buttonExcelFileSelect = new System.Windows.Forms.Button();
            this.txtExcelDBname = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tabPageAccess = new System.Windows.Forms.TabPage();
            this.gbxAccess3 = new System.Windows.Forms.GroupBox();
            this.txtAccessPassword = new System.Windows.Forms.TextBox();
            this.txtAccessUserID = new System.Windows.Forms.TextBox();
            this.lblAccessPassword = new System.Windows.Forms.Label();
            this.lblAccessUserID = new System.Windows.Forms.Label();
            this.gbxAccess1 = new System.Windows.Forms.GroupBox();
            this.comboBoxProvidersAccess = new System.Windows.Forms.ComboBox();
            this.lblAccessProvider = new System.Windows.Forms.Label();
            this.gbxAccess2 = new System.Windows.Forms.GroupBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtAccessDBname = new System.Windows.Forms.TextBox();
            this.lblAccessDBname = new System.Windows.Forms.Label();
            this.tabPageOthers = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.textBoxDSNPassword = new System.Windows.Forms.TextBox();
            this.textDSNUser = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.buttonDataProviders = new System.Windows.Forms.Button();
            this.textBoxDSNConnString = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.comboBoxDSNSelector = new System.Windows.Forms.ComboBox();
            this.DSNLabel = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.gbxButtons = new System.Windows.Forms.GroupBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.directorySearcher1 = new System.DirectoryServices.DirectorySearcher();
            this.tabControl.SuspendLayout();
            this.tabPageWelcome.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPageExcel.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabPageAccess.SuspendLayout();
            this.gbxAccess3.SuspendLayout();
            this.gbxAccess1.SuspendLayout();
            this.gbxAccess2.SuspendLayout();
            this.tabPageOthers.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbxButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.tabPageWelcome);
            this.tabControl.Controls.Add(this.tabPageExcel);
            this.tabControl.Controls.Add(this.tabPageAccess);
            this.tabControl.Controls.Add(this.tabPageOthers);
            this.tabControl.Location = new System.Drawing.Point(12, 15);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(536, 347);
            this.tabControl.TabIndex = 0;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // tabPageWelcome
            // 
            this.tabPageWelcome.Controls.Add(this.btnNext);
            this.tabPageWelcome.Controls.Add(this.groupBox1);
            this.tabPageWelcome.Location = new System.Drawing.Point(4, 22);
            this.tabPageWelcome.Name = "tabPageWelcome";
            this.tabPageWelcome.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageWelcome.Size = new System.Drawing.Size(528, 321);
            this.tabPageWelcome.TabIndex = 0;
            this.tabPageWelcome.Text = "Select source:";
            this.tabPageWelcome.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(371, 284);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(139, 31);
            this.btnNext.TabIndex = 6;
            this.btnNext.Text = "Next >";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonManualConnString);
            this.groupBox1.Controls.Add(this.radioButtonODBC);
            this.groupBox1.Controls.Add(this.radioButtonAccess);
            this.groupBox1.Controls.Add(this.radioButtonExcel);
            this.groupBox1.Location = new System.Drawing.Point(18, 18);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(492, 149);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select Data Source: ";
            // 
            // radioButtonManualConnString
            // 
            this.radioButtonManualConnString.AutoSize = true;
            this.radioButtonManualConnString.Location = new System.Drawing.Point(109, 107);
            this.radioButtonManualConnString.Name = "radioButtonManualConnString";
            this.radioButtonManualConnString.Size = new System.Drawing.Size(158, 17);
            this.radioButtonManualConnString.TabIndex = 4;
            this.radioButtonManualConnString.TabStop = true;
            this.radioButtonManualConnString.Text = "Database Connection String";
            this.radioButtonManualConnString.UseVisualStyleBackColor = true;
            // 
            // radioButtonODBC
            // 
            this.radioButtonODBC.AutoSize = true;
            this.radioButtonODBC.Location = new System.Drawing.Point(109, 82);
            this.radioButtonODBC.Name = "radioButtonODBC";
            this.radioButtonODBC.Size = new System.Drawing.Size(137, 17);
            this.radioButtonODBC.TabIndex = 3;
            this.radioButtonODBC.TabStop = true;
            this.radioButtonODBC.Text = "Other database (ODBC)";
            this.radioButtonODBC.UseVisualStyleBackColor = true;
            // 
            // radioButtonAccess
            // 
            this.radioButtonAccess.AutoSize = true;
            this.radioButtonAccess.Location = new System.Drawing.Point(109, 57);
            this.radioButtonAccess.Name = "radioButtonAccess";
            this.radioButtonAccess.Size = new System.Drawing.Size(60, 17);
            this.radioButtonAccess.TabIndex = 1;
            this.radioButtonAccess.TabStop = true;
            this.radioButtonAccess.Tag = "2";
            this.radioButtonAccess.Text = "Access";
            this.radioButtonAccess.UseVisualStyleBackColor = true;
            // 
            // radioButtonExcel
            // 
            this.radioButtonExcel.AutoSize = true;
            this.radioButtonExcel.Location = new System.Drawing.Point(109, 32);
            this.radioButtonExcel.Name = "radioButtonExcel";
            this.radioButtonExcel.Size = new System.Drawing.Size(70, 17);
            this.radioButtonExcel.TabIndex = 0;
            this.radioButtonExcel.TabStop = true;
            this.radioButtonExcel.Tag = "1";
            this.radioButtonExcel.Text = "Excel File";
            this.radioButtonExcel.UseVisualStyleBackColor = true;
            this.radioButtonExcel.CheckedChanged += new System.EventHandler(this.radioButtonExcel_CheckedChanged);
            // 
            // tabPageExcel
            // 
            this.tabPageExcel.Controls.Add(this.groupBox2);
            this.tabPageExcel.Controls.Add(this.groupBox3);
            this.tabPageExcel.Controls.Add(this.groupBox4);
            this.tabPageExcel.Location = new System.Drawing.Point(4, 22);
            this.tabPageExcel.Name = "tabPageExcel";
            this.tabPageExcel.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageExcel.Size = new System.Drawing.Size(528, 321);
            this.tabPageExcel.TabIndex = 1;
            this.tabPageExcel.Text = "MS Excel";
            this.tabPageExcel.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.textBoxExcelVersion);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Location = new System.Drawing.Point(18, 234);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(492, 69);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Version";
            // 
            // textBoxExcelVersion
            // 
            this.textBoxExcelVersion.Location = new System.Drawing.Point(40, 37);
            this.textBoxExcelVersion.Name = "textBoxExcelVersion";
            this.textBoxExcelVersion.Size = new System.Drawing.Size(367, 20);
            this.textBoxExcelVersion.TabIndex = 3;
            this.textBoxExcelVersion.Text = "8.0";
            this.textBoxExcelVersion.TextChanged += new System.EventHandler(this.textBoxExcelVersion_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Excel version string:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.comboBoxProvidersExcel);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(18, 18);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(492, 80);
            this.groupBox3.TabIndex = 20;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Excel Data Provider";
            // 
            // comboBoxProvidersExcel
            // 
            this.comboBoxProvidersExcel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProvidersExcel.FormattingEnabled = true;
            this.comboBoxProvidersExcel.Location = new System.Drawing.Point(40, 44);
            this.comboBoxProvidersExcel.Name = "comboBoxProvidersExcel";
            this.comboBoxProvidersExcel.Size = new System.Drawing.Size(437, 21);
            this.comboBoxProvidersExcel.TabIndex = 5;
            this.comboBoxProvidersExcel.SelectedIndexChanged += new System.EventHandler(this.comboBoxProvidersExcel_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(24, 24);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 4;
            this.label3.Text = "Provider Name: ";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBoxFirstRowColumn);
            this.groupBox4.Controls.Add(this.buttonExcelFileSelect);
            this.groupBox4.Controls.Add(this.txtExcelDBname);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Location = new System.Drawing.Point(18, 109);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(492, 107);
            this.groupBox4.TabIndex = 21;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Database";
            // 
            // checkBoxFirstRowColumn
            // 
            this.checkBoxFirstRowColumn.AutoSize = true;
            this.checkBoxFirstRowColumn.Checked = true;
            this.checkBoxFirstRowColumn.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxFirstRowColumn.Location = new System.Drawing.Point(40, 74);
            this.checkBoxFirstRowColumn.Name = "checkBoxFirstRowColumn";
            this.checkBoxFirstRowColumn.Size = new System.Drawing.Size(179, 17);
            this.checkBoxFirstRowColumn.TabIndex = 4;
            this.checkBoxFirstRowColumn.Text = "First row contains column names";
            this.checkBoxFirstRowColumn.UseVisualStyleBackColor = true;
            // 
            // buttonExcelFileSelect
            // 
            this.buttonExcelFileSelect.Location = new System.Drawing.Point(413, 40);
            this.buttonExcelFileSelect.Name = "buttonExcelFileSelect";
            this.buttonExcelFileSelect.Size = new System.Drawing.Size(64, 23);
            this.buttonExcelFileSelect.TabIndex = 4;
            this.buttonExcelFileSelect.Text = "Browse";
            this.buttonExcelFileSelect.Click += new System.EventHandler(this.buttonExcelFileSelect_Click);
            // 
            // txtExcelDBname
            // 
            this.txtExcelDBname.Location = new System.Drawing.Point(40, 40);
            this.txtExcelDBname.Name = "txtExcelDBname";
            this.txtExcelDBname.Size = new System.Drawing.Size(367, 20);
            this.txtExcelDBname.TabIndex = 3;
            this.txtExcelDBname.TextChanged += new System.EventHandler(this.txtExcelDBname_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(24, 24);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(104, 16);
            this.label4.TabIndex = 0;
            this.label4.Text = "Database Name: ";
            // 
            // tabPageAccess
            // 
            this.tabPageAccess.Controls.Add(this.gbxAccess3);
            this.tabPageAccess.Controls.Add(this.gbxAccess1);
            this.tabPageAccess.Controls.Add(this.gbxAccess2);
            this.tabPageAccess.Location = new System.Drawing.Point(4, 22);
            this.tabPageAccess.Name = "tabPageAccess";
            this.tabPageAccess.Size = new System.Drawing.Size(528, 321);
            this.tabPageAccess.TabIndex = 2;
            this.tabPageAccess.Text = "MS Access";
            this.tabPageAccess.UseVisualStyleBackColor = true;
            // 
            // gbxAccess3
            // 
            this.gbxAccess3.Controls.Add(this.txtAccessPassword);
            this.gbxAccess3.Controls.Add(this.txtAccessUserID);
            this.gbxAccess3.Controls.Add(this.lblAccessPassword);
            this.gbxAccess3.Controls.Add(this.lblAccessUserID);
            this.gbxAccess3.Location = new System.Drawing.Point(18, 194);
            this.gbxAccess3.Name = "gbxAccess3";
            this.gbxAccess3.Size = new System.Drawing.Size(336, 104);
            this.gbxAccess3.TabIndex = 22;
            this.gbxAccess3.TabStop = false;
            this.gbxAccess3.Text = "User Credentials";
            // 
            // txtAccessPassword
            // 
            this.txtAccessPassword.Location = new System.Drawing.Point(88, 64);
            this.txtAccessPassword.Name = "txtAccessPassword";
            this.txtAccessPassword.PasswordChar = '*';
            this.txtAccessPassword.Size = new System.Drawing.Size(200, 20);
            this.txtAccessPassword.TabIndex = 3;
            this.txtAccessPassword.TextChanged += new System.EventHandler(this.txtAccessPassword_TextChanged);
            // 
            // txtAccessUserID
            // 
            this.txtAccessUserID.Location = new System.Drawing.Point(88, 32);
            this.txtAccessUserID.Name = "txtAccessUserID";
            this.txtAccessUserID.Size = new System.Drawing.Size(200, 20);
            this.txtAccessUserID.TabIndex = 2;
            this.txtAccessUserID.TextChanged += new System.EventHandler(this.txtAccessUserID_TextChanged);
            // 
            // lblAccessPassword
            // 
            this.lblAccessPassword.Location = new System.Drawing.Point(16, 61);
            this.lblAccessPassword.Name = "lblAccessPassword";
            this.lblAccessPassword.Size = new System.Drawing.Size(64, 23);
            this.lblAccessPassword.TabIndex = 1;
            this.lblAccessPassword.Text = "Password:";
            this.lblAccessPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblAccessUserID
            // 
            this.lblAccessUserID.Location = new System.Drawing.Point(16, 32);
            this.lblAccessUserID.Name = "lblAccessUserID";
            this.lblAccessUserID.Size = new System.Drawing.Size(64, 23);
            this.lblAccessUserID.TabIndex = 0;
            this.lblAccessUserID.Text = "User ID:";
            this.lblAccessUserID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // gbxAccess1
            // 
            this.gbxAccess1.Controls.Add(this.comboBoxProvidersAccess);
            this.gbxAccess1.Controls.Add(this.lblAccessProvider);
            this.gbxAccess1.Location = new System.Drawing.Point(18, 18);
            this.gbxAccess1.Name = "gbxAccess1";
            this.gbxAccess1.Size = new System.Drawing.Size(492, 80);
            this.gbxAccess1.TabIndex = 20;
            this.gbxAccess1.TabStop = false;
            this.gbxAccess1.Text = "Access Data Provider";
            // 
            // comboBoxProvidersAccess
            // 
            this.comboBoxProvidersAccess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxProvidersAccess.FormattingEnabled = true;
            this.comboBoxProvidersAccess.Location = new System.Drawing.Point(40, 43);
            this.comboBoxProvidersAccess.Name = "comboBoxProvidersAccess";
            this.comboBoxProvidersAccess.Size = new System.Drawing.Size(437, 21);
            this.comboBoxProvidersAccess.TabIndex = 6;
            this.comboBoxProvidersAccess.SelectedIndexChanged += new System.EventHandler(this.comboBoxProvidersAccess_SelectedIndexChanged);
            // 
            // lblAccessProvider
            // 
            this.lblAccessProvider.Location = new System.Drawing.Point(24, 24);
            this.lblAccessProvider.Name = "lblAccessProvider";
            this.lblAccessProvider.Size = new System.Drawing.Size(96, 16);
            this.lblAccessProvider.TabIndex = 4;
            this.lblAccessProvider.Text = "Provider Name: ";
            // 
            // gbxAccess2
            // 
            this.gbxAccess2.Controls.Add(this.btnBrowse);
            this.gbxAccess2.Controls.Add(this.txtAccessDBname);
            this.gbxAccess2.Controls.Add(this.lblAccessDBname);
            this.gbxAccess2.Location = new System.Drawing.Point(18, 106);
            this.gbxAccess2.Name = "gbxAccess2";
            this.gbxAccess2.Size = new System.Drawing.Size(492, 80);
            this.gbxAccess2.TabIndex = 21;
            this.gbxAccess2.TabStop = false;
            this.gbxAccess2.Text = "Database";
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(413, 38);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(64, 23);
            this.btnBrowse.TabIndex = 4;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtAccessDBname
            // 
            this.txtAccessDBname.Location = new System.Drawing.Point(40, 40);
            this.txtAccessDBname.Name = "txtAccessDBname";
            this.txtAccessDBname.Size = new System.Drawing.Size(367, 20);
            this.txtAccessDBname.TabIndex = 3;
            this.txtAccessDBname.TextChanged += new System.EventHandler(this.txtAccessDBname_TextChanged);
            // 
            // lblAccessDBname
            // 
            this.lblAccessDBname.Location = new System.Drawing.Point(24, 24);
            this.lblAccessDBname.Name = "lblAccessDBname";
            this.lblAccessDBname.Size = new System.Drawing.Size(104, 16);
            this.lblAccessDBname.TabIndex = 0;
            this.lblAccessDBname.Text = "Database Name: ";
            // 
            // tabPageOthers
            // 
            this.tabPageOthers.Controls.Add(this.groupBox5);
            this.tabPageOthers.Controls.Add(this.groupBox6);
            this.tabPageOthers.Location = new System.Drawing.Point(4, 22);
            this.tabPageOthers.Name = "tabPageOthers";
            this.tabPageOthers.Size = new System.Drawing.Size(528, 321);
            this.tabPageOthers.TabIndex = 5;
            this.tabPageOthers.Text = "Setup ODBC/OLE Database Connection";
            this.tabPageOthers.UseVisualStyleBackColor = true;
            this.tabPageOthers.Click += new System.EventHandler(this.tabPageOthers_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.textBoxDSNPassword);
            this.groupBox5.Controls.Add(this.textDSNUser);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.label5);
            this.groupBox5.Location = new System.Drawing.Point(18, 212);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(336, 94);
            this.groupBox5.TabIndex = 24;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "User Credentials";
            // 
            // textBoxDSNPassword
            // 
            this.textBoxDSNPassword.Location = new System.Drawing.Point(88, 56);
            this.textBoxDSNPassword.Name = "textBoxDSNPassword";
            this.textBoxDSNPassword.PasswordChar = '*';
            this.textBoxDSNPassword.Size = new System.Drawing.Size(200, 20);
            this.textBoxDSNPassword.TabIndex = 3;
            // 
            // textDSNUser
            // 
            this.textDSNUser.Location = new System.Drawing.Point(88, 24);
            this.textDSNUser.Name = "textDSNUser";
            this.textDSNUser.Size = new System.Drawing.Size(200, 20);
            this.textDSNUser.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(16, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Password:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 24);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(64, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "User ID:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.buttonDataProviders);
            this.groupBox6.Controls.Add(this.textBoxDSNConnString);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Controls.Add(this.comboBoxDSNSelector);
            this.groupBox6.Controls.Add(this.DSNLabel);
            this.groupBox6.Location = new System.Drawing.Point(18, 18);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(492, 188);
            this.groupBox6.TabIndex = 23;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "ODBC DSN (32-bit) / Data Providers";
            // 
            // buttonDataProviders
            // 
            this.buttonDataProviders.Location = new System.Drawing.Point(310, 22);
            this.buttonDataProviders.Name = "buttonDataProviders";
            this.buttonDataProviders.Size = new System.Drawing.Size(167, 31);
            this.buttonDataProviders.TabIndex = 9;
            this.buttonDataProviders.Text = "Show Data Providers";
            this.buttonDataProviders.UseVisualStyleBackColor = true;
            this.buttonDataProviders.Click += new System.EventHandler(this.buttonDataProviders_Click);
            // 
            // textBoxDSNConnString
            // 
            this.textBoxDSNConnString.Location = new System.Drawing.Point(42, 106);
            this.textBoxDSNConnString.Multiline = true;
            this.textBoxDSNConnString.Name = "textBoxDSNConnString";
            this.textBoxDSNConnString.Size = new System.Drawing.Size(435, 66);
            this.textBoxDSNConnString.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(24, 87);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(96, 16);
            this.label7.TabIndex = 7;
            this.label7.Text = "Connect String:";
            // 
            // comboBoxDSNSelector
            // 
            this.comboBoxDSNSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDSNSelector.FormattingEnabled = true;
            this.comboBoxDSNSelector.Location = new System.Drawing.Point(40, 61);
            this.comboBoxDSNSelector.Name = "comboBoxDSNSelector";
            this.comboBoxDSNSelector.Size = new System.Drawing.Size(437, 21);
            this.comboBoxDSNSelector.TabIndex = 6;
            this.comboBoxDSNSelector.SelectedIndexChanged += new System.EventHandler(this.comboBoxDSNSelector_SelectedIndexChanged);
            // 
            // DSNLabel
            // 
            this.DSNLabel.Location = new System.Drawing.Point(24, 42);
            this.DSNLabel.Name = "DSNLabel";
            this.DSNLabel.Size = new System.Drawing.Size(96, 16);
            this.DSNLabel.TabIndex = 4;
            this.DSNLabel.Text = "DSN: ";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(105, 19);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.Enabled = false;
            this.btnTestConnection.Location = new System.Drawing.Point(191, 19);
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.Size = new System.Drawing.Size(75, 23);
            this.btnTestConnection.TabIndex = 1;
            this.btnTestConnection.Text = "Test";
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // gbxButtons
            // 
            this.gbxButtons.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.gbxButtons.Controls.Add(this.buttonHelp);
            this.gbxButtons.Controls.Add(this.buttonOK);
            this.gbxButtons.Controls.Add(this.btnCancel);
            this.gbxButtons.Controls.Add(this.btnTestConnection);
            this.gbxButtons.Location = new System.Drawing.Point(12, 368);
            this.gbxButtons.Name = "gbxButtons";
            this.gbxButtons.Size = new System.Drawing.Size(532, 48);
            this.gbxButtons.TabIndex = 21;
            this.gbxButtons.TabStop = false;
            this.gbxButtons.Enter += new System.EventHandler(this.gbxButtons_Enter);
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new System.Drawing.Point(353, 19);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(75, 23);
            this.buttonHelp.TabIndex = 4;
            this.buttonHelp.Text = "Help";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(272, 19);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // directorySearcher1
            // 
            this.directorySearcher1.ClientTimeout = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerPageTimeLimit = System.TimeSpan.Parse("-00:00:01");
            this.directorySearcher1.ServerTimeLimit = System.TimeSpan.Parse("-00:00:01");
            // 
            // DatabaseSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(560, 422);
            this.Controls.Add(this.gbxButtons);
            this.Controls.Add(this.tabControl);
            this.Name = "DatabaseSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Data Source Selector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DatabaseSelector_FormClosing);
            this.Load += new System.EventHandler(this.DatabaseSelector_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageWelcome.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPageExcel.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabPageAccess.ResumeLayout(false);
            this.gbxAccess3.ResumeLayout(false);
            this.gbxAccess3.PerformLayout();
            this.gbxAccess1.ResumeLayout(false);
            this.gbxAccess2.ResumeLayout(false);
            this.gbxAccess2.PerformLayout();
            this.tabPageOthers.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbxButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
