using System.Web.Security;

namespace ALLATRO.COMP
{
    /// <summary>
    /// 字符串处理
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// Trims the text and cuts it to maxLength, then doubles each ' so that the result can be
        /// spliced into a quoted SQL literal. Null gives "".
        /// </summary>
        public static string InputText(string text, int maxLength)
        {
            if (text == null) return "";
            text = text.Trim();
            if (text.Length > maxLength) text = text.Substring(0, maxLength);
            return text.Replace("'", "''");
        }

        /// <summary>
        /// The hex hash of the password in the given format, such as "MD5".
        /// </summary>
        public static string EncryptPassword(string password, string format)
        {
            return FormsAuthentication.HashPasswordForStoringInConfigFile(password, format);
        }

        /// <summary>
        /// Gives back the quotes that stored text keeps as &amp;#39; and &amp;#34;. Null gives "".
        /// </summary>
        public static string UnCheckStr(string str)
        {
            if (str == null) return "";
            return str.Replace("&#39;", "'").Replace("&#34;", "\"");
        }

        /// <summary>
        /// At most the first length characters of str.
        /// </summary>
        public static string GetSubString(string str, int length)
        {
            return str.Length > length ? str.Substring(0, length) : str;
        }
    }
}
