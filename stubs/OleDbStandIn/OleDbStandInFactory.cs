// Stand-in for the OLE DB provider factory, used only on this machine (Mono on Linux).
// DatabaseWorker asks DbProviderFactories for "System.Data.OleDb"; Mono lists that name but its
// OleDbFactory has no Instance, so every new design would fail. A configuration file cannot help:
// DbProviderFactories puts the framework's own entries first and drops a configured one of the
// same name. Register() therefore points that entry of the provider table at this class; the
// program calls it at start when this assembly sits beside it (src/ObteDex.csproj references it
// only when not building on Windows), the tests call it too.
// It does no OLE DB work: the Windows OLE DB engine (Excel, Access, OLE DB provider strings) is a
// host piece not rebuilt here, and every Create... method keeps the base class answer (null).
using System.Data;
using System.Data.Common;
using System.Reflection;

namespace ObteDex.Stubs
{
    public sealed class OleDbStandInFactory : DbProviderFactory
    {
        public static readonly OleDbStandInFactory Instance = new OleDbStandInFactory();

        public static void Register()
        {
            DbProviderFactories.GetFactoryClasses();
            DataTable table = (DataTable)typeof(DbProviderFactories)
                .GetField("_providerTable", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            DataRow row = table.Rows.Find("System.Data.OleDb");
            object[] values = row.ItemArray;
            values[table.Columns["AssemblyQualifiedName"].Ordinal] = typeof(OleDbStandInFactory).AssemblyQualifiedName;
            table.Rows.Remove(row);
            table.Rows.Add(values);
        }
    }
}
