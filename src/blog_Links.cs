/*
 * Reads and edits rows of blog_Links through the inherited RunSql and GetDv. Text has its quotes
 * doubled and ids are reduced to integers or NULL.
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

	public class blog_Links:DB.SqlDataBase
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

		public DataView Links_List()
		{
			// The admin list includes hidden links and sorts main links first, then by link_Order.
			return GetDv("SELECT link_ID,link_Name,link_URL,link_Image,link_Order,Link_IsShow,link_IsMain FROM blog_Links order by link_IsMain DESC, link_Order");
		}

		public DataView Links_Select()
		{
			// The same ordering, but only rows with Link_IsShow=1 are returned, and that column is
			// left out.
			return GetDv("SELECT link_ID,link_Name,link_URL,link_Image,link_Order,link_IsMain FROM blog_Links where Link_IsShow=1 order by link_IsMain DESC, link_Order");
		}

		public void Links_INSERT(String link_Name, String link_URL, String link_Image, String link_Order)
		{
			// link_Order is inserted as quoted text like the other fields; the show and main flags
			// are left to their column defaults.
			RunSql("INSERT INTO blog_Links (link_Name, link_URL, link_Image, link_Order) VALUES ('"+SqlText(link_Name)+"','"+SqlText(link_URL)+"','"+SqlText(link_Image)+"','"+SqlText(link_Order)+"')");
		}

		public void Links_DELETE(String link_ID)
		{
			RunSql("DELETE FROM blog_Links where link_ID="+SqlNumber(link_ID)+"");
		}

		public void Links_UPDATE(String link_ID, String link_Name, String link_URL, String link_Image, 
			String link_Order,String link_IsShow, String link_IsMain)
		{
			// Every field, including the order and both flags, is rewritten as quoted text; a
			// non-numeric link_ID matches no row.
			RunSql("UPDATE blog_Links SET link_Name = '"+SqlText(link_Name)+"', link_URL = '"+SqlText(link_URL)+"', link_Image = '"+SqlText(link_Image)+"', link_Order = '"+SqlText(link_Order)+"',link_IsShow='"+SqlText(link_IsShow)+"', link_IsMain = '"+SqlText(link_IsMain)+"'  where link_ID="+SqlNumber(link_ID)+"");
		}

	}
}
