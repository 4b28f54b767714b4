/*
 * Keeps the settings of one data source (source type, connection string, table or view, sort
 * column) and turns them into pages of rows for the designer's elements. The three dialogs are
 * handed this object, and the list getters show them what they can choose: providers, DSNs,
 * tables, views and columns. GetDataPage reads mPageSize records from offset mCurrentIndex through
 * the provider factory that the SelectedDatabaseType setter chose. With no database link it hands
 * over to GetDataPage4Sequence, which builds a table of number-sequence columns instead. Both
 * paths advance mCurrentIndex, so repeated calls step through the data one page at a time, and
 * setting CurrentIndex back to zero starts over.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Common;
using System.Data;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Windows.Forms;

namespace ObteDex{
    /// <summary>
    /// Only members marked DataMember go through DataContractSerializer. Username, Password,
    /// ConnStringLocal, the connection, the DataSet, factory and the paging state are not saved and
    /// are rebuilt in OnDeserializedAttribute. The Order values put SelectedDatabaseType (10) after
    /// every string that PrepareConnectionString reads (orders 0 to 3), and the setter of that type
    /// relies on them being present.
    /// </summary>
    [Serializable()]
    [DataContract(Name="DatabaseWorker")]
    public class DatabaseWorker{
        /// <summary>
        /// Not a DataMember, so it reads false after deserialization. Dispose also sets it back to
        /// false.
        /// </summary>
        public bool DatabaseConnected{
            get{ 
                return mDatabaseConnected;
            }
            set{
                mDatabaseConnected = value;
            }
        }
        #region Private data members declarations.
        bool mDatabaseConnected;
        bool mDatabaseSetupCompleted;
        #region DatabaseSetupCompleted
        [DataMember(Order = 8)]
        public bool DatabaseSetupCompleted{
            get { return mDatabaseSetupCompleted; }
            set { mDatabaseSetupCompleted = value; }
        }
        #endregion
        #region ExcelFirstRowColumns
        /// <summary>
        /// Starts true, so a new Excel source reads its first row as column names (HDR=YES). Field
        /// initializers do not run during deserialization, so if the stream lacks this member it
        /// reads false there.
        /// </summary>
        private bool mExcelFirstRowColumns = true;
        [DataMember(Order = 0)]
        public bool ExcelFirstRowColumns
        {
            get { return mExcelFirstRowColumns; }
            set { mExcelFirstRowColumns = value; }
        }
        #endregion

        #region ExcelVerString
        /// <summary>
        /// Appended right after "Excel " inside Extended Properties, so it must hold only the
        /// version token. An empty value yields "Excel ;HDR=...".
        /// </summary>
        private string mExcelVerString = "";
        /// <summary>
        /// Excel version string used in the extended properties of the connection string
        /// </summary>
        [DataMember(Order = 0)]
        public string ExcelVerString
        {
            get { return mExcelVerString; }
            set { mExcelVerString = value; }
        }
        #endregion

        #region SelectedFilename
        /// <summary>
        /// Placed inside double quotes as the Data Source of the Excel and Access strings, so a
        /// path with spaces stays one value.
        /// </summary>
        private string mSelectedFilename = "";
        /// <summary>
        /// If database type is Excel or Access, hold the excel/access filename
        /// </summary>
        [DataMember(Order = 1)]
        public string SelectedFilename{
            get { return mSelectedFilename; }
            set { mSelectedFilename = value; }
        }
        #endregion

        #region ProviderString
        /// <summary>
        /// For Excel and Access this is the OLE DB Provider= value. For the ODBC DSN and manual
        /// types it is the template used when ConnString is blank and both credentials are given.
        /// </summary>
        private string mProviderString = "";
        /// <summary>
        /// OLEBD (and ODBC) data provider string
        /// </summary>
        [DataMember(Order=2)]
        public string ProviderString{
            get { return mProviderString; }
            set { mProviderString = value; }
        }
        #endregion

        #region ConnString
        /// <summary>
        /// The saved string may contain #USERNAME# and #PASSWORD#. PrepareConnectionString replaces
        /// them in ConnStringLocal only when both credentials are non-empty.
        /// InitDatabaseWorkerInternal copies ConnString straight into ConnStringLocal when its
        /// trimmed length is 2 or more.
        /// </summary>
        private string mConnString = "";
        /// <summary>
        /// Database connection string
        /// </summary>
        [DataMember(Order = 3)]
        public string ConnString{
            get { return mConnString; }
            set { mConnString = value; }
        }
        #endregion

        #region ConnStringLocal
        /// <summary>
        /// The string actually given to connections: every connection opened here reads it, never
        /// ConnString. It is not serialized, is rebuilt after construction and deserialization, and
        /// may carry the logon password.
        /// </summary>
        string mConnStringLocal = "";
        public string ConnStringLocal{
            get { return mConnStringLocal; }
            set { mConnStringLocal = value; }
        }
        #endregion
        #region OrderByColumn
        /// <summary>
        /// Column name used as 'ORDER BY ' parameter in SELECT statement
        /// </summary>
        private string mOrderByColumn = "";
        /// <summary>
        /// GetDataPage appends " order by &lt;value&gt;" only when the trimmed value is longer than
        /// one character, so a one-character column name is ignored.
        /// </summary>
        [DataMember(Order = 4)]
        public string OrderByColumn
        {
            get { return mOrderByColumn; }
            set { mOrderByColumn = value; }
        }
        #endregion
        #region mSelectedTable
        /// <summary>
        /// GetDataPage quotes it according to spaces and "$" and also uses it as the name of the
        /// DataTable the adapter fills.
        /// </summary>
        private string mSelectedTable = "";
        /// <summary>
        /// Currently selected table or view from database
        /// </summary>
        [DataMember(Order = 6)]
        public string SelectedTable{
            get { return mSelectedTable; }
            set { mSelectedTable = value; }
        }
        #endregion
        #region mSelectedObjectType
        private Enums.SelectedDatabaseObjectType mSelectedObjectType;
        /// <summary>
        /// Currently selected database object type
        /// </summary>
        [DataMember(Order = 7)]
        public Enums.SelectedDatabaseObjectType SelectedObjectType{
            get { return mSelectedObjectType; }
            set { mSelectedObjectType = value; }
        }
        #endregion
        #region Username
        /// <summary>
        /// Database logon username
        /// </summary>
        string mUsername = "";
        /// <summary>
        /// Not serialized and cleared by InitDatabaseWorkerInternal, so credentials last only for
        /// the session. PrepareConnectionString writes them into the Access string and into the
        /// #USERNAME#/#PASSWORD# placeholders.
        /// </summary>
        public string Username{
            get { return mUsername; }
            set { mUsername = value; }
        }
        #endregion
        #region Password
        /// <summary>
        /// ToString leaves it out, but ConnStringLocal carries it once PrepareConnectionString has
        /// built an Access string or filled the placeholders.
        /// </summary>
        string mPassword = "";
        public string Password{
            get { return mPassword; }
            set { mPassword = value; }
        }
        #endregion
        #region mHasDatabaseLink
        /// <summary>
        /// Chooses the path of GetDataPage: false means pages come only from number sequences.
        /// TestDatabaseConnection sets it from the outcome of a test open.
        /// </summary>
        private bool mHasDatabaseLink;
        /// <summary>
        /// If TRUE, assume databaselink called vith valid connenction string AND selected table or view
        /// </summary>
        [DataMember(Order = 5)]
        public bool HasDatabaseLink{
            get { return mHasDatabaseLink; }
            set { mHasDatabaseLink = value; }
        }
        #endregion
        #region RequireLogon
        private bool mRequireLogon;
        /// <summary>
        /// If true show logon dialog and pass credentials back when connecting to database 
        /// </summary>
        [DataMember(Order = 4)]
        public bool RequireLogon{
            get { return mRequireLogon; }
            set { mRequireLogon = value; }
        }
        #endregion
        #region mDataSet
        /// <summary>
        /// Holds the current page as its first table. GetDataPage and an unlinked
        /// GetDataPage4Sequence clear and reset it, so a table handed out earlier loses its rows
        /// when the next page is requested.
        /// </summary>
        System.Data.DataSet mDataSet;
        #endregion
        #region factory
        /// <summary>
        /// Set by the SelectedDatabaseType setter. Whether it is an OdbcFactory decides which
        /// branch the list and paging methods take, and Dispose sets it to null.
        /// </summary>
        public System.Data.Common.DbProviderFactory factory;
        #endregion
        #region mCurrentIndex
        /// <summary>
        /// Zero-based record offset of the next page. It is the startRecord passed to the adapter's
        /// Fill and the base of the sequence page number, and both page methods advance it.
        /// </summary>
        private int mCurrentIndex;
        public int CurrentIndex{
            get { return mCurrentIndex; }
            set { mCurrentIndex = value; }
        }
        #endregion
        #region mPageSize
        private int mPageSize;
        public int PageSize{
            get { return mPageSize; }
            // Any value of zero or less becomes 24, so mPageSize stays positive; GetSequenceArray
            // divides by it.
            set {
                if (value > 0){
                    mPageSize = value;
                }
                else{
                    mPageSize = 24; 
                }
            }
        }
        #endregion
        #region mKeepConnection
        /// <summary>
        /// Holds the KeepConnectionOpen argument of the previous GetDataPage call. Each call reads
        /// it before storing its own, so reuse of mConnection follows the earlier request.
        /// </summary>
        bool mKeepConnection;
        #endregion
        #region mConnection
        /// <summary>
        /// Kept between GetDataPage calls only while mKeepConnection is set; Dispose closes it.
        /// </summary>
        System.Data.Common.DbConnection mConnection;
        #endregion
        #region mDatabaseColumns
        /// <summary>
        /// Column names offered to the design elements, filled by PrepareDatabaseColumnList.
        /// InitDatabaseWorkerInternal creates an empty list when the stream had none.
        /// </summary>
        List<String> mDatabaseColumns;
        [DataMember(Order = 20)]
        public List<String> DatabaseColumns{
            get { return mDatabaseColumns; }
            set { mDatabaseColumns = value; }
        }
        #endregion
        #region ColListDataTable
        /// <summary>
        /// Result of the latest GetColumnList call, kept so PrepareDatabaseColumnList can copy it.
        /// It is not serialized.
        /// </summary>
        System.Data.DataTable ColListDataTable;
        #endregion
        #region SelectedDatabaseType
        private Enums.SelectedDatabaseType mSelectedDatabaseType;
        [DataMember(Order = 10)]
        public Enums.SelectedDatabaseType SelectedDatabaseType{
            get { return mSelectedDatabaseType; }
            set { 
                // NoDatabaseSelected, Access and Excel get the OLE DB factory, and ODBCDSN gets
                // the ODBC factory. Any other type is decided by the prepared string: a manual
                // string "Provider=X;Data Source=Y" selects OLE DB, while "DSN=Z" selects ODBC.
                mSelectedDatabaseType = value;
                if(mSelectedDatabaseType == Enums.SelectedDatabaseType.NoDatabaseSelected){
                    factory = DbProviderFactories.GetFactory("System.Data.OleDb");
                }
                else if (mSelectedDatabaseType == Enums.SelectedDatabaseType.Access){
                    factory = DbProviderFactories.GetFactory("System.Data.OleDb");
                }
                else if (mSelectedDatabaseType == Enums.SelectedDatabaseType.Excel){
                    factory = DbProviderFactories.GetFactory("System.Data.OleDb");
                }
                else if (mSelectedDatabaseType == Enums.SelectedDatabaseType.ODBCDSN){
                    factory = DbProviderFactories.GetFactory("System.Data.Odbc");
                }
                else {
                    // ConnStringLocal is built from the string set before the type, so the factory
                    // follows that string rather than one tested before (or null during
                    // deserialization, because field initializers do not run then).
                    this.PrepareConnectionString();
                    // StartsWith is case-sensitive, so a string beginning "provider=" in lower
                    // case selects ODBC.
                    if (ConnStringLocal.StartsWith("Provider=")){
                        factory = DbProviderFactories.GetFactory("System.Data.OleDb");
                    }
                    else{
                        factory = DbProviderFactories.GetFactory("System.Data.Odbc");
                    }
                }
            }
        }
        #endregion
        #region disposed
        /// <summary>
        /// Set once by Dispose and never cleared. The dialog methods, the provider, table, column
        /// and DSN lists, and GetDataPage check it and return Cancel or null.
        /// </summary>
        private bool disposed = false;
        #endregion
        ForLabDesigner frm = ForLabDesigner.frm;
        #endregion

        #region Construction
        /// <summary>
        /// Sets every setting to its empty default, then builds the non-serialized state through
        /// InitDatabaseWorkerInternal, the same step deserialization ends with.
        /// </summary>
        public DatabaseWorker(){
            mKeepConnection = false;
            mConnection = null;
            mCurrentIndex = 0;
            mPageSize = 24;
            mDatabaseConnected = false;
            mHasDatabaseLink = false;
            mRequireLogon = false;
            ConnString = "";
            this.ConnStringLocal = "";
            DatabaseSetupCompleted = false;
            ExcelVerString = "";
            ExcelFirstRowColumns = true;
            OrderByColumn = "";
            ProviderString = "";
            // The setter runs here, so a new object already has the OLE DB factory before any
            // source is chosen.
            SelectedDatabaseType = Enums.SelectedDatabaseType.NoDatabaseSelected;
            SelectedFilename = "";
            SelectedTable = "";
            SelectedObjectType = Enums.SelectedDatabaseObjectType.NoObjectSelected;
            InitDatabaseWorkerInternal();
        }
        /// <summary>
        /// DataContractSerializer creates the object without running the constructor or field
        /// initializers, so only DataMember values are set when this runs. It restores the paging
        /// and connection defaults and then rebuilds the rest.
        /// </summary>
        [OnDeserialized()]
        internal void OnDeserializedAttribute(StreamingContext context) {
            mKeepConnection = false;
            mConnection = null;
            mCurrentIndex = 0;
            mPageSize = 24;
            // Emptied so InitDatabaseWorkerInternal rebuilds it from the restored ConnString or
            // from the typed settings.
            this.ConnStringLocal = "";

            InitDatabaseWorkerInternal();
        }
        /// <summary>
        /// Clears the credentials, starts a fresh DataSet and picks the working string. For the
        /// manual type, or for any ConnString of two or more non-blank characters, the saved string
        /// is used as is; otherwise one is built. For example, type Excel with ConnString "" goes
        /// to PrepareConnectionString, and a null ConnString leaves ConnStringLocal unchanged.
        /// </summary>
        public void InitDatabaseWorkerInternal(){
            Username = "";
            Password = "";
            mDataSet = new System.Data.DataSet();
            if (mDatabaseColumns == null){
                mDatabaseColumns = new List<string>();
            }
            if (ConnString != null){
                if (SelectedDatabaseType == Enums.SelectedDatabaseType.ManualyEnteredString || ConnString.Trim().Length > 1){
                    ConnStringLocal = ConnString;
                }
                else{
                    PrepareConnectionString();
                }
            }
        }
        #endregion
        #region Destruction.
        /// <summary>
        /// Runs only when Dispose was not called, because Dispose suppresses finalization.
        /// </summary>
        ~DatabaseWorker(){
            Dispose(false);
        }
        public void Dispose(){
            Dispose(true);
            GC.SuppressFinalize(this); 
        }
        /// <summary>
        /// After the first call the disposed flag makes later calls return at once. On both paths
        /// the connection is closed and errors are ignored. The DataSet and factory are released
        /// only when called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing){
            if (disposed){
                return;
            }
            try {
                if (mConnection != null){
                    mConnection.Close();
                    mConnection = null;
                }
            } catch(Exception) {
                
            }
            if (disposing){
                try{
                    if (mConnection != null){
                        mConnection.Close();
                        mConnection = null;
                    }
                }
                catch(Exception){}
                mDataSet.Dispose();
                mDataSet = null;
                mCurrentIndex = 0;
                mPageSize = 24;
                mDatabaseConnected = false;
                factory = null;
            }
            disposed = true;
        }
        #endregion
        #region Class methods
        #region showDatabaseTableSelector
        /// <summary>
        /// The dialog receives this object itself, so changes it makes to it take effect at once.
        /// The dialog's result is returned, or Cancel after Dispose.
        /// </summary>
        public DialogResult showDatabaseTableSelector(){
            if (disposed){ return DialogResult.Cancel; }
            DatabaseTableSelector dialog = new DatabaseTableSelector(this);
            return dialog.ShowDialog();
        }
        #endregion
        #region showDatabaseSelector
        public DialogResult showDatabaseSelector(){
            if (disposed){ return DialogResult.Cancel;}
            DatabaseSelector dialog = new DatabaseSelector(this);
            return dialog.ShowDialog();
        }
        #endregion
        #region showDatabaseLogonDlg
        public DialogResult showDatabaseLogonDlg(){
            if (disposed){ return DialogResult.Cancel; }
            DatabaseLogon dialog = new DatabaseLogon(this);
            return dialog.ShowDialog();
        }
        #endregion
        #region Ordinary parameterless methods
        #region get DataProviders
        public System.Data.DataTable GetDataProviders
        {
            get
            {
                if (disposed){ return null; }
                try{
                    // Lists the OLE DB providers registered on the machine. Name is the reader's
                    // first column, and Description joins it with the third as "name |
                    // description". Exceptions reach the caller.
                    OleDbDataReader aReader = System.Data.OleDb.OleDbEnumerator.GetRootEnumerator();
                    System.Data.DataTable aRetval = new System.Data.DataTable();
                    aRetval.Columns.Add("Name");
                    aRetval.Columns.Add("Description");
                    while (aReader.Read()){
                        object[] aRow ={
                                          aReader[0],
                                          aReader[0] + " | " + aReader[2]
                                      };
                        aRetval.Rows.Add(aRow);
                    }
                    aReader.Close();
                    // AcceptChanges marks the rows Unchanged, so the table starts with no pending
                    // edits.
                    aRetval.AcceptChanges();
                    return aRetval;
                }
                catch (Exception){
                    throw;
                }
            }
        }
        #endregion
        #region get TableList
        /// <summary>
        /// Returns Owner, TableName and the qualified OwnerTable for each table of the connected
        /// source. Exceptions, including connection failures, reach the caller.
        /// </summary>
        public System.Data.DataTable GetTableList{
            get{
                if (disposed){return null;}
                System.Data.DataTable aRetval = new System.Data.DataTable();
                try{
                    aRetval.Columns.Add("Owner");
                    aRetval.Columns.Add("TableName");
                    aRetval.Columns.Add("OwnerTable");
                    System.Data.DataTable aSchemaTable;
                    // Uses the current factory and ConnStringLocal, so the source type and
                    // connection string must already be set up.
                    using (DbConnection aConn = factory.CreateConnection()){
                        aConn.ConnectionString = this.ConnStringLocal;
                        // The fourth restriction of the Tables collection is the table type, so
                        // only ordinary tables are requested.
                        string[] aRestriction ={ null, 
                                             null, 
                                             null, 
                                             "Table"};
                        aConn.Open();
                        try{
                            aSchemaTable = aConn.GetSchema("Tables", aRestriction);
                        }
                        catch (Exception){
                            // Some providers reject this restriction array. The fallback lists the
                            // whole Tables collection with no type filter, so views or system
                            // tables can appear then.
                            aSchemaTable = aConn.GetSchema("Tables");
                        }
                        // "--CATALOG--" marks that no catalog column was found. The defaults
                        // TABLE_SCHEMA and TABLE_NAME stay in use when no column matches, and
                        // reading a missing column then throws.
                        string aCatalogName = "--CATALOG--";
                        string aSchemaName = "TABLE_SCHEMA";
                        string aTableName = "TABLE_NAME";
                        foreach (System.Data.DataColumn aColumn in aSchemaTable.Columns){
                            // Column names differ between providers, so they are matched by
                            // substring: TABLE_SCHEMA and TABLE_SCHEM both contain TABLE and
                            // SCHEM, TABLE_NAME contains TABLE and NAME, and TABLE_CATALOG
                            // contains CATALOG. ODBC's TABLE_CAT matches none of these, so no
                            // catalog prefix is used there.
                            if (aColumn.ColumnName.ToUpper().Contains("TABLE") && aColumn.ColumnName.ToUpper().Contains("SCHEM")){
                                aSchemaName = aColumn.ColumnName;
                            }
                            else if (aColumn.ColumnName.ToUpper().Contains("TABLE") && aColumn.ColumnName.ToUpper().Contains("NAME")){
                                aTableName = aColumn.ColumnName;
                            }
                            else if (aColumn.ColumnName.ToUpper().Contains("CATALOG")){
                                aCatalogName = aColumn.ColumnName;
                            }
                        }
                        string aTempCatalog = "";
                        for (int i = 0; i < aSchemaTable.Rows.Count; i++){
                            object[] aRow ={
                                               aSchemaTable.Rows[i][aSchemaName],
                                               aSchemaTable.Rows[i][aTableName],
                                               null
                                           };
                            aTempCatalog = "";
                            // A DBNull catalog passes the null test but turns into an empty
                            // string, so no prefix or dot is added.
                            if (!aCatalogName.Contains("--CATALOG--") && aSchemaTable.Rows[i][aCatalogName] != null){
                                aTempCatalog = aSchemaTable.Rows[i][aCatalogName].ToString().Trim();
                                if (aTempCatalog.Length > 0){
                                    aTempCatalog += ".";
                                }
                            }
                            // Builds the qualified name: catalog "Sales", schema "dbo" and table
                            // "Orders" give "Sales.dbo.Orders". A schema of one character or none
                            // is left out, giving "Sales.Orders".
                            if (aRow[0].ToString().Length > 1){
                                aRow[2] = aTempCatalog + aSchemaTable.Rows[i][aSchemaName] + "." + aSchemaTable.Rows[i][aTableName];
                            }
                            else{
                                aRow[2] = aTempCatalog + aSchemaTable.Rows[i][aTableName];
                            }
                            aRetval.Rows.Add(aRow);

                        }
                        aConn.Close();
                    }
                }
                catch (Exception){
                    throw;
                }
                aRetval.AcceptChanges();
                return aRetval;
            }
        }
        #endregion
        #region get ViewList
        /// <summary>
        /// Same three-column shape as GetTableList, named ViewName and OwnerView, but with no
        /// catalog part. Exceptions reach the caller.
        /// </summary>
        public System.Data.DataTable GetViewList{
            get{
                System.Data.DataTable aRetval = new System.Data.DataTable();
                aRetval.Columns.Add("Owner");
                aRetval.Columns.Add("ViewName");
                aRetval.Columns.Add("OwnerView");
                System.Data.DataTable aSchemaTable;
                // ODBC uses GetSchema with a "View" type restriction and falls back to the ODBC
                // Views collection. Every other factory is treated as OLE DB and opens its own
                // OleDbConnection.
                if (factory is System.Data.Odbc.OdbcFactory){
                    using (DbConnection aConn = factory.CreateConnection()){
                        aConn.ConnectionString = this.ConnStringLocal;
                        string[] aRestriction ={ null, 
                                             null, 
                                             null, 
                                             "View"};
                        aConn.Open();
                        try{
                            aSchemaTable = aConn.GetSchema("Views", aRestriction);
                        }
                        catch (Exception){
                            aSchemaTable = aConn.GetSchema(System.Data.Odbc.OdbcMetaDataCollectionNames.Views);
                        }
                        string aSchemaName = "TABLE_SCHEMA";
                        string aTableName = "TABLE_NAME";
                        // Same substring matching as in GetTableList, but without a catalog
                        // column.
                        foreach (System.Data.DataColumn aColumn in aSchemaTable.Columns){
                            if (aColumn.ColumnName.ToUpper().Contains("TABLE") && aColumn.ColumnName.ToUpper().Contains("SCHEM")){
                                aSchemaName = aColumn.ColumnName;
                            }
                            if (aColumn.ColumnName.ToUpper().Contains("TABLE") && aColumn.ColumnName.ToUpper().Contains("NAME")){
                                aTableName = aColumn.ColumnName;
                            }
                        }
                        for (int i = 0; i < aSchemaTable.Rows.Count; i++){
                            object[] aRow ={
                                               aSchemaTable.Rows[i][aSchemaName],
                                               aSchemaTable.Rows[i][aTableName],
                                               null
                                           };
                            if (aRow[0].ToString().Length > 1){
                                aRow[2] = aSchemaTable.Rows[i][aSchemaName] + "." + aSchemaTable.Rows[i][aTableName];
                            }
                            else{
                                aRow[2] = aSchemaTable.Rows[i][aTableName];
                            }
                            aRetval.Rows.Add(aRow);

                        }
                        aConn.Close();
                    }
                }
                else{
                    using (OleDbConnection aConn = new OleDbConnection(ConnStringLocal)){
                        aConn.Open();
                        // The OLE DB Tables rowset, restricted to type "VIEW", returns views with
                        // the fixed columns TABLE_SCHEMA and TABLE_NAME, so no name matching is
                        // needed.
                        aSchemaTable = aConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[]{ null, 
                                                                                                            null, 
                                                                                                            null, 
                                                                                                            "VIEW"
                                                                                                          }
                        );
                        for (int i = 0; i < aSchemaTable.Rows.Count; i++){
                            object[] aRow ={
                                               aSchemaTable.Rows[i]["TABLE_SCHEMA"],
                                               aSchemaTable.Rows[i]["TABLE_NAME"],
                                               null
                                           };
                            if (aRow[0].ToString().Length > 1){
                                aRow[2] = aSchemaTable.Rows[i]["TABLE_SCHEMA"] + "." + aSchemaTable.Rows[i]["TABLE_NAME"];
                            }
                            else{
                                aRow[2] = aSchemaTable.Rows[i]["TABLE_NAME"];
                            }
                            aRetval.Rows.Add(aRow);

                        }
                        aConn.Close();
                    }
                }
                aRetval.AcceptChanges();
                return aRetval;
            }
        }
        #endregion
        #region get ColumnList
        /// <summary>
        /// Fills ColListDataTable with one row per column of tblName, both cells holding the column
        /// name, and returns it. The same object is kept for PrepareDatabaseColumnList. Most errors
        /// are shown in message boxes and leave the rows collected so far.
        /// </summary>
        public System.Data.DataTable GetColumnList(string tblName){
            if (disposed){ return null; }
            ColListDataTable = new System.Data.DataTable();
            ColListDataTable.Columns.Add("ColumnName");
            ColListDataTable.Columns.Add("Decription");
            string selectFormat = "SELECT * FROM {0}";
            if (factory is System.Data.Odbc.OdbcFactory){
                using (System.Data.Odbc.OdbcConnection aConn = (System.Data.Odbc.OdbcConnection)factory.CreateConnection()){
                    // An empty ConnStringLocal is built first so the connection has a string to
                    // open.
                    if (this.ConnStringLocal.Length == 0){
                        this.PrepareConnectionString();
                    }
                    aConn.ConnectionString = this.ConnStringLocal;
                    aConn.Open();
                    selectFormat = "SELECT * FROM {0}";
                    if (tblName.Contains(" ")){
                        selectFormat = "SELECT * FROM \"{0}\"";
                    }
                    // A space adds double quotes and "$" adds brackets. The bracket test runs last
                    // and wins, so "My Sheet$" becomes [My Sheet$].
                    if (tblName.Contains("$")){
                        selectFormat = "SELECT * FROM [{0}]";
                    }
                    using (System.Data.Odbc.OdbcCommand aCmd = new System.Data.Odbc.OdbcCommand(string.Format(selectFormat, tblName), aConn)){
                        System.Data.Odbc.OdbcDataAdapter aAdapter = new System.Data.Odbc.OdbcDataAdapter();
                        aAdapter.SelectCommand = aCmd;
                        System.Data.DataTable aRetval = null;
                        try{
                            // FillSchema reads only the column layout of the SELECT, not its rows.
                            aRetval = aAdapter.FillSchema(new System.Data.DataTable(), SchemaType.Mapped);
                        }
                        catch (Exception exx){
                            System.Windows.Forms.MessageBox.Show(exx.Message, "Get column list from " + tblName + " failed!");
                        }
                        // A failed first attempt is retried with the name quoted by
                        // OdbcCommandBuilder. If the retry throws, the exception leaves the
                        // method, because the ODBC branch has no outer handler.
                        if (aRetval == null){
                            try{
                                aCmd.Cancel();
                                aCmd.CommandType = CommandType.TableDirect;
                                aCmd.ResetCommandTimeout();
                            }
                            catch (Exception){ }
                            System.Data.Odbc.OdbcCommandBuilder aBuilder = new System.Data.Odbc.OdbcCommandBuilder(aAdapter);
                            aCmd.CommandText = string.Format(selectFormat, aBuilder.QuoteIdentifier(tblName));
                            aRetval = aAdapter.FillSchema(new System.Data.DataTable(), SchemaType.Mapped);
                        }
                        if (aRetval != null){
                            foreach (System.Data.DataColumn col in aRetval.Columns){
                                object[] aRow ={ col.ColumnName, 
                                                 col.ColumnName
                                             };
                                this.ColListDataTable.Rows.Add(aRow);
                            }
                        }
                        else{
                            System.Windows.Forms.MessageBox.Show("Unable to read list of columns from " + tblName, "Odbc Command failed - GetColumnList");
                        }
                    }
                    aConn.Close();
                }
            }
            else{
                using (OleDbConnection aConn = new OleDbConnection(ConnStringLocal)){
                    try{
                        aConn.Open();
                        // The restrictions are catalog, schema and table name, so the columns of
                        // tables named tblName in any catalog or schema are listed.
                        System.Data.DataTable aSchemaTable = aConn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Columns, new object[]{ null, 
                                                                                                                                    null, 
                                                                                                                                    tblName
                                                                                                                                  }
                        );
                        // When the schema rowset returns no rows, the column layout of an unquoted
                        // SELECT is read instead.
                        if (aSchemaTable.Rows.Count > 0){
                            foreach (System.Data.DataRow r1 in aSchemaTable.Rows){
                                object[] aRow ={ r1["COLUMN_NAME"], 
                                                 r1["COLUMN_NAME"]
                                             };
                                this.ColListDataTable.Rows.Add(aRow);
                            }
                        }
                        else{
                            selectFormat = "SELECT * FROM {0}";
                            using (OleDbCommand aCmd = new OleDbCommand(string.Format(selectFormat, tblName), aConn)){
                                System.Data.OleDb.OleDbDataAdapter aAdapter = new System.Data.OleDb.OleDbDataAdapter();
                                aAdapter.SelectCommand = aCmd;
                                System.Data.DataTable aRetval = aAdapter.FillSchema(new System.Data.DataTable(), SchemaType.Mapped);
                                foreach (System.Data.DataColumn col in aRetval.Columns){
                                    object[] aRow ={ col.ColumnName, 
                                                 col.ColumnName
                                             };
                                    this.ColListDataTable.Rows.Add(aRow);
                                }
                            }
                        }
                    }
                    catch (Exception exx){
                        // Any OLE DB error, from opening onwards, is shown and ends the listing.
                        System.Windows.Forms.MessageBox.Show(exx.Message, "Connection Error - GetColumnList");
                    }
                }
            }
            // Runs after handled errors too, so the caller still gets a table, which may be empty.
            ColListDataTable.AcceptChanges();
            return ColListDataTable;
        }
        #endregion
        #region GetDSNList
        /// <summary>
        /// Returns registered database ODBC DSN sources (System and/or User DSNs)
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetDSNList(){
            // Registry errors never reach the caller: any exception ends the reading, and the rows
            // gathered so far are returned.
            if (disposed){ return null; }
            System.Data.DataTable aRetval = new System.Data.DataTable();
            aRetval.Columns.Add("DSNName");
            aRetval.Columns.Add("DSNNameDecription");
            try{
                // Value names under Software\ODBC\ODBC.INI\ODBC Data Sources are DSN names, read
                // first from HKLM (system) and then from HKCU (user). On 64-bit Windows a 32-bit
                // process reads the redirected registry view, so it lists the system DSNs of its
                // own bitness. Each key is closed once its subkey is open.
                RegistryKey aKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("Software");
                if (aKey != null){
                    using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC");
                    if (aKey != null){
                        using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC.INI");
                        if (aKey != null){
                            using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC Data Sources");
                            if (aKey != null){
                                // Each value name under ODBC Data Sources is one DSN. The row
                                // keeps the bare name for connecting and a tagged label for
                                // display, and a name present in both hives appears twice, system
                                // first.
                                foreach (string aDsnName in aKey.GetValueNames()){
                                    object[] aRow ={ aDsnName, 
                                                 aDsnName + " (System DSN)"
                                             };
                                    aRetval.Rows.Add(aRow);
                                }
                            }
                            try{
                                aKey.Close();
                            }
                            catch (Exception) { }

                        }
                    }
                }
                // The variable is reused for the current-user hive.
                aKey = null;
                aKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software");
                if (aKey != null){
                    using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC");
                    if (aKey != null){
                        using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC.INI");
                        if (aKey != null){
                            using (RegistryKey aParent = aKey) aKey = aParent.OpenSubKey("ODBC Data Sources");
                            if (aKey != null){
                                foreach (string aDsnName in aKey.GetValueNames()){
                                    object[] aRow ={ aDsnName, 
                                                 aDsnName + " (User DSN)"
                                             };
                                    aRetval.Rows.Add(aRow);
                                }
                            }
                            try{
                                aKey.Close();
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception) { }
            aRetval.AcceptChanges();
            return aRetval;
        }
        #endregion

        /// <summary>
        /// Gives the first sequence value of a page. Labels on earlier pages are skipped, wrapped
        /// around the sequence length and scaled by the step. Example: 24 per page, start 1, 50
        /// elements, step 1: page 3 skips 48 and returns 49; page 4 skips 72, which wraps to 22,
        /// and returns 23. A pSeqElementsNum of zero throws DivideByZeroException.
        /// </summary>
        public int GetPageStart(int pLabelsPerPage, int pSeqStartNum, int pSeqElementsNum, int pSeqStep, int pPageNumber){
            int upto = (pPageNumber - 1) * pLabelsPerPage; // pocet vynechanych ELEMENTU
            int vynechane = upto % pSeqElementsNum;
            vynechane++;
            return pSeqStartNum + (vynechane-1) * pSeqStep;
        }

        #region GetSequenceArray
        /// <summary>
        /// vraci pole hodnot pro prislusnou sekvenci
        /// </summary>
        /// <param name="pProxyElement"></param>
        /// <param name="EndLimiter"></param>
        /// <returns></returns>
        public float[] GetSequenceArray(ControlProxyBase pProxyElement, int EndLimiter){
            // vypocet rozsahu sekvence
            float diff = Math.Abs(pProxyElement.Stop - pProxyElement.Start);
            // Number of values per page: mPageSize, or EndLimiter for the last, partial page of an
            // unlinked run.
            int upto = mPageSize;
            // Integer division gives the one-based page: mCurrentIndex 48 with page size 24 is
            // page 3.
            int pageNumber = (mCurrentIndex / mPageSize) + 1;
            if (pProxyElement.Kontrola.SequenceIncreasingDirection){
                // The sequence has diff + 1 elements. The value is set one step before the page
                // start because the loop steps before it stores. Example: Start 1, Stop 50, page 3
                // gives page start 49, so CurrentSequenceValue becomes 48 and the first stored
                // value is 49.
                pProxyElement.Kontrola.CurrentSequenceValue = GetPageStart(mPageSize, Convert.ToInt32(pProxyElement.Start), Convert.ToInt32(diff + 1), 1, pageNumber) - 1;
            }
            else{
                // A decreasing run uses step -1 and starts one above. Example: Start 10, Stop 1
                // (10 elements), page 2 of 24 skips 24, which wraps to 4, so the page start is 6.
                // The value is set to 7, and the first stored value is 6.
                pProxyElement.Kontrola.CurrentSequenceValue = GetPageStart(mPageSize, Convert.ToInt32(pProxyElement.Start), Convert.ToInt32(diff + 1), -1, pageNumber) + 1;
            }
            if (!this.HasDatabaseLink && EndLimiter > 0){
                upto = EndLimiter;
            }
            // With a database link EndLimiter is ignored and the array is mPageSize long.
            // GetDataPage4Sequence then uses only as many entries as rows were fetched.
            float[] retVal = new float[upto];
            // Each step changes CurrentSequenceValue on Kontrola, so the element keeps the last
            // value produced. The value goes back to Kontrola.ArcStartAngle once it passes
            // Kontrola.ArcSweepAngle: above it when increasing, below it when decreasing.
            for (int i = 0; i < upto; i++){
                if (pProxyElement.Kontrola.SequenceIncreasingDirection){
                    pProxyElement.Kontrola.CurrentSequenceValue++;
                    if (pProxyElement.Kontrola.CurrentSequenceValue > pProxyElement.Kontrola.ArcSweepAngle){
                        pProxyElement.Kontrola.CurrentSequenceValue = pProxyElement.Kontrola.ArcStartAngle;
                    }
                }
                else{
                    pProxyElement.Kontrola.CurrentSequenceValue--;
                    if (pProxyElement.Kontrola.CurrentSequenceValue < pProxyElement.Kontrola.ArcSweepAngle){
                        pProxyElement.Kontrola.CurrentSequenceValue = pProxyElement.Kontrola.ArcStartAngle;
                    }
                }
                retVal[i] = pProxyElement.Kontrola.CurrentSequenceValue;
            }
            return retVal;
        }
        #endregion

        #region GetDataPage4Sequence
        /// <summary>
        /// pripravi DataTable objekt (virtualni databazi) podle sekvenci
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetDataPage4Sequence(){
            // Stays zero for a full generated page. Otherwise it holds the number of rows this
            // page really has.
            int lPageRowCount = 0;
            try{
                System.Data.DataTable retVal = null;
                // With no DataSet yet, a new one and a new table are made. Unlinked, the previous
                // generated table is emptied and removed and a new one is made. Linked, the page
                // GetDataPage just filled gets extra columns in place.
                if (mDataSet == null){
                    mDataSet = new System.Data.DataSet();
                    retVal = new System.Data.DataTable();
                }
                else if (!HasDatabaseLink){
                    if (mDataSet.Tables.Count > 0){
                        mDataSet.Tables[0].Rows.Clear();
                    }
                    mDataSet.Reset();
                    retVal = new System.Data.DataTable();
                }
                else{
                    retVal = mDataSet.Tables[0];
                }
                // pripravit sloupce 
                var designElements = ForLabDesigner.frm.LabelDesignerArea.labDes.GetDesignElementsZSorted;
                // New columns start after the existing ones, which on a linked page are the
                // database columns and are left untouched. A sequence element whose Name equals an
                // existing column makes Columns.Add throw, which ends in the catch below.
                int lColIndex = retVal.Columns.Count;
                int lSeqCount = 0;
                foreach (ControlProxyBase proxyElement in designElements){
                    if (proxyElement.Kontrola.DatabaseColumnName.Contains(">Number Sequence<")){
                        retVal.Columns.Add(proxyElement.Kontrola.Name);
                        lSeqCount++;
                    }
                }
                if (!HasDatabaseLink){
                    // This is the last, partial page of a generated run. SequenceHighValue is the
                    // number of labels, as for the page count of the preview. Example with
                    // SequenceHighValue 100, page size 24 and mCurrentIndex 96: 120 > 100, so
                    // endLimiter = 20 and lPageRowCount = 4, and only 4 rows are produced.
                    if (mCurrentIndex + mPageSize > ForLabDesigner.frm.LabelDesignerArea.labDes.SequenceHighValue){
                        int endLimiter = Convert.ToInt32(mCurrentIndex + mPageSize - ForLabDesigner.frm.LabelDesignerArea.labDes.SequenceHighValue);
                        lPageRowCount = Convert.ToInt32(ForLabDesigner.frm.LabelDesignerArea.labDes.SequenceHighValue - mCurrentIndex);
                        // endLimiter reaches mPageSize only when mCurrentIndex has reached
                        // SequenceHighValue. With the numbers above, mCurrentIndex 100 gives 24.
                        // Every value has then been produced, and null ends the run.
                        if (endLimiter >= mPageSize){
                            return null;
                        }
                    }
                }
                else{
                    // With a link the row count is the number of records GetDataPage fetched, so
                    // sequence values follow the records.
                    lPageRowCount = retVal.Rows.Count;
                }
                float[][] seqValues = new float[lSeqCount][];
                int lRowCount = 0;
                int lSeqIndex = 0;
                foreach (ControlProxyBase proxyElement in designElements){
                    if (proxyElement.Kontrola.DatabaseColumnName.Contains(">Number Sequence<")){
                        seqValues[lSeqIndex] = GetSequenceArray(proxyElement, lPageRowCount);
                        // Without a link, zero means a full generated page. The row count is then
                        // the length of the longest sequence array, which is mPageSize. With a
                        // link it is the number of records fetched, also when that is zero.
                        if (lPageRowCount == 0 && !HasDatabaseLink){
                            if (seqValues[lSeqIndex].Length > lRowCount){
                                lRowCount = seqValues[lSeqIndex].Length;
                            }
                        }
                        else{
                            lRowCount = lPageRowCount;
                        }
                        lSeqIndex++;
                    }
                }
                // Unlinked rows are added with every cell empty and then given their sequence
                // values. Linked rows already exist.
                for (int iRow = 0; iRow < lRowCount; iRow++){
                    System.Data.DataRow dtRow = null;
                    if (!HasDatabaseLink){
                        dtRow = retVal.Rows.Add(new object[] { });
                    }
                    else{
                        dtRow = retVal.Rows[iRow];
                    }
                    lSeqIndex = 0;
                    // Cells from lColIndex onwards are the sequence columns in the order they were
                    // added, matched one to one with seqValues.
                    for (int iCell = lColIndex; iCell < retVal.Columns.Count; iCell++){
                        dtRow[iCell] = seqValues[lSeqIndex][iRow];
                        lSeqIndex++;
                    }
                    dtRow.AcceptChanges();
                    retVal.AcceptChanges();
                }
                // Only a generated table needs adding; a linked page already belongs to mDataSet.
                if (!this.HasDatabaseLink){
                    mDataSet.Tables.Add(retVal);
                }
                mDataSet.AcceptChanges();
            }
            catch (Exception exx){
                System.Windows.Forms.MessageBox.Show(exx.Message, "Sequence Prepare Failed!");
                // On error an unlinked call returns null, while a linked call goes on to return
                // the database page, which may lack sequence values.
                if (!this.HasDatabaseLink){
                    return null;
                }
            }
            if (mDataSet.Tables.Count > 0){
                // Advance by the rows actually delivered. A partial last page or a database page
                // moves by its row count; a full generated page, or an empty database page past
                // the last record, moves by mPageSize.
                if (lPageRowCount > 0){
                    mCurrentIndex += lPageRowCount;
                }
                else{
                    mCurrentIndex += mPageSize;
                }
                return mDataSet.Tables[0];
            }
            return null;
        }
        #endregion

        #region GetDataPage
        /// <summary>
        /// Retrieves data page from database connection if HasDatabaseLink == true, or artificial dataset from number sequence elements
        /// </summary>
        /// <param name="KeepConnectionOpen">If true, keeps connection to database opened between calls, requiers call to Dispose() when done to close</param>
        /// <returns>System.Data.DataTable</returns>
        public System.Data.DataTable GetDataPage(bool KeepConnectionOpen){
            try{
                if (disposed){return null;}
                #region No database connected, creating dataset artificialy 
                // Without a link nothing is read from a database: pages come only from number
                // sequences, and only while SequenceHighValue is above zero.
                if (!this.mHasDatabaseLink){
                    if (ForLabDesigner.frm.LabelDesignerArea.labDes.SequenceHighValue > 0){
                        return GetDataPage4Sequence();
                    }
                    return null;
                }
                #endregion 

                if (mDataSet == null){
                    mDataSet = new System.Data.DataSet();
                }
                else{
                    // The previous page's rows are cleared before Reset drops its table, so the
                    // table returned by the last call is emptied now. Callers must copy what they
                    // need before asking for the next page.
                    if (mDataSet.Tables.Count > 0){
                        mDataSet.Tables[0].Rows.Clear();
                    }
                    mDataSet.Reset();
                }
                bool recreateConnection = false;
                try{
                    // A kept connection that is no longer open, or missing, is replaced, and any
                    // error while checking also forces a new one.
                    if (mKeepConnection){
                        if (this.mConnection != null){
                            if (this.mConnection.State != ConnectionState.Open){
                                this.mConnection.Close();
                                this.mConnection = null;
                                recreateConnection = true;
                            }
                        }
                        else{
                            recreateConnection = true;
                        }
                    }
                }
                catch (Exception){
                    recreateConnection = true;
                }
                // When the previous call did not ask to keep the connection, a new one is always
                // created, so each such call opens its own.
                if (!mKeepConnection || recreateConnection){
                    try{
                        if (this.mConnection != null && this.mConnection.State == ConnectionState.Open){
                            this.mConnection.Close();
                            this.mConnection = null;
                            recreateConnection = true;
                        }
                    }
                    catch (Exception){}
                    mConnection = factory.CreateConnection();
                }
                // Stored now, so it governs the close at the end of this call and the reuse check
                // on the next.
                this.mKeepConnection = KeepConnectionOpen;
                if (ConnStringLocal == null || ConnStringLocal.Length == 0){
                    PrepareConnectionString();
                }
                // An open connection takes no new string, so a kept one is closed first.
                if (mConnection.State == ConnectionState.Open){
                    mConnection.Close();
                }
                mConnection.ConnectionString = ConnStringLocal;
                mConnection.Open();
                string selectFormat = "SELECT * FROM {0}";
                // selectFormat may quote the table name. anotherSelectFormat stays plain because
                // the retry quotes the name with the command builder instead.
                string anotherSelectFormat = "SELECT * FROM {0}";
                // Same quoting rules as GetColumnList: a space adds double quotes, and "$" adds
                // brackets and wins.
                if (SelectedTable.Contains(" ")){
                    selectFormat = "SELECT * FROM \"{0}\"";
                }
                if (SelectedTable.Contains("$")){
                    selectFormat = "SELECT * FROM [{0}]";
                }
                if (this.SelectedDatabaseType == Enums.SelectedDatabaseType.Access || this.SelectedDatabaseType == Enums.SelectedDatabaseType.Excel){
                    selectFormat = "SELECT * FROM [\"{0}\"]";
                }
                // The ORDER BY clause goes on both forms, so the retry keeps the same order.
                if (OrderByColumn.Trim().Length > 1){
                    selectFormat = selectFormat + " order by " + OrderByColumn.Trim();
                    anotherSelectFormat = anotherSelectFormat + " order by " + OrderByColumn.Trim();
                }

                string sql = string.Format(selectFormat, SelectedTable);
                // ODBC and OLE DB need their own command and adapter types. The connection is cast
                // to match, so factory and mConnection must come from the same provider.
                if (factory is System.Data.Odbc.OdbcFactory){
                    using (System.Data.Odbc.OdbcCommand aCmd = new System.Data.Odbc.OdbcCommand(sql, (System.Data.Odbc.OdbcConnection)mConnection)){
                        try{
                            System.Data.Odbc.OdbcDataAdapter aAdapter = new System.Data.Odbc.OdbcDataAdapter();
                            aAdapter.SelectCommand = aCmd;
                            try{
                                // Fill skips mCurrentIndex records and keeps up to mPageSize of
                                // them in a table named SelectedTable. The adapter still reads
                                // past the skipped records, so later pages take longer.
                                aAdapter.Fill(mDataSet, mCurrentIndex, mPageSize, SelectedTable);

                            }
                            catch (Exception){
                                // The first SELECT failed. Retry with the table name quoted by the
                                // command builder and with the ORDER BY form that has no brackets.
                                // sql collects both statements so the message below shows
                                // everything that was tried.
                                aCmd.Cancel();
                                // The retry is a SELECT statement, and ODBC takes no TableDirect.
                                aCmd.CommandType = CommandType.Text;
                                aCmd.ResetCommandTimeout();
                                System.Data.Odbc.OdbcCommandBuilder aBuilder = new System.Data.Odbc.OdbcCommandBuilder(aAdapter);
                                aCmd.CommandText = string.Format(anotherSelectFormat, aBuilder.QuoteIdentifier(SelectedTable));
                                sql = sql + "\r\n" + aCmd.CommandText;
                                aAdapter.Fill(mDataSet, mCurrentIndex, mPageSize, SelectedTable);

                            }
                        }
                        catch (Exception exx){
                            MessageBox.Show(exx.Message + "\r\n" + sql, "OdbcFactory");
                        }
                    }
                }
                else{
                    // The same two attempts through OLE DB. If the retry fails, its error is shown
                    // with both statements, and mDataSet may have no table.
                    using (OleDbCommand aCmd = new OleDbCommand(sql, (OleDbConnection)mConnection)){
                        try{
                            System.Data.OleDb.OleDbDataAdapter aAdapter = new System.Data.OleDb.OleDbDataAdapter();
                            aAdapter.SelectCommand = aCmd;
                            try{
                                aAdapter.Fill(mDataSet, mCurrentIndex, mPageSize, SelectedTable);

                            }
                            catch (Exception){
                                aCmd.Cancel();
                                // The retry is a SELECT statement, not a table name.
                                aCmd.CommandType = CommandType.Text;
                                aCmd.ResetCommandTimeout();
                                System.Data.OleDb.OleDbCommandBuilder aBuilder = new System.Data.OleDb.OleDbCommandBuilder(aAdapter);
                                aCmd.CommandText = string.Format(anotherSelectFormat, aBuilder.QuoteIdentifier(SelectedTable));
                                sql = sql + "\r\n" + aCmd.CommandText;
                                aAdapter.Fill(mDataSet, mCurrentIndex, mPageSize, SelectedTable);

                            }
                        }
                        catch (Exception exx){
                            MessageBox.Show(exx.Message + "\r\n" + sql, "OleDbDataAdapter");
                        }
                    }
                }
                // A kept connection stays open for the next call, and Dispose closes it.
                if (!mKeepConnection){
                    mConnection.Close();
                }

                // With sequences in the design, GetDataPage4Sequence adds their columns to the
                // fetched page and advances mCurrentIndex itself, so the step below is skipped.
                if (ForLabDesigner.frm.LabelDesignerArea.labDes.SequenceHighValue > 0){
                    return GetDataPage4Sequence();
                }

                // Advances by mPageSize whatever number of rows came back, so a short last page
                // still moves the offset by a full page.
                if (mDataSet.Tables.Count > 0){
                    mCurrentIndex += mPageSize;
                    return mDataSet.Tables[0];
                }
            }
            catch (Exception exx){
                MessageBox.Show(exx.Message, "GetDataPage");
                try{
                    // Any other error is shown, the connection is closed if open, and null is
                    // returned. A null mConnection makes this check throw, which is ignored.
                    if (mConnection.State == ConnectionState.Open){
                        mConnection.Close();
                    }
                }
                catch (Exception){}
            }
            return null;
        }
        #endregion
        #region PrepareConnectionString
        /// <summary>
        /// Builds ConnStringLocal from the typed settings. NoDatabaseSelected and any type not
        /// listed leave it unchanged.
        /// </summary>
        public void PrepareConnectionString(){
            if (SelectedDatabaseType == Enums.SelectedDatabaseType.NoDatabaseSelected){
                return;
            }
            else if (SelectedDatabaseType == Enums.SelectedDatabaseType.Excel){
                // With provider P, file F and ExcelVerString V the result is Provider=P;Data
                // Source="F";Extended Properties="Excel V;HDR=YES;IMEX=1;". HDR follows
                // ExcelFirstRowColumns, and IMEX=1 is the same in both cases.
                this.ConnStringLocal = "Provider=" + ProviderString + ";Data Source=\"" + SelectedFilename + "\";Extended Properties=\"Excel " + ExcelVerString;
                if (ExcelFirstRowColumns){
                    ConnStringLocal += ";HDR=YES;IMEX=1;\"";
                }
                else{
                    ConnStringLocal += ";HDR=NO;IMEX=1;\"";
                }
            }
            else if (SelectedDatabaseType == Enums.SelectedDatabaseType.Access){
                // The session credentials are empty strings until set, so the string then ends
                // "User Id=;Password=;".
                this.ConnStringLocal = "Provider=" + ProviderString + ";Data Source=\"" + SelectedFilename + "\";User Id=" + Username + ";Password=" + Password + ";";
            }
            else if (SelectedDatabaseType == Enums.SelectedDatabaseType.ODBCDSN || SelectedDatabaseType == Enums.SelectedDatabaseType.ManualyEnteredString){
                // Placeholders are filled only when both credentials are non-empty; ConnString is
                // the template unless it is blank, in which case ProviderString is used. With one
                // credential or none, ConnString is copied as is, placeholders included.
                if (Username != null && Username.Length > 0 && Password != null && Password.Length > 0){
                    if (this.ConnString.Trim().Length > 0){
                        ConnStringLocal = this.ConnString.Replace("#USERNAME#", Username).Replace("#PASSWORD#", Password);
                    }
                    else if (Username.Length > 0){
                        ConnStringLocal = this.ProviderString.Replace("#USERNAME#", Username).Replace("#PASSWORD#", Password);
                    }
                    else{
                        ConnStringLocal = this.ProviderString;
                    }
                }
                else{
                    this.ConnStringLocal = this.ConnString;
                }
            }
        }
        #endregion
        #region PrepareDatabaseColumnList
        /// <summary>
        /// Copies the first cell of each row of the last GetColumnList result and always appends
        /// one empty entry, so three columns give four entries. It does nothing until GetColumnList
        /// has run, including after deserialization.
        /// </summary>
        public void PrepareDatabaseColumnList(){
            if (ColListDataTable == null){
                return;
            }
            if (mDatabaseColumns == null){
                mDatabaseColumns = new List<string>();
            }
            this.mDatabaseColumns.Clear();
            foreach (System.Data.DataRow r1 in ColListDataTable.Rows){
                mDatabaseColumns.Add(r1[0].ToString());
            }
            mDatabaseColumns.Add("");
        }
        #endregion
        /// <summary>
        /// Rebuilds ConnStringLocal, then opens and closes a connection through the current factory
        /// and reports success in a message box. HasDatabaseLink follows the result: true on
        /// success, false on failure, and the exception then goes on to the caller.
        /// </summary>
        public void TestDatabaseConnection(){
            PrepareConnectionString();
            using (DbConnection aConn = factory.CreateConnection()){
                try{
                    aConn.ConnectionString = ConnStringLocal;
                    string[] aRestriction ={ null, 
                                             null, 
                                             null, 
                                             "Table"};
                    aConn.Open();
                    MessageBox.Show("Database connection test - successful!",
                                    "Connection Test",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Asterisk
                    );
                    aConn.Close();
                    mHasDatabaseLink = true;
                }
                catch (Exception){
                    mHasDatabaseLink = false;
                    throw;
                }
            }
        }
        #region ToString
        /// <summary>
        /// Lists the saved settings on separate lines. Credentials and ConnStringLocal are left
        /// out, and DatabaseColumns is shown only as its count.
        /// </summary>
        public override string ToString(){
            return "DatabaseLink: " +
                        "\r\nSelectedFilename = " + this.SelectedFilename +
                        "\r\nProviderString = " + this.ProviderString +
                        "\r\nConnString = " + this.ConnString +
                        "\r\nOrderByColumn = " + this.OrderByColumn +
                        "\r\nRequireLogon = " + this.RequireLogon.ToString() +
                        "\r\nHasDatabaseLink = " + this.HasDatabaseLink.ToString() +
                        "\r\nSelectedTable = " + this.SelectedTable +
                        "\r\nSelectedObjectType = " + this.SelectedObjectType.ToString() +
                        "\r\nDatabaseSetupCompleted = " + this.DatabaseSetupCompleted.ToString() +
                        "\r\nSelectedDatabaseType = " + this.SelectedDatabaseType.ToString() +
                        "\r\nDatabaseColumns = " + this.DatabaseColumns.Count.ToString() +
                        "\r\n";
        }
        #endregion
        #endregion
        #endregion
    }
}
