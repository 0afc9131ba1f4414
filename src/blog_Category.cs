/*
 * Data-access methods for the blog_Category table and the blog_icon lookup, built on SqlDataBase's
 * GetDv, RunSql and RunSqlReturn. Each call builds one SQL string by concatenation. Text values
 * pass through SqlStr, which doubles single quotes, and IDs pass through SqlNum, which reduces
 * them to an integer literal. The methods keep no state between calls, so they can be used in any
 * order.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace ALLATRO.DB
{
    public class blog_Category : SqlDataBase
    {
        #region 分类相关

        #region 分类列表
        public DataView Category_List()
        {
            // Only rows with cate_OutLink = 0 are listed, and the count is joined onto the display
            // name: a category named News with cate_Count 5 comes back as "News[5]". CStr turns
            // the number into text so that + can join it.
            return GetDv("SELECT cate_ID,cate_Name+'['+CStr(cate_Count)+']' as cate_Name FROM blog_Category WHERE (cate_OutLink = 0) ORDER BY cate_Order");
        }
        #endregion

        #region 日志管理 分类列表
        public DataView Category_Con()
        {
            return GetDv("SELECT * FROM blog_Category ORDER BY cate_Order");
        }
        #endregion

        #region 分类图标列表
        public DataView Category_icon()
        {
            return GetDv("SELECT * FROM blog_icon ORDER BY id");
        }
        #endregion

        #region 分类最大序号
        public string Category_Max()
        {
            // Gives the next free sort position as text. On an empty table max() is NULL, so the
            // sum is NULL as well.
            return RunSqlReturn("SELECT max(cate_Order)+1 FROM blog_Category");
        }
        #endregion

        #region 分类最大ID
        public string Category_Max_ID()
        {
            return RunSqlReturn("SELECT max(cate_ID) FROM blog_Category");
        }
        #endregion

        #region 删除分类
        /// <summary>
        /// The ID goes through SqlNum, so "12" matches row 12, while any non-integer text or null
        /// matches cate_ID 0.
        /// </summary>
        public void Category_DELETE(string ID)
        {
            RunSql("DELETE FROM blog_Category where cate_ID=" + SqlNum(ID) + "");
        }
        #endregion

        #region 更新分类
        /// <summary>
        /// Every column, including cate_Order and cate_count, is written as a quoted string and
        /// left for the database to convert. cate_OutLink is not changed here.
        /// </summary>
        public void Category_UPDATE(string cate_ID, string cate_Name, string cate_Order, string cate_Intro, string cate_URL, string cate_icon, string cate_count, string cate_local, string cate_Secret)
        {
            RunSql("UPDATE blog_Category SET cate_Name ='" + SqlStr(cate_Name) + "', cate_Order = '" + SqlStr(cate_Order) + "', cate_Intro = '" + SqlStr(cate_Intro) + "', cate_URL = '" + SqlStr(cate_URL) + "', cate_icon = '" + SqlStr(cate_icon) + "', cate_count = '" + SqlStr(cate_count) + "', cate_local = '" + SqlStr(cate_local) + "', cate_Secret = '" + SqlStr(cate_Secret) + "' where cate_ID=" + SqlNum(cate_ID) + "");
        }
        #endregion

        #region 新增分类
        /// <summary>
        /// Unlike Category_UPDATE, this sets cate_OutLink and does not set cate_count.
        /// </summary>
        public void Category_INSERT(string cate_Name, string cate_Order, string cate_Intro, string cate_OutLink, string cate_URL, string cate_icon, string cate_local, string cate_Secret)
        {
            RunSql("INSERT INTO blog_Category (cate_Name, cate_Order, cate_Intro, cate_OutLink,cate_URL, cate_icon, cate_local, cate_Secret) VALUES('" + SqlStr(cate_Name) + "', '" + SqlStr(cate_Order) + "', '" + SqlStr(cate_Intro) + "', '" + SqlStr(cate_OutLink) + "','" + SqlStr(cate_URL) + "', '" + SqlStr(cate_icon) + "', '" + SqlStr(cate_local) + "', '" + SqlStr(cate_Secret) + "')");
        }
        #endregion

        #endregion

        /// <summary>
        /// Doubles each single quote so the value can sit inside '...' in SQL, so O'Neil becomes
        /// O''Neil. Null stays null, and string concatenation then adds it as empty text.
        /// </summary>
        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the parsed int as text, or "0" when parsing fails. For example, "7x" gives "0"
        /// and " 42 " gives "42".
        /// </summary>
        private static string SqlNum(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "0";
        }
    }
}
