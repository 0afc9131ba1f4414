/*
 * Reads, pages, counts, adds, edits and deletes blog comments through the inherited GetDv, RunSql
 * and RunSqlReturn helpers, where the arguments after the SQL fill the ? placeholders in order.
 * The two unpaged list methods merge comments and trackbacks into one UNION ALL result ordered by
 * post time, mapping trackback columns onto the comment column names. The paged list reads the
 * V_blog_Comment view instead. postcomm inserts the row and then raises the comment counters on
 * the post, on the blog_Info row and, for a named user, on the member row.
 */
using System.Data;
using System.Web;
using System;
using ALLATRO.COMP;

namespace ALLATRO.DB
{
    /// <summary>
    /// 评论数据处理类
    /// </summary>
    public class blog_Comment : SqlDataBase
    {
        /// <summary>
        /// 查询评论
        /// </summary>
        /// <returns></returns>
        public DataView blog_Comment_list()
        {
            // UNION ALL takes its column names from the first SELECT, so trackback rows come back
            // under comm_ names: comm_ID is 0, tb_URL sits in comm_DisSM, tb_Site in comm_DisUBB,
            // tb_ID in comm_DisIMG, and the IP is a fixed string.
            return GetDv("SELECT comm_ID,comm_Content,comm_Author,comm_PostTime,comm_DisSM,comm_DisUBB,comm_DisIMG,comm_AutoURL,comm_PostIP,comm_AutoKEY FROM blog_Comment " +
                " UNION ALL SELECT 0,tb_Intro,tb_Title,tb_PostTime,tb_URL,tb_Site,tb_ID,0,'127.0.0.1',0 FROM blog_Trackback " +
                " ORDER BY comm_PostTime");
        }
        /// <summary>
        /// 查询指定日记的评论
        /// </summary>
        /// <param name="LogID"></param>
        /// <returns></returns>
        public DataView blog_Comment_list(string LogID)
        {
            // LogID is passed twice because each half of the union has its own blog_ID
            // placeholder, filled in order.
            return GetDv("SELECT comm_ID,comm_Content,comm_Author,comm_PostTime,comm_DisSM,comm_DisUBB,comm_DisIMG,comm_AutoURL,comm_PostIP,comm_AutoKEY FROM blog_Comment WHERE blog_ID=?" +
               " UNION ALL SELECT 0,tb_Intro,tb_Title,tb_PostTime,tb_URL,tb_Site,tb_ID,0,'127.0.0.1',0 FROM blog_Trackback WHERE blog_ID=?" +
               " ORDER BY comm_PostTime", LogID, LogID);
        }
        /// <summary>
        /// 查询指定评论
        /// </summary>
        /// <param name="SearchCondition"></param>
        /// <param name="OrderList"></param>
        /// <param name="PageSize"></param>
        /// <param name="PageIndex"></param>
        /// <returns></returns>
        public DataView blog_Comment_list(string SearchCondition, string OrderList, string PageSize, string PageIndex)
        {
            // strWhere serves the inner skip query and the first page, while strAnd extends the
            // outer WHERE that later pages already open.
            string strWhere, strAnd;
            if (PageSize == "") PageSize = "10";
            // nPageBegin is the number of rows on all earlier pages: PageIndex "3" with PageSize
            // "10" gives (3-1)*10 = 20. An empty PageSize falls back to "10", but an empty or
            // non-numeric PageIndex makes Convert.ToInt32 throw.
            int nPageBegin = (Convert.ToInt32(PageIndex) - 1) * Convert.ToInt32(PageSize);
            string strField;
            strField = "comm_ID,comm_Content,comm_Author,comm_PostTime,comm_DisSM,comm_DisUBB,comm_DisIMG,comm_AutoURL,comm_PostIP,comm_AutoKEY,blog_ID,blog_Title";
            // SearchCondition and OrderList go into the statement as raw SQL text, so they must
            // already be valid clause fragments.
            if (SearchCondition != "")
            {
                strWhere = "WHERE " + SearchCondition + "";
                strAnd = "AND " + SearchCondition + "";
            }
            else
            {
                strWhere = "";
                strAnd = "";
            }
            if (OrderList != "")
            {
                // The same ORDER BY is appended to both fragments, so the skipped rows and the
                // returned page are sorted alike.
                strWhere = strWhere + " ORDER BY " + OrderList + " ";
                strAnd = strAnd + " ORDER BY " + OrderList + " ";
            }
            // Later pages take the first nPageBegin comm_IDs under the same filter and order, then
            // keep the TOP PageSize rows whose comm_ID is below the smallest of those. This relies
            // on the order putting higher comm_ID values first: with OrderList "comm_ID DESC",
            // page 3 of 10 returns the ten IDs just below the lowest of the top twenty.
            if (Convert.ToInt32(PageIndex) > 1)
            {
                return GetDv("SELECT TOP " + PageSize + " " + strField + " FROM V_blog_Comment " +
                "	WHERE (comm_ID < (SELECT Min(comm_ID) FROM (SELECT TOP " + nPageBegin + " comm_ID FROM V_blog_Comment  " + strWhere + ") AS T)) " + strAnd + "");
            }
            else
            {
                // PageIndex 1, or any value of 1 or less, skips nothing and returns the first
                // PageSize rows.
                return GetDv("SELECT TOP " + PageSize + " " + strField + " FROM V_blog_Comment " + strWhere + "");
            }
        }
        /// <summary>
        /// 评论页数统计
        /// </summary>
        /// <returns></returns>
        public string Comment_Count(string blogcommpage)
        {
            // The .0 suffix forces a non-integer division, and int() keeps the whole part. For
            // example, 25 comments at blogcommpage "10" gives int(2.5) = 2, the number of full
            // pages. Trackbacks are not counted here.
            return RunSqlReturn("SELECT int(count(comm_id)/" + blogcommpage + ".0) FROM blog_Comment");
        }
        /// <summary>
        /// 评论页数统计
        /// </summary>
        /// <param name="LogID">日记ID</param>
        /// <returns></returns>
        public string Comment_Count(string LogID, string blogcommpage)
        {
            // Uses the same calculation restricted to one post's comments; blogcommpage is joined
            // into the text, and only LogID is bound.
            return RunSqlReturn("SELECT int(count(comm_id)/" + blogcommpage + ".0)  FROM blog_Comment WHERE blog_ID=?", LogID);
        }
        /// <summary>
        /// 发表评论
        /// </summary>
        /// <param name="post_logID"></param>
        /// <param name="post_Message"></param>
        public void postcomm(string post_logID, string post_Message, string username, string post_DisSM, string post_DisUBB, string post_disImg, string post_DisURL, string getIP, string post_DisKEY)
        {
            username = ALLATRO.COMP.StringUtil.InputText(username, 10);
            // InputText has already doubled the quotes in username, so it stays a literal.
            RunSql("INSERT INTO blog_Comment(blog_ID,comm_Content,comm_Author,comm_DisSM,comm_DisUBB,comm_DisIMG,comm_AutoURL,comm_PostIP,comm_AutoKEY) " +
                "VALUES (?,?,'" + username + "',?,?,?,?,?,?)", post_logID, post_Message, post_DisSM, post_DisUBB, post_disImg,
                post_DisURL, getIP, post_DisKEY);
            // The post's count, its last comment time, the blog-wide count and the member's count
            // are raised in separate statements after the insert. blog_Info_ReTatol recounts
            // blog_CommNums and mem_PostComms from the table, but not log_CommNums or
            // log_CommTime.
            RunSql("update blog_Content set log_CommNums=log_CommNums+1 where log_ID=?", post_logID);
            // DateTime.Now.ToString() follows the server's culture format, and the # signs mark it
            // as an Access date literal.
            RunSql("update blog_Content set log_CommTime=#" + System.DateTime.Now.ToString() + "# where log_ID=?", post_logID);
            RunSql("update blog_Info set blog_CommNums=blog_CommNums+1");
            // The member counter changes only when UsersInfo.GetUserName is not null, and it
            // matches by mem_Name.
            if (UsersInfo.GetUserName != null)
                RunSql("update blog_Member set mem_PostComms=mem_PostComms+1 where mem_Name=?", UsersInfo.GetUserName);
        }
        /// <summary>
        /// 指定评论修改
        /// </summary>
        /// <param name="comm_ID">评论ID</param>
        /// <param name="commContent">评论内容</param>
        public void comm_UPDATE(string comm_ID, string commContent)
        {
            // Only the text changes; the author, time and flags stay as posted.
            RunSql("UPDATE blog_Comment SET comm_Content=? where comm_ID=?", commContent, comm_ID);
        }
        /// <summary>
        /// 指定评论删除
        /// </summary>
        /// <param name="comm_ID"></param>
        public void comm_DELETE(string comm_ID)
        {
            // log_CommNums, blog_CommNums and mem_PostComms are left unchanged here.
            // blog_Info_ReTatol brings the last two back in line with the table.
            RunSql("DELETE FROM blog_Comment where comm_ID=?", comm_ID);
        }
    }
}
