using System.Data;

namespace ALLATRO.DB
{
    /// <summary>
    /// 表情数据处理类
    /// </summary>
    public class blog_Smilies : SqlDataBase
    {
        /// <summary>
        /// 查询表情列表信息
        /// </summary>
        /// <returns></returns>
        public DataView Smilies_List()
        {
            // There is no ORDER BY, so rows come back in whatever order the database returns them.
            return GetDv("SELECT sm_ID,sm_Image,sm_Text FROM blog_Smilies");
        }
        /// <summary>
        /// 添加新表情
        /// </summary>
        /// <param name="sm_Image"></param>
        /// <param name="sm_Text"></param>
        public void Smilies_INSERT(string sm_Image, string sm_Text)
        {
            RunSql("INSERT INTO blog_Smilies (sm_Image, sm_Text) VALUES (?,?)", sm_Image, sm_Text);
        }
        /// <summary>
        /// 删除指定表情
        /// </summary>
        /// <param name="sm_ID">表情ID</param>
        public void Smilies_DELETE(string sm_ID)
        {
            RunSql("DELETE FROM blog_Smilies where sm_ID=?", sm_ID);
        }
        /// <summary>
        /// 修改指定表情
        /// </summary>
        /// <param name="sm_ID"></param>
        /// <param name="sm_Image"></param>
        /// <param name="sm_Text"></param>
        public void Smilies_UPDATE(string sm_ID, string sm_Image, string sm_Text)
        {
            // Arguments bind in placeholder order: image, then text, then sm_ID for the WHERE.
            RunSql("UPDATE blog_Smilies SET sm_Image = ?, sm_Text = ? where sm_ID=?", sm_Image, sm_Text, sm_ID);
        }
    }
}
