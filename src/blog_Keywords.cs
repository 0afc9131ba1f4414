/*
 * Lists, adds, deletes and edits rows of blog_Keywords through the inherited RunSql and GetDv.
 * Text values have their quotes doubled before they are quoted, and ids pass through SqlNumber.
 */
namespace ALLATRO.DB
{
	using System;
	using System.Data;
	using System.Data.OleDb;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class blog_Keywords:DB.SqlDataBase
	{
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		private static string SqlNumber(string value)
		{
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "NULL";
		}

		public DataView Keywords_List()
		{
			return GetDv("SELECT * FROM blog_Keywords");
		}

		public void Keywords_INSERT(String key_URL, String key_Text)
		{
			RunSql("INSERT INTO blog_Keywords (key_URL, key_Text) VALUES ('"+SqlText(key_URL)+"','"+SqlText(key_Text)+"')");
		}

		public void Keywords_DELETE(String key_ID)
		{
			// Text that is not an integer becomes "key_ID=NULL", which matches no row.
			RunSql("DELETE FROM blog_Keywords where key_ID="+SqlNumber(key_ID)+"");
		}

		public void Keywords_UPDATE(String key_ID, String key_URL, String key_Text)
		{
			// Both text columns are rewritten on each call, so callers must send the current
			// values of fields they keep.
			RunSql("UPDATE blog_Keywords SET key_URL = '"+SqlText(key_URL)+"', key_Text = '"+SqlText(key_Text)+"' where key_ID="+SqlNumber(key_ID)+"");
		}

	}
}
