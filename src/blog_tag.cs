/*
 * Stores tags with their use counts, and turns {tag_id} markers in text into tag links or into
 * comma-joined tag names. TagStr loads the whole tag list on each call, replaces the markers one
 * tag at a time, and then drops the final character.
 */
using System.Data;

namespace ALLATRO.DB
{
    /// <summary>
    /// 标签数据处理类
    /// </summary>
    public class blog_tag : SqlDataBase
    {
        /// <summary>
        /// 查询标签列表信息
        /// </summary>
        /// <returns></returns>
        public DataView Tag_List()
        {
            return GetDv("SELECT * FROM blog_tag order by tag_id desc");
        }
        /// <summary>
        /// 查询标签是否存在
        /// </summary>
        /// <param name="tag_name">标签名</param>
        /// <returns></returns>
        public string Tag_List(string tag_name)
        {
            // The value comes from SELECT *, so it depends on the table's first column and on what
            // RunSqlReturn returns when no row matches.
            return RunSqlReturn("SELECT * FROM blog_tag where tag_name=?", tag_name);
        }

        /// <summary>
        /// 添加新标签
        /// </summary>
        /// <param name="TagName"></param>
        public void Tag_INSERT(string TagName)
        {
            // No check for an existing name is made here; tag_count starts at the table default.
            RunSql("INSERT INTO blog_tag (tag_name) VALUES (?)", TagName);
        }
        /// <summary>
        /// 删除指定标签
        /// </summary>
        /// <param name="TagID"></param>
        public void Tag_DELETE(string TagID)
        {
            RunSql("DELETE FROM blog_tag where tag_id=?", TagID);
        }
        /// <summary>
        /// 修改指定标签
        /// </summary>
        /// <param name="TagID"></param>
        /// <param name="TagName"></param>
        /// <param name="Tag_Count"></param>
        public void Tag_UPDATE(string TagID, string TagName, string Tag_Count)
        {
            RunSql("UPDATE blog_tag SET tag_name = ?, tag_count = ? where tag_id=?", TagName, Tag_Count, TagID);
        }
        /// <summary>
        /// Raises tag_count on every row with this exact name; an unknown name changes nothing.
        /// </summary>
        public void Tag_UPDATE(string TagName)
        {
            RunSql("UPDATE blog_tag SET tag_count = tag_count+1 where tag_name = ?", TagName);
        }
        /// <summary>
        /// 标签输出还原
        /// </summary>
        /// <param name="str">内容{id}</param>
        /// <param name="type">0转{id}1还原</param>
        /// <returns></returns>
        public string TagStr(string str, string type)
        {
            // Each call reads the whole tag table once and runs one Replace per tag, so markers
            // with no matching tag stay in the text.
            DataView dv = Tag_List();

            for (int i = 0; i < dv.Count; i++)
            {
                if (type == "0")
                {
                    // With type "0", each marker becomes a link carrying the HTML-encoded name and
                    // two trailing spaces.
                    str = str.Replace("{" + dv[i]["tag_id"].ToString() + "}", "<a href=\"default.aspx?tag=" + dv[i]["tag_id"].ToString() + "\">" + System.Web.HttpUtility.HtmlEncode(dv[i]["tag_name"].ToString()) + "</a>  ");
                }
                else
                {
                    // Any type other than "0" gives the plain name plus a comma: "{3}{5}" with
                    // tags 3 "a" and 5 "b" becomes "a,b,", and then "a,b".
                    str = str.Replace("{" + dv[i]["tag_id"].ToString() + "}", dv[i]["tag_name"].ToString() + ",");
                }
            }
            // Drops the last character whatever it is: the trailing comma, one of the two spaces
            // after the last link, or plain text. Math.Max keeps an empty string at length 0.
            str = str.Substring(0, System.Math.Max(0, str.Length - 1));
            return str;
        }
    }
}
