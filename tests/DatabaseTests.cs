/*
 * Checks SqlDataBase's query helpers and SQL_DB's file operations inside Site.Run. PlainSql writes
 * two rows, one with a literal and one with a ? parameter, then reads them back through each read
 * method and checks that a scalar query matching no row gives "". DatabaseFile creates a database
 * file, expects a second Create on it to throw, then backs up, restores and compacts, expecting
 * the restore to undo an insert made after the backup.
 */
using System;
using System.Data;
using System.IO;
using ALLATRO.DB;
using Xunit;

namespace ALLATRO.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void PlainSql()
        {
            Site.Run(() =>
            {
                SqlDataBase db = new SqlDataBase();
                db.RunSql("INSERT INTO blog_spam (spam_name) VALUES ('one')");
                db.RunSql("INSERT INTO blog_spam (spam_name) VALUES (?)", "two");
                DataSet ds = new DataSet();
                db.GetDs(ds, "SELECT spam_name FROM blog_spam ORDER BY spam_id", "spam");
                Assert.Equal("one", ds.Tables["spam"].Rows[0][0]);
                Assert.Equal(2, db.GetDs("SELECT * FROM blog_spam").Tables[0].Rows.Count);
                Assert.Equal("two", db.GetDv("SELECT spam_name FROM blog_spam WHERE spam_id=?", 2)[0][0]);
                Assert.Equal(2, db.GetDv("SELECT * FROM blog_spam").Count);
                Assert.Equal(2, db.GetTable("SELECT * FROM blog_spam").Rows.Count);
                var reader = db.GetDataReader("SELECT spam_id, spam_name FROM blog_spam ORDER BY spam_id");
                string names = "";
                while (reader.Read()) names += reader["spam_name"] + "" + reader[0];
                reader.Close();
                // Names and ids alternate in reading order, giving "one1two2".
                Assert.Equal("one1two2", names);
                Assert.Equal("two", db.RunSqlReturn("SELECT spam_name FROM blog_spam WHERE spam_id=2"));
                Assert.Equal("", db.RunSqlReturn("SELECT spam_name FROM blog_spam WHERE spam_id=?", 9));
            });
        }

        [Fact]
        public void DatabaseFile()
        {
            Site.Run(() =>
            {
                SQL_DB db = new SQL_DB();
                string created = Site.DataFile("new.db");
                db.Create(created);
                Assert.True(File.Exists(created));
                // xUnit's Assert.Throws<Exception> passes only for that exact type, not for a
                // subclass, so Create has to throw a plain Exception when the file already exists.
                Assert.Throws<Exception>(() => db.Create(created));

                string copy = Site.DataFile("copy.db");
                db.RunSql("INSERT INTO blog_spam (spam_name) VALUES ('kept')");
                db.backup_db("", copy);
                db.RunSql("INSERT INTO blog_spam (spam_name) VALUES ('undone')");
                // The backup was taken between the two inserts, so after the restore only "kept"
                // remains and the count is 1.
                db.restore_db(copy, "");
                Assert.Equal("1", db.RunSqlReturn("SELECT count(*) FROM blog_spam"));
                // Restoring from a file that does not exist must also throw a plain Exception.
                Assert.Throws<Exception>(() => db.restore_db(Site.DataFile("none.db"), ""));

                db.Compact("");
                Assert.Equal("kept", db.RunSqlReturn("SELECT spam_name FROM blog_spam"));
                File.Delete(created);
                File.Delete(copy);
            });
        }
    }
}
