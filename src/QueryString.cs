/*
 * Reads the current request through HttpContext.Current: the requested file's name, and the
 * C_Year, C_Month and C_Day query values, each of which is null when the query string lacks it.
 */
using System.Web;

namespace ALLATRO.COMP
{
    /// <summary>
    /// 当前请求的地址与参数
    /// </summary>
    public class QueryString
    {
        /// <summary>
        /// The file name of the current request, for example "default.aspx".
        /// </summary>
        public static string strHttp
        {
            // GetFileName keeps only what follows the last slash of the path.
            get { return VirtualPathUtility.GetFileName(HttpContext.Current.Request.FilePath); }
        }

        public static string GetC_Year
        {
            get { return HttpContext.Current.Request.QueryString["C_Year"]; }
        }

        public static string GetC_Month
        {
            get { return HttpContext.Current.Request.QueryString["C_Month"]; }
        }

        public static string GetC_Day
        {
            get { return HttpContext.Current.Request.QueryString["C_Day"]; }
        }
    }
}
