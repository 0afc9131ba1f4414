/*
 * Handles blog members in the database: checking names, logging in, registering, editing, paging,
 * searching, deleting and changing status. Queries are built by string concatenation and passed to
 * the inherited RunSql, RunSqlReturn and GetDv. Passwords are hashed with MD5 through
 * StringUtil.EncryptPassword before they are stored or compared. The login and registration
 * methods also write cookies to the current HTTP response and use Jscript to alert the user and
 * navigate back or forward. They therefore only work inside a web request.
 */
namespace ALLATRO.DB
{
	using System;
	using System.Web;
	using ALLATRO.COMP;

	public class Users:SqlDataBase
	{
		/// <summary>
		/// Every method that builds its query in this field overwrites it, so it carries nothing
		/// from one call to the next.
		/// </summary>
		string strSql = null;

		private static string SqlText(string value)
		{
			// Each single quote is doubled so the value can sit inside a quoted SQL string; null
			// stays null.
			return value == null ? null : value.Replace("'", "''");
		}

		private static string SqlNumber(string value)
		{
			long number;
			// Any text that parses as a 64-bit integer is emitted as digits, for example " 7"
			// becomes "7". Anything else becomes the literal NULL.
			return long.TryParse(value, out number) ? number.ToString() : "NULL";
		}

		private static string SqlLiteral(string value)
		{
			bool flag;
			// bool.TryParse ignores case, so "true" or "TRUE" give True; other text falls through
			// to the number rule, so "1" gives 1.
			if (bool.TryParse(value, out flag)) return flag ? "True" : "False";
			return SqlNumber(value);
		}

		/// <summary>
		/// 用户名判断
		/// </summary>
		/// <param name="username">用户名</param>
		/// <returns></returns>
		public bool Vld_UserName(string username) 
		{
			strSql = "SELECT COUNT(User_Id) FROM Users WHERE User_Name='" + username + "'";
			// Returns true only when the count comes back as "0", meaning the name is free.
			return (RunSqlReturn(strSql) == "0");
		}
		/// <summary>
		/// 判断登陆的用户名和密码
		/// </summary>
		/// <param name="username"></param>
		/// <param name="password"></param>
		/// <returns></returns>
		public System.Data.DataView Vld_User(string username, string password)
		{
			// The password is hashed first, so the match is made against the stored MD5 value; Top
			// 1 returns at most one row.
			string sqlstr = "SELECT Top 1 mem_Name,stat_title,stat_Code,stat_attSize,stat_attType FROM V_blog_member WHERE mem_Name='" + username + "' AND mem_Password='" + StringUtil.EncryptPassword(password,"MD5") + "'";
			return GetDv(sqlstr);
		}
		/// <summary>
		/// 判断登陆的管理用户
		/// </summary>
		/// <param name="username">用户名</param>
		/// <param name="password">密码</param>
		/// <returns></returns>
		public System.Data.DataView Vld_Admin(string username, string password)
		{
			string sqlstr="SELECT Top 1 mem_Name FROM blog_member WHERE mem_Name='"+username+"' AND mem_password='"+StringUtil.EncryptPassword(password,"MD5")+"'";
			return GetDv(sqlstr);
		}
		/// <summary>
		/// 前台登陆过程
		/// </summary>
		/// <param name="strUserName"></param>
		/// <param name="strPassWord"></param>
		public void VldUserLogin(String strUserName, String strPassWord, int day)
		{
			// Name and password pass through StringUtil.InputText with limits 10 and 20 before the
			// lookup.
			System.Data.DataView dv = Vld_User(StringUtil.InputText(strUserName,10),StringUtil.InputText(strPassWord,20));
			if(dv.Count>0)
			{
				// The name is URL-encoded because cookie values cannot carry raw non-ASCII text.
				HttpContext.Current.Response.Cookies.Add(new HttpCookie("username", HttpUtility.UrlEncode(dv[0]["mem_Name"].ToString())));//小心中文
				HttpContext.Current.Response.Cookies.Add(new HttpCookie("usercode", dv[0]["stat_Code"].ToString()));
				 
				// With day 0 no expiry is set, so both cookies last only for the browser session.
				if(day!=0)
				{
					HttpContext.Current.Response.Cookies["username"].Expires = DateTime.Now.AddDays(day);
					HttpContext.Current.Response.Cookies["usercode"].Expires = DateTime.Now.AddDays(day);
				}
			}
			else
			{
				Jscript.Alert("用户名或密码不正确！");
				Jscript.GoHistory(-1);
			}
		}

