/*
 * Queries and changes the blog_Trackback table through the SqlDataBase helpers, reading it both as
 * trackback entries joined to their posts and as link entries.
 */
using System.Data;


namespace ALLATRO.DB
{
    /// <summary>
    /// blog友情连接 数据库操作集
    /// </summary>
    public class blog_Trackback : SqlDataBase
    {

        /// <summary>
        /// 返回引用通告列表
        /// </summary>
        /// <returns></returns>
        public DataView Trackback_List()
        {
            // The join keeps only entries whose blog_ID matches an existing post, newest first.
            return GetDv("SELECT tb_ID,tb_Intro,tb_Site,tb_PostTime,tb_Title,blog_ID,tb_URL,C.log_Title FROM blog_Content C,blog_Trackback T WHERE T.blog_ID=C.log_ID ORDER BY tb_PostTime desc");
        }

        /// <summary>
        /// 返回友情链接列表
        /// </summary>
        /// <returns></returns>
        public DataView Trackback_Select()
        {
            // Only visible links are returned, main links ahead of the rest, then ordered by
            // link_Order.
            return GetDv("SELECT link_ID,link_Name,link_URL,link_Image,link_Order,link_IsMain FROM blog_Trackback where Link_IsShow=1 order by link_IsMain DESC, link_Order");
        }

        /// <summary>
        /// 友情连接表插入
        /// </summary>
        public void Trackback_INSERT(string link_Name,string link_URL,string link_Image,string link_Order)
        {
            // Values bind by position to the four columns in the order listed.
            RunSql("INSERT INTO blog_Trackback (link_Name, link_URL, link_Image, link_Order) VALUES (?,?,?,?)", link_Name, link_URL, link_Image, link_Order);

        }

        /// <summary>
        /// 友情连接表删除
        /// </summary>
        public void Trackback_DELETE(string tb_ID)
        {

            RunSql("DELETE FROM blog_Trackback where tb_ID=?", tb_ID);

        }

    }
}
