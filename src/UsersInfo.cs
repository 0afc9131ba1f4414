using System.Web;
using ALLATRO.DB;

namespace ALLATRO.COMP
{
    /// <summary>
    /// 当前访问者
    /// </summary>
    public class UsersInfo
    {
        /// <summary>
        /// The "username" cookie that the login sets, URL-decoded; null when absent.
        /// </summary>
        public static string GetUserName
        {
            get
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies["username"];
                return cookie == null ? null : HttpUtility.UrlDecode(cookie.Value);
            }
        }

        /// <summary>
        /// The "usercode" cookie that the login sets from stat_Code; without it, the code of the
        /// Guest status.
        /// </summary>
        public static string GetUserCode
        {
            get
            {
                HttpCookie cookie = HttpContext.Current.Request.Cookies["usercode"];
                return cookie == null ? new blog_status().Status_Code("Guest") : cookie.Value;
            }
        }
    }
}
