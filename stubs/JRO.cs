// Stand-in for the Access COM library JRO (Jet and Replication Objects), which does not exist
// off Windows: CompactDatabase writes a compacted copy of the source database to the
// destination's Data Source with SQLite's VACUUM INTO.
using System.Data.OleDb;
using Mono.Data.Sqlite;

namespace JRO
{
    public class JetEngineClass
    {
        public void CompactDatabase(string SourceConnection, string DestConnection)
        {
            using (SqliteConnection source = JetSql.Connect(JetSql.DataSource(SourceConnection)))
            {
                source.Open();
                SqliteCommand vacuum = new SqliteCommand("VACUUM INTO ?", source);
                vacuum.Parameters.Add(new SqliteParameter { Value = JetSql.DataSource(DestConnection) });
                vacuum.ExecuteNonQuery();
            }
        }
    }
}
