/*
 * Stores and edits the list of spam words in the blog_spam table, one spam_name per row, through
 * SqlDataBase's query helpers. SqlStr escapes quotes in text values, and SqlNum forces IDs to
 * integers, as in the category class.
 */
using System;
using System.Data;

namespace ALLATRO.DB
{
    public class blog_spam : SqlDataBase
    {

        #region 垃圾词汇表

        public DataView Spam_List()
        {
            // Newest entries come first, ordered by spam_id.
            return GetDv("SELECT * FROM blog_spam order by spam_id desc");
        }

        #region 新增数据
        public void Spam_INSERT(string SpamName)
        {
            RunSql("INSERT INTO blog_spam (spam_name) VALUES ('" + SqlStr(SpamName) + "')");
        }
        #endregion

        #region 删除数据
        public void Spam_DELETE(string spam_id)
        {
            // A non-numeric spam_id becomes 0 in the WHERE clause.
            RunSql("DELETE FROM blog_spam where spam_id=" + SqlNum(spam_id) + "");
        }
        #endregion

        #region 更新数据
        public void Spam_UPDATE(string spam_id, string SpamName)
        {
            RunSql("UPDATE blog_spam SET spam_name = '" + SqlStr(SpamName) + "' where spam_id=" + SqlNum(spam_id) + "");
        }
        #endregion
        #endregion

        private static string SqlStr(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string SqlNum(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "0";
        }
    }
}
