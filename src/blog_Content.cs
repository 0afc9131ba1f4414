/*
 * Reads and writes blog posts through the SqlDataBase helpers. Lists and single posts come from
 * the V_blog_Content view, while counts, neighbours and changes use the blog_Content table.
 * GetContentList builds a paged SELECT from caller-supplied SQL fragments; the other members pass
 * ids and field values as positional parameters. Creating or editing a post first resolves its
 * comma-separated tags through blog_tag and stores them as a string of braced Tag_List results.
 * Publishing a non-draft post also raises member, blog and category counters and the
 * application-wide blog_LogNums value.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;

namespace ALLATRO.DB
{
    /// <summary>
    /// blog 日志操作集
    /// </summary>
    public class blog_Content : SqlDataBase
    {

        blog_tag Blog_tag = new blog_tag();
        blog_Smilies Blog_Smilies = new blog_Smilies();


        /// <summary>
         /// 通过SQL语句查询出相关日志
         /// 
         /// </summary>
         /// <returns>DataView</returns>
        public DataView GetContentList(string SearchCondition, string OrderList, string PageSize, string PageIndex,string ViewType)
        {

            string strWhere ;

             string strAnd ;

            string columnList;

             // An empty page size falls back to ten; PageIndex has no default, so a non-numeric
             // value makes Convert.ToInt32 throw.
             if (PageSize == "") PageSize = "10";

             int pageSize = Convert.ToInt32(PageSize);

             // Rows to skip before the requested page: PageIndex 3 with pageSize 10 gives startPos
             // 20.
             int startPos = (Convert.ToInt32(PageIndex) - 1) * pageSize;


            // ViewType 1 selects list columns only; any other value adds the intro, body, editing
            // flags and tag columns.
            if (ViewType == "1") columnList = "log_ID,log_CateID,log_Author,log_Title,log_PostTime,log_IsShow,log_CommNums,log_QuoteNums,log_ViewNums,log_IsTop,cate_Secret,cate_icon,cate_Intro,cate_Name";
            else columnList = "log_ID,log_CateID,log_Author,log_Title,log_PostTime,log_IsShow,log_CommNums,log_QuoteNums,log_ViewNums,log_IsTop,log_Intro,log_Content,log_edittype,log_DisComment,log_ubbFlags,log_tag,cate_Secret,cate_icon,cate_Intro,cate_Name";

            // strWhere opens a clause for queries that have none, and strAnd extends the id filter
            // used on later pages; both carry the same condition and ordering.
            if (SearchCondition != "")
             {
                  strWhere = "WHERE " + SearchCondition;
                  strAnd = "AND " + SearchCondition;
              }
            else
             {
                  strWhere = "";
                  strAnd = "";
             }

             if (OrderList != "")
             {
                  strWhere = strWhere + " ORDER BY " + OrderList + " ";
                 strAnd = strAnd + " ORDER BY " + OrderList + " ";
              }

             // For page 3 of 10 this asks for the top 10 rows whose log_ID is below the smallest
             // id among the first 20 matching rows, so pages follow on from one another only when
             // OrderList sorts log_ID downward.
             if (Convert.ToInt32(PageIndex) > 1)
             {
                return GetDv("SELECT TOP " + pageSize + " " + columnList + " FROM V_blog_Content" +
                   "\t WHERE (log_ID < (SELECT Min(log_ID) FROM (SELECT TOP " + startPos + " log_ID FROM V_blog_Content  " + strWhere + ") AS T)) " + strAnd + "");
             }
            else
             {
               // Page 1, or any index below it, needs no skipping and simply takes the first
               // pageSize rows.
               return GetDv("SELECT TOP " + pageSize + " " + columnList + " FROM V_blog_Content " + strWhere + "");
             }
         }

        /// <summary>
        /// 日志首页分页
        /// </summary>
        /// <returns></returns>
        public string DataList_Count(string SQL, string blogPerPage)
        {
            int perPage;
            // A page size that is not an integer returns an empty string without querying.
            if (!int.TryParse(blogPerPage, out perPage)) return "";

            if (SQL != "")
            {
                // Int drops the fraction, so 25 matching posts at 10 per page yield 2, the number
                // of full pages.
                return RunSqlReturn("SELECT int(count(log_id)/" + perPage + ".0) FROM blog_Content where " + SQL + "");
            }
            else
                return RunSqlReturn("SELECT int(count(log_id)/" + perPage + ".0) FROM blog_Content");
        }



        /// <summary>
        /// 通过SQL语句查询出相关日志
        /// </summary>
        /// <param name="id">日志ID</param>
        /// <returns></returns>
        public DataView Content_Info(string id)
        {
            // The id is the single positional argument, so this call resolves to the params
            // overload of GetDv.
            return GetDv("SELECT top 1 log_ID,log_CateID,log_title,Log_IsShow,log_ViewNums,log_Author,log_comorder,log_DisComment,log_Content,log_PostTime,log_edittype,log_ubbFlags,log_CommNums,log_QuoteNums,log_weather,log_level,log_Modify,log_FromUrl,log_From,log_tag,cate_icon,cate_Name,log_Intro,log_IsTop FROM V_blog_Content WHERE log_ID=?", id);
        }

        /// <summary>
        /// 日志查看一次浏览加1
        /// </summary>
        /// <param name="id"></param>
        public void Content_ViewNums(string id)
        {

            RunSql("UPDATE blog_Content SET log_ViewNums = log_ViewNums + 1 WHERE log_ID=?", id);
        }

        /// <summary>
        /// 日志上一篇
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string Post_Info_Previous(string id)
        {
            // Returns the nearest smaller id; with no earlier post, Max yields NULL, which
            // RunSqlReturn turns into an empty string.
            return RunSqlReturn("SELECT Max(log_ID ) FROM blog_Content where log_ID<?", id);
        }
        /// <summary>
        /// 日志下一篇
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string Post_Info_Next(string id)
        {
            // Mirror of Post_Info_Previous: the nearest larger id, or an empty string after the
            // last post.
            return RunSqlReturn("SELECT Min(log_ID ) FROM blog_Content where log_ID>?", id);
        }

        /// <summary>
        /// 新建日志实现
        /// </summary>
        /// <returns></returns>
        public void logcomm(string log_CateID, string log_Title, string log_Intro, string log_Author, string log_From, string log_FromUrl, string log_Quote, string log_Content, string StrPubTime, string log_comorder, string log_DisComment, string log_IsTop, string log_edittype, string log_IsShow, string log_weather, string log_level, string log_ubbFlags, string log_IsDraft, string log_tag)
        {
            // An empty log_tag still splits into one empty tag, which goes through the same
            // lookup.
            string[] tags = log_tag.Split(new Char[] { ',' });

            log_tag = "";
            for (int i = 0; i < tags.Length; i++)
            {

                // A non-empty Tag_List result counts as an existing tag; the lookup is repeated
                // after the update or insert, and its result is wrapped in braces, so tags a,b
                // give {x}{y} from the two lookups.
                if (Blog_tag.Tag_List(tags[i]) != "")
                {
                    Blog_tag.Tag_UPDATE(tags[i]);
                }
                else
                {
                    Blog_tag.Tag_INSERT(tags[i]);
                }
                log_tag = log_tag + "{" + Blog_tag.Tag_List(tags[i]) + "}";
            }


            // The 19 values are bound by position, so their order must match the column list.
            RunSql("INSERT INTO blog_Content (log_CateID, log_Title, log_Intro, log_Author, log_From, log_FromUrl, log_Quote, log_Content,log_PostTime,log_comorder,log_DisComment,log_IsTop, log_edittype,log_IsShow, log_weather, log_level, log_ubbFlags, log_IsDraft, log_tag)" +
            " VALUES (?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)", log_CateID, log_Title, log_Intro, log_Author, log_From, log_FromUrl, log_Quote, log_Content, StrPubTime, log_comorder, log_DisComment, log_IsTop, log_edittype, log_IsShow, log_weather, log_level, log_ubbFlags, log_IsDraft, log_tag);
                // Only posts with IsDraft 0 touch the counters; each update runs on its own
                // connection after the insert is already stored.
                if (log_IsDraft == "0")
                {
                    RunSql("UPDATE blog_Member SET mem_PostLogs = mem_PostLogs + 1 WHERE mem_Name=?", log_Author);
                    RunSql("UPDATE blog_Info SET blog_LogNums=blog_LogNums+1");
                    RunSql("UPDATE blog_Category SET cate_count=cate_count+1 where Cate_ID=?", log_CateID);

                    //更新应用程序缓存记录数
                    HttpContext.Current.Application["blog_LogNums"] = Convert.ToInt32(HttpContext.Current.Application["blog_LogNums"]) + 1;
                }

        }


        /// <summary>
        /// 编辑日志实现
        /// </summary>
        /// <returns></returns>
        public void logcommUP(string log_ID, string log_CateID, string log_Title, string log_Intro, string log_Author, string log_From, string log_FromUrl, string log_Quote, string log_Content, string PubTime, string log_comorder, string log_DisComment, string log_IsTop, string log_edittype, string log_IsShow, string log_weather, string log_level, string log_ubbFlags, string log_IsDraft, string log_tag)
        {

            // Tags are resolved exactly as in logcomm; unlike logcomm, no member, blog or category
            // counters change here.
            string[] tags = log_tag.Split(new Char[] { ',' });

            log_tag = "";
            for (int i = 0; i < tags.Length; i++)
            {

                if (Blog_tag.Tag_List(tags[i]) != "")
                {
                    Blog_tag.Tag_UPDATE(tags[i]);
                }
                else
                {
                    Blog_tag.Tag_INSERT(tags[i]);
                }
                log_tag = log_tag + "{" + Blog_tag.Tag_List(tags[i]) + "}";
            }


            // log_ID comes last because its ? sits in the WHERE clause after the 19 SET
            // placeholders.
            RunSql("UPDATE blog_Content SET log_CateID=?, log_Title=?, log_Intro=?, log_Author=?, log_From=?, log_FromUrl=?, log_Quote=?, log_Content=?,log_PostTime=?, log_comorder=?,log_DisComment=?,log_IsTop=?, log_edittype=?, log_IsShow=?, log_weather=?, log_level=?, log_ubbFlags=?, log_IsDraft= ?, log_tag=? where log_ID=?", log_CateID, log_Title, log_Intro, log_Author, log_From, log_FromUrl, log_Quote, log_Content, PubTime, log_comorder, log_DisComment, log_IsTop, log_edittype, log_IsShow, log_weather, log_level, log_ubbFlags, log_IsDraft, log_tag, log_ID);
        }



        /// <summary>
        /// 日志转移
        /// </summary>
        public void source_target(string source, string target)
        {
            //修改日志类
            RunSql("UPDATE blog_Content SET log_CateID=? where log_CateID=? ", target, source);
        }

        /// <summary>
        /// 日志删除
        /// </summary>
        public void Con_DELETE(string log_ID)
        {
            // The post row is deleted first, then its comments, matched by blog_ID, in a separate
            // statement.
            RunSql("DELETE FROM blog_Content where log_ID=?", log_ID);
            //删除评论
            RunSql("DELETE FROM blog_Comment where blog_ID=?", log_ID);
        }

     }
}