		/// <summary>
		/// 后台登陆过程
		/// </summary>
		/// <param name="strUserName"></param>
		/// <param name="strPassWord"></param>
		public void VldAminLogin(String strUserName, String strPassWord)
		{
			System.Data.DataView dv = Vld_Admin(StringUtil.InputText(strUserName,10),StringUtil.InputText(strPassWord,20));
			if(dv.Count>0)
			{
				// The first column, mem_Name, is stored as the admin marker cookie.
				HttpContext.Current.Response.Cookies.Add(new HttpCookie("memhashKey", dv[0][0].ToString()));//判断是否为管理员登陆
			}
			else
			{
				Jscript.Alert("用户名或密码不正确！");
				Jscript.GoHistory(-1);
			}
		}

		/// <summary>
		/// 添加用户（注册）
		/// </summary>
		/// <param name="Username">用户名</param>
		/// <param name="Password">密码</param>
		/// <param name="Gender">性别</param>
		/// <param name="Email">邮箱</param>
		/// <param name="Homepage">主页</param>
		/// <param name="Qq">Qq</param>
		public void Add_blog_Member(String Username, String Password, String Gender, String Email, String Homepage, String Qq)
		{
			Username=StringUtil.InputText(Username,10);
			Password=StringUtil.InputText(Password,20);
			Email=StringUtil.InputText(Email,50);
			Homepage=StringUtil.InputText(Homepage,100);
			Qq=StringUtil.InputText(Qq,10);

			// Vld_UserName returns true when the name is free, so the negation means the name is
			// taken.
			if(!Vld_UserName(Username))
			{
				Jscript.Alert("用户名以存在请更换！");
				Jscript.GoHistory(-1);
			}
			else
			{
				try
				{
					strSql="INSERT INTO blog_Member (mem_Name, mem_Password, mem_Sex, mem_Email, mem_HomePage, mem_QQ) VALUES ('"+Username+"', '"+StringUtil.EncryptPassword(Password,"MD5")+"','"+SqlText(Gender)+"', '"+Email+"', '"+Homepage+"', '"+Qq+"')";
					RunSql(strSql);
					HttpContext.Current.Response.Cookies.Add(new HttpCookie("username", HttpUtility.UrlEncode(Username)));//小心中文
					Jscript.JavaScriptLocationHref("default.aspx");
				}
				catch
				{
					Jscript.Alert("注册失败");
					Jscript.GoHistory(-1);
				}
			}
		
		}
		/// <summary>
		/// 修改用户
		/// </summary>
		/// <param name="Username">用户名</param>
		/// <param name="Password">密码</param>
		/// <param name="Gender">性别</param>
		/// <param name="Email">邮箱</param>
		/// <param name="Homepage">主页</param>
		/// <param name="Qq">Qq</param>
		public void UP_blog_Member(String Username, String Password, String Gender, String Email,String HideEmail, String Homepage, String Qq)
		{
			Username=StringUtil.InputText(Username,10);
			Password=StringUtil.InputText(Password,20);
			Email=StringUtil.InputText(Email,50);
			Homepage=StringUtil.InputText(Homepage,100);
			Qq=StringUtil.InputText(Qq,10);
			try
			{
				strSql="update blog_member set ";
				// An empty password leaves the stored hash unchanged; the trailing comma is needed
				// because more columns always follow.
				if(Password!="") strSql=strSql+"mem_Password='"+StringUtil.EncryptPassword(Password,"MD5")+"',";
				strSql=strSql+"mem_Sex="+SqlLiteral(Gender)+",mem_Email='"+Email+"',mem_HideEmail="+SqlLiteral(HideEmail)+",mem_HomePage='"+Homepage+"',mem_QQ='"+Qq+"' where  mem_Name='"+Username+"'";
				RunSql(strSql);
				HttpContext.Current.Response.Cookies.Add(new HttpCookie("username", Username));
				Jscript.JavaScriptLocationHref("default.aspx");
			}
			catch
			{
				Jscript.Alert("修改失败");
				Jscript.GoHistory(-1);
			}
		}

