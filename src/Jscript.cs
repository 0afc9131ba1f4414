/*
 * Writes short inline scripts into the current response: an alert, a history jump or a redirect,
 * each built as text and wrapped in one script tag by Write.
 */
using System.Web;

namespace ALLATRO.COMP
{
    /// <summary>
    /// 向当前页面输出脚本
    /// </summary>
    public class Jscript
    {
        public static void Alert(string message)
        {
            Write("alert('" + message + "');");
        }

        public static void GoHistory(int value)
        {
            Write("history.go(" + value + ");");
        }

        public static void JavaScriptLocationHref(string url)
        {
            Write("location.href='" + url + "';");
        }

        private static void Write(string script)
        {
            HttpContext.Current.Response.Write("<script type=\"text/javascript\">" + script + "</script>");
        }
    }
}
