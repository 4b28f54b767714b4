using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
                // The same rows under a name that SQL takes only quoted.
                new OdbcCommand("CREATE TABLE \"odd-items\" AS SELECT * FROM items", conn).ExecuteNonQuery();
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
        public void TestButtonTakesTheProviderOfItsView()
        {
            Assert.True(SourceMade);
            var worker = new DatabaseWorker();
            // The message boxes of the dialog (OLE DB's missing list, each test's result) are closed as a user would.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    box.Close();
            };
            closer.Start();
            using (var selector = new DatabaseSelector(worker))
            {
                selector.Show();
                Func<string, Control> c = name => selector.Controls.Find(name, true).Single();
                ((RadioButton)c("radioButtonODBC")).Checked = true;
                ((Button)c("btnNext")).PerformClick();

                // The DSN view tests through ODBC, also right after a provider string failed there.
                foreach (string typed in new[] { "Provider=None;", "DSN=" + Dsn + ";" })
                {
                    c("textBoxDSNConnString").Text = typed;
                    selector.btnTestConnection.PerformClick();
                }
                Assert.IsType<OdbcFactory>(worker.factory);
                Assert.True(selector.buttonOK.Enabled);
                Assert.True(((RadioButton)c("radioButtonODBC")).Checked);

                // The providers view hands a provider string to OLE DB. Mono cannot list OLE DB
                // providers (the program shows that error); the view changes all the same.
                Record.Exception(() => ((Button)c("buttonDataProviders")).PerformClick());
                c("textBoxDSNConnString").Text = "Provider=None;";
                selector.btnTestConnection.PerformClick();
                Assert.Equal("System.Data.OleDb", DbProviderFactories.GetFactoryClasses().Rows.Cast<DataRow>()
                    .Single(r => (string)r["AssemblyQualifiedName"] == worker.factory.GetType().AssemblyQualifiedName)["InvariantName"]);
            }
            closer.Stop();
        }

        [Fact]
        public void DataPagesComeWithoutErrorBoxesUpToTheEndOfTheTable()
        {
            ForLabDesigner w = MainWindowTests.NewWindow();
            DatabaseWorker worker = DsnWorker();
            worker.PageSize = 3;
            int boxes = 0;
            var closer = new Timer { Interval = 50 };
            closer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    box.Close();
                    boxes++;
                }
            };
            closer.Start();
            // The table needs the quoted retry; a connection kept open serves the next request.
            worker.SelectedTable = "odd-items";
            foreach (bool keep in new[] { true, true, false })
            {
                worker.CurrentIndex = 0;
                Assert.Equal(Names.Take(3), worker.GetDataPage(keep)?.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
            }
            // With a number sequence on the label, the page past the last record is empty.
            new ControlProxyText(w.LabelDesignerArea.labDes.AddElement(Enums.LabelElement.Text)) { DataSourceColumnName = ">Number Sequence<", Start = 1, Stop = 9 };
            w.LabelDesignerArea.labDes.SequenceHighValue = 9;
            worker.CurrentIndex = 6;
            Assert.Empty(worker.GetDataPage(false).Rows);
            closer.Stop();
            Assert.Equal(0, boxes);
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