		/// <summary>
		/// 用户总页数
		/// </summary>
		/// <returns></returns>
		public string Member_Count(string blogcommpage)
		{
			// Gives the page count rounded up. Appending ".0" forces floating division, and Access
			// int rounds toward negative infinity: 23 members with page size 10 give -2.3, then
			// -3, then 3.
			return RunSqlReturn("SELECT -int(-count(mem_ID)/"+blogcommpage+".0) FROM blog_Member");
		}
		public string Member_Count(string blogcommpage,string SQL)
		{
			// The caller's SQL is placed after WHERE as a raw condition.
			return RunSqlReturn("SELECT -int(-count(mem_ID)/"+blogcommpage+".0) FROM blog_Member where "+SQL+"");
		}

		/// <summary>
		/// 获得用户列表
		/// </summary>
		/// <param name="SearchCondition"></param>
		/// <param name="OrderList"></param>
		/// <param name="PageSize"></param>
		/// <param name="PageIndex"></param>
		/// <returns></returns>
		public System.Data.DataView Member_SELECT(String SearchCondition, String OrderList, String PageSize, String PageIndex)
		{
			String strWhere,strAnd,columnList;
			if(PageSize == "") PageSize = "10";
			// The number of rows before the requested page, for example page 3 of size 10 gives
			// 20.
			int startPos = (Convert.ToInt32(PageIndex) - 1) * Convert.ToInt32(PageSize);	
			columnList = "*";
			if(SearchCondition != "")
			{
				strWhere = "WHERE " + SearchCondition;
				strAnd = "AND " + SearchCondition;
			}
			else
			{
				strWhere = "";
				strAnd = "";
			}
			if( OrderList != "" ) 
			{
				strWhere = strWhere + " ORDER BY " + OrderList + " ";
				strAnd = strAnd + " ORDER BY " + OrderList + " ";
			}
			if(Convert.ToInt32(PageIndex) > 1)
			{
				// A later page takes PageSize rows whose mem_ID is below the smallest mem_ID among
				// the first startPos rows. This lines up with the intended pages when the order
				// puts higher IDs first. strAnd repeats the filter and order on the outer query.
				return GetDv("SELECT TOP " + PageSize + " " + columnList + " FROM blog_Member	 WHERE (mem_ID < (SELECT Min(mem_ID) FROM (SELECT TOP " + startPos + " mem_ID FROM blog_Member  " + strWhere + ") AS T)) " + strAnd + "");
			}
			else
			{
				// Page 1 or lower just takes the first PageSize rows.
				return GetDv("SELECT TOP " + PageSize + " " + columnList + " FROM blog_Member " + strWhere + "");
			}
		}
		public System.Data.DataView Member_SELECT(string mem_Name)
		{
			// A LIKE pattern with % on both sides matches the text anywhere in the name.
			string sqlstr="SELECT * FROM blog_Member where mem_Name like '%"+SqlText(mem_Name)+"%'";
			return GetDv(sqlstr);
		}
		/// <summary>
		/// 删除用户名
		/// </summary>
		/// <param name="mem_ID">ID</param>
		public void Member_DELETE(string mem_ID)
		{
			// A non-numeric id becomes "mem_ID=NULL", which matches no rows, so nothing is
			// deleted.
			RunSql("DELETE FROM blog_Member where mem_ID="+SqlNumber(mem_ID)+"");
		}
		/// <summary>
		/// 修改用户
		/// </summary>
		/// <param name="mem_ID"></param>
		/// <param name="mem_Status"></param>
		public void Member_UPDATE(string mem_ID, String mem_Status)
		{
			// The status is stored as quoted text, and a non-numeric id updates nothing.
			RunSql("UPDATE blog_Member SET mem_Status = '"+SqlText(mem_Status)+"' where mem_ID="+SqlNumber(mem_ID)+"");
		}
		public System.Data.DataView blog_Mem(String username)
		{
			username=StringUtil.InputText(username,10);
			string strsql="SELECT * FROM blog_Member where mem_Name='"+username+"'";
			return GetDv(strsql);
		}
	}
}
