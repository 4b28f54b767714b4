using System;
using System.Data;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ObteDex;
using Xunit;

namespace ObteDex.Tests
{
    /// <summary>
    /// An ODBC data source as the program meets it here: a SQLite file registered as a user DSN by
    /// stubs/odbc-dsn.sh (unixODBC and Mono's registry), reached through DatabaseWorker.
    /// </summary>
    public class DataSourceTests
    {
        const string Dsn = "ObteDexTest";
        static readonly string[] Names = { "Apple", "Pear", "Plum", "Fig", "Kiwi" };
        static readonly bool SourceMade = MakeSource();

        static bool MakeSource([CallerFilePath] string pThisFile = "")
        {
            // As Program.Main does: the OLE DB stand-in, so that DatabaseWorker can be built.
            Type.GetType("ObteDex.Stubs.OleDbStandInFactory, OleDbStandIn")?.GetMethod("Register").Invoke(null, null);
            string db = Path.Combine(Path.GetTempPath(), "obtedex-datasource.db");
            File.Delete(db);
            using (var conn = new OdbcConnection("Driver=SQLite3;Database=" + db))
            {
                conn.Open();
                new OdbcCommand("CREATE TABLE items (id INTEGER, name TEXT)", conn).ExecuteNonQuery();
                for (int i = 0; i < Names.Length; i++)
                {
                    var cmd = new OdbcCommand("INSERT INTO items (id, name) VALUES (?, ?)", conn);
                    cmd.Parameters.AddWithValue("id", i + 1);
                    cmd.Parameters.AddWithValue("name", Names[i]);
                    cmd.ExecuteNonQuery();
                }
            }
            string script = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(pThisFile)), "stubs", "odbc-dsn.sh");
            using (var p = Process.Start(new ProcessStartInfo("sh", "\"" + script + "\" " + Dsn + " \"" + db + "\"") { UseShellExecute = false }))
            {
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        /// <summary>The worker as DatabaseSelector leaves it after a DSN was picked and tested.</summary>
        static DatabaseWorker DsnWorker()
        {
            Assert.True(SourceMade);
            var worker = new DatabaseWorker();
            worker.ConnString = "DSN=" + Dsn + ";Uid=#USERNAME#;Pwd=#PASSWORD#;";
            worker.SelectedDatabaseType = Enums.SelectedDatabaseType.ODBCDSN;
            worker.PrepareConnectionString();
            worker.HasDatabaseLink = true;
            return worker;
        }

        [Fact]
        public void TablePickerReadsTheColumnsOfATypedTableOfTheRegisteredDsn()
        {
            DatabaseWorker worker = DsnWorker();
            Assert.Contains(worker.GetDSNList().Rows.Cast<DataRow>(), r => (string)r["DSNName"] == Dsn);

            using (var picker = new DatabaseTableSelector(worker))
            {
                picker.Shown += (s, e) =>
                {
                    picker.comboBoxObjects.Text = "items";
                    picker.buttonOK.PerformClick();
                };
                Assert.Equal(DialogResult.OK, picker.ShowDialog());
            }
            Assert.Equal("items", worker.SelectedTable);
            Assert.Equal(Enums.SelectedDatabaseObjectType.Table, worker.SelectedObjectType);
            Assert.True(worker.DatabaseSetupCompleted);
            Assert.Equal(new[] { "id", "name", "" }, worker.DatabaseColumns);
        }

        [Fact]
        public void GetDataPageReturnsTheRowsOfEachPage()
        {
            DatabaseWorker worker = DsnWorker();
            worker.SelectedTable = "items";
            worker.OrderByColumn = "id";
            worker.PageSize = 2;

            ForLabDesigner saved = ForLabDesigner.frm;
            // GetDataPage asks the main window's design for number sequences; this one has none.
            ForLabDesigner.frm = (ForLabDesigner)FormatterServices.GetUninitializedObject(typeof(ForLabDesigner));
            ForLabDesigner.frm.LabelDesignerArea = (GUIDesigner)FormatterServices.GetUninitializedObject(typeof(GUIDesigner));
            ForLabDesigner.frm.LabelDesignerArea.labDes = new BdocLabelDesign();
            try
            {
                for (int page = 1; page <= 2; page++)
                {
                    // As the print preview pages through the link.
                    worker.CurrentIndex = (page - 1) * worker.PageSize;
                    DataTable rows = worker.GetDataPage(false);
                    Assert.Equal(Names.Skip((page - 1) * 2).Take(2), rows.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
                }
            }
            finally
            {
                ForLabDesigner.frm = saved;
            }
        }

        [Fact]
        public void LogonValuesReplaceTheMarkersOfTheConnectionString()
        {
            DatabaseWorker worker = DsnWorker();
            using (var logon = new DatabaseLogon(worker))
            {
                logon.Shown += (s, e) =>
                {
                    logon.txtUserID.Text = "bob";
                    logon.txtPassword.Text = "secret";
                    logon.buttonOK.PerformClick();
                };
                Assert.Equal(DialogResult.OK, logon.ShowDialog());
            }
            Assert.Equal("DSN=" + Dsn + ";Uid=bob;Pwd=secret;", worker.ConnStringLocal);
        }
    }
}
