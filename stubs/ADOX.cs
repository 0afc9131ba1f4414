// Stand-in for the Access COM library ADOX (Microsoft ADO Ext.), which does not exist off
// Windows: Create makes a new, empty SQLite database file at the connection string's Data
// Source, the database that the System.Data.OleDb stand-in opens.
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace ADOX
{
    public class CatalogClass
    {
        public void Create(string ActiveConnection)
        {
            SqliteConnection.CreateFile(JetSql.DataSource(ActiveConnection));
        }
    }
}
