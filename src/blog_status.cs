using System.Data;

namespace ALLATRO.DB
{
    /// <summary>
    /// 状态数据处理类
    /// </summary>
    public class blog_status : SqlDataBase
    {
        /// <summary>
        /// 查询状态列表信息
        /// </summary>
        /// <returns></returns>
        public DataView Status_List()
        {
            // Rows are ordered by stat_id, so the list keeps creation order.
            return GetDv("SELECT * FROM blog_status order by stat_id");
        }
        /// <summary>
        /// 查询指定等级信息
        /// </summary>
        /// <param name="stat_id"></param>
        /// <returns></returns>
        public DataView Status_List(string stat_id)
        {
            return GetDv("SELECT * FROM blog_status where stat_id=?", stat_id);
        }
        /// <summary>
        /// 查询指定等级信息
        /// </summary>
        /// <param name="mem_name">用户名</param>
        /// <returns></returns>
        public DataView Status_SELECT(string mem_name)
        {
            // The lookup goes through the V_blog_Member view by member name. An unknown name gives
            // an empty view.
            return GetDv("SELECT stat_Code,stat_attSize,stat_attType FROM V_blog_Member where mem_Name=?", mem_name);
        }

        /// <summary>
        /// 等级名判断
        /// </summary>
        /// <param name="stat_name"></param>
        /// <returns></returns>
        public string Status_Code(string stat_name)
        {
            return RunSqlReturn("SELECT stat_Code FROM blog_status where stat_name=?", stat_name);
        }
        /// <summary>
        /// 添加新状态
        /// </summary>
        /// <param name="stat_name"></param>
        /// <param name="stat_title"></param>
        public void Status_INSERT(string stat_name, string stat_title)
        {
            // Only name and title are set. The code, attachment size and attachment type take the
            // table defaults.
            RunSql("INSERT INTO blog_status (stat_name,stat_title) VALUES (?,?)", stat_name, stat_title);
        }
        /// <summary>
        /// 删除指定状态
        /// </summary>
        /// <param name="stat_id"></param>
        public void Status_DELETE(string stat_id)
        {
            RunSql("DELETE FROM blog_status where stat_id=?", stat_id);
        }
        /// <summary>
        /// 修改指定状态
        /// </summary>
        /// <param name="stat_id"></param>
        /// <param name="stat_name"></param>
        /// <param name="stat_title"></param>
        public void Status_UPDATE(string stat_id, string stat_name, string stat_title)
        {
            // This overload changes name and title only. The five-argument overload changes title,
            // code and attachment settings but never the name.
            RunSql("UPDATE blog_status SET stat_name = ?, stat_title = ? where stat_id=?", stat_name, stat_title, stat_id);
        }
        /// <summary>
        /// 修改指定状态
        /// </summary>
        /// <param name="stat_id"></param>
        /// <param name="stat_title"></param>
        /// <param name="stat_Code"></param>
        /// <param name="stat_attSize"></param>
        /// <param name="stat_attType"></param>
        public void Status_UPDATE(string stat_id, string stat_title, string stat_Code, string stat_attSize, string stat_attType)
        {
            // Arguments must stay in placeholder order, with stat_id last for the WHERE.
            RunSql("UPDATE blog_status SET stat_title = ?,stat_Code = ?,stat_attSize = ?,stat_attType = ?  where stat_id=?", stat_title, stat_Code, stat_attSize, stat_attType, stat_id);
        }
    }
}
