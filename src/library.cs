/*
 * Builds the HTML fragments for the blog's sidebar and home-page content blocks. Side_Module is
 * the entry point. It loads module rows through blog_module and sorts them into the sidebar string
 * and the top and bottom content strings. It then fills the $...$ placeholders in the sidebar by
 * calling Calendar, UserPanel, archive, CategoryList, info_code, NewComment and Bloglinks, each of
 * which returns an HTML string. Results are left in public string fields, so callers read them
 * after Side_Module returns. The other builders read request and user data through QueryString,
 * UsersInfo and HttpContext and can also be called on their own.
 */
using System;
using System.Data;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.Web.SessionState;

using ALLATRO.COMP;

namespace ALLATRO.DB
{
    public class library
    {
        #region Side_Module 生成侧栏内容
        /// <summary>
        /// Each library instance creates its own data objects, and the builders below query through
        /// them on every call.
        /// </summary>
        blog_module Blog_module = new blog_module();
        blog_Content Blog_Content = new blog_Content();
        /// <summary>
        /// These strings grow with += in Side_Module and are never cleared there, so a second call
        /// on the same instance appends the modules again.
        /// </summary>
        public string side_html_default = "";//侧栏默认主页
        public string side_html = "";//侧栏
        public string content_html_Top_default = "";
        public string content_html_Top = "";
        public string content_html_Bottom_default = "";
        public string content_html_Bottom = "";

        
        public void Side_Module()
        {
            DataView dv;
            // Filter "1" is passed only when the current page is default.aspx, compared without
            // case, so DEFAULT.ASPX also qualifies. Every other page gets "0".
            if (QueryString.strHttp.ToLower() == "default.aspx")//判断当前地址 
            {
                dv = Blog_module.module_Side_Category("1");
            }
            else
            {
                dv = Blog_module.module_Side_Category("0");
            }
            for (int i = 0; i < dv.Count; i++)
            {
                #region 生成侧栏模块
                // A sidebar row becomes a sidepanel div named Side_<name>. Its h4 title is written
                // only when title is non-empty, and HtmlCode is copied as it is, placeholders
                // included.
                if (dv[i]["type"].ToString() == "sidebar")
                {
                    side_html_default += "<div id=\"Side_" + dv[i]["name"].ToString() + "\" class=\"sidepanel\">";

                    if (dv[i]["title"].ToString().Length > 0)
                    {
                        side_html_default += "<h4 class=\"Ptitle\">" + dv[i]["title"].ToString() + "</h4>";

                    }
                    side_html_default += "<div class=\"Pcontent\">" + dv[i]["HtmlCode"].ToString() + "</div><div class=\"Pfoot\"></div></div>";
                }
                #endregion

                #region 生成默认主页模块
                // ContentList rows are skipped. A row with a negative SortID is added to the top
                // string, and every content row, including that one, is also added to the bottom
                // string, so it appears in both. SortID must parse as an int, or Convert.ToInt32
                // throws.
                if ((dv[i]["type"].ToString() == "content") && (dv[i]["name"].ToString() != "ContentList"))
                {
                    if (Convert.ToInt32(dv[i]["SortID"].ToString()) < 0)
                    {
                        content_html_Top_default = content_html_Top_default + "<div id=\"Content_" + dv[i]["name"].ToString() + "\" class=\"content-width\">" + dv[i]["HtmlCode"].ToString() + "</div>";
                    }
                    content_html_Bottom_default = content_html_Bottom_default + "<div id=\"Content_" + dv[i]["name"].ToString() + "\" class=\"content-width\">" + dv[i]["HtmlCode"].ToString() + "</div>";
                }
                #endregion
            }
            // Placeholders are replaced only after all modules are joined, so a token can sit in
            // any sidebar module. Each builder runs even when its token is absent.
            side_html_default = side_html_default.Replace("$calendar_code$", Calendar(QueryString.GetC_Year, QueryString.GetC_Month, QueryString.GetC_Day));
            side_html_default = side_html_default.Replace("$user_code$", UserPanel());
            side_html_default = side_html_default.Replace("$archive_code$", archive());
            side_html_default = side_html_default.Replace("$Category_code$", CategoryList(1));
            // info_code fills the statistics tokens from Application state.
            side_html_default = info_code(side_html_default);
            side_html_default = side_html_default.Replace("$comment_code$", NewComment());
            side_html_default = side_html_default.Replace("$Link_Code$", Bloglinks());

            //反检查
            side_html_default = StringUtil.UnCheckStr(side_html_default);
            // The content strings go through the same UnCheckStr pass as the sidebar before
            // callers read them.
            content_html_Top_default = StringUtil.UnCheckStr(content_html_Top_default);
            content_html_Bottom_default = StringUtil.UnCheckStr(content_html_Bottom_default);
        }
        #endregion

        #region 生成侧栏日历
        /// <summary>
        /// Renders a month grid that starts on the Sunday on or before the 1st. Missing year, month
        /// or day default to today, a missing day no later than the month's last day. Dates are
        /// built as "y-m-d" strings and parsed with the current culture.
        /// </summary>
        public string Calendar(string C_Year, string C_Month, string C_Day)
        {
            string C_html = "";//显示日历HTML

            //初始化日期
            if (C_Year == null)
            {
                C_Year = DateTime.Now.Year.ToString();
            }

            if (C_Month == null)
            {
                C_Month = DateTime.Now.Month.ToString();
            }

            string Click_Day = C_Day;//选中日期
            if (C_Day == null)
            {
                // When no day is given, today's day is used but capped by the month's length, so
                // viewing a 30-day month on the 31st picks day 30 and the date strings below stay
                // valid.
                C_Day = Math.Min(DateTime.Now.Day, DateTime.DaysInMonth(int.Parse(C_Year), int.Parse(C_Month))).ToString();
            }


            // Each neighbouring month is derived from the chosen day, and AddMonths clamps it: one
            // month back from the 31st of March is the last day of February, so Before_Month is 2.
            string Before_Year = Convert.ToDateTime("" + C_Year + "-" + C_Month + "-" + C_Day + "").AddMonths(-1).Year.ToString();//上一个月份年
            string Before_Month = Convert.ToDateTime("" + C_Year + "-" + C_Month + "-" + C_Day + "").AddMonths(-1).Month.ToString();//上一个月份月

            string Next_Year = Convert.ToDateTime("" + C_Year + "-" + C_Month + "-" + C_Day + "").AddMonths(1).Year.ToString();//下一个月份年
            string Next_Month = Convert.ToDateTime("" + C_Year + "-" + C_Month + "-" + C_Day + "").AddMonths(1).Month.ToString();//下一个月份月


            // The arrow links carry only C_Year and C_Month, so the day falls back to the default
            // again. The heading shows C_Year and C_Month as received.
            C_html = "<div id=\"Calendar_Body\"><div id=\"Calendar_Top\"><div id=\"LeftB\" onclick=\"location.href='default.aspx?C_Year=" + Before_Year + "&C_Month=" + Before_Month + "'\"></div><div id=\"RightB\" onclick=\"location.href='default.aspx?C_Year=" + Next_Year + "&C_Month=" + Next_Month + "'\"></div>" + C_Year + "年" + C_Month + "月</div>";
            C_html += "<div id=\"Calendar_week\"><ul class=\"Week_UL\"><li><font color=\"#FF0000\">日</font></li><li>一</li><li>二</li><li>三</li><li>四</li><li>五</li><li>六</li></ul></div>";

            // DayOfWeek counts Sunday as 0, so Lead_Days is the number of leading cells from the previous
            // month. If the 1st is a Wednesday, Lead_Days is 3 and the grid starts three days earlier.
            int Lead_Days = Convert.ToInt32(Convert.ToDateTime(C_Year + "-" + C_Month + "-1").DayOfWeek);//查询开始日期与星期几对应

            //查询起始日期
            string Cell_Date = Convert.ToDateTime(C_Year + " - " + C_Month + " - 1").AddDays(-Lead_Days).ToShortDateString();
            string End_Date = "";
            // Six rows of seven cells are needed when the leading cells plus the month's days pass
            // 35. A 31-day month whose 1st is a Friday gives 5 + 31 = 36, so End_Date is 42 days
            // after the first cell. A 28-day month starting on a Sunday fits in 35.
            if (DateTime.DaysInMonth(int.Parse(C_Year), int.Parse(C_Month)) + Lead_Days > 35)
            {
                //查询终止日期
                End_Date = Convert.ToDateTime(Cell_Date).AddDays(42).ToShortDateString();
            }
            else
            {
                //查询终止日期
                End_Date = Convert.ToDateTime(Cell_Date).AddDays(35).ToShortDateString();
            }


            //日记数量查询
            string Day_Titles = "";
            // Day_Posts and Day_Titles collect one cell's posts and are reset after each cell.
            // Week_Col counts the cells in the current row.
            int Day_Posts = 0;//当天日志数量
            int Week_Col = 0;//当天
            string Day_Class = "";//设置颜色

            //查询日志列表
            DataView dv = Blog_module.Content_Side_Calendar(Cell_Date, End_Date);

            C_html += "<div class=\"Calendar_Day\"><ul class=\"Day_UL\">";
            // Cell_Date stays a short date string so it can be compared as text with ToShortDateString
            // output. The loop stops before End_Date.
            while (Convert.ToDateTime(Cell_Date) < Convert.ToDateTime(End_Date))
            {
                // After seven cells the row is closed and a new Calendar_Day row is opened.
                if (Week_Col > 6)
                {
                    C_html += "</ul></div><div class=\"Calendar_Day\"><ul class=\"Day_UL\">";
                    Week_Col = 0;
                }
                // Every post in the range is checked for every cell by comparing short date
                // strings made with the same culture.
                for (int i = 0; i < dv.Count; i++)
                {
                    /*Cell_Date的格式 xxxx-xx-xx 但是log_PostTime的格式xxxx-x-xx 所以使用ToShortDateString()以统一格式 */
                    if (Convert.ToDateTime(dv[i]["log_PostTime"]).ToShortDateString() == Cell_Date)
                    {
                        Day_Posts = Day_Posts + 1;
                        // Hidden posts still count toward Day_Posts but show a placeholder instead
                        // of their title. Shown titles are HTML-attribute encoded.
                        if (dv[i]["log_IsShow"].ToString() == "1")
                            Day_Titles = Day_Titles + "&#13 - " + HttpUtility.HtmlAttributeEncode(dv[i]["log_title"].ToString());
                        else
                            Day_Titles += "&#13 - [隐藏日志]";
                    }
                }

                // The checks run in order and the first match wins, so today's cell gets the today
                // class even when it is also the clicked day.
                if (DateTime.Now.ToShortDateString() == Cell_Date)//当天
                    Day_Class = "class=\"today\"";
                else if (Convert.ToDateTime(Cell_Date).Month.ToString() != C_Month)//其他月份
                    Day_Class = "class=\"otherday\"";
                else if (Click_Day != null && Cell_Date == Convert.ToDateTime(C_Year + "-" + C_Month + "-" + Click_Day).ToShortDateString())//选中当天
                    Day_Class = "class=\"click\"";
                else if ((C_Year == DateTime.Now.Year.ToString()) && (C_Month == DateTime.Now.Month.ToString()) && (Convert.ToDateTime(Cell_Date).Day.ToString() == DateTime.Now.Day.ToString()))//选中当天
                    Day_Class = "class=\"DayD\"";
                else
                    Day_Class = "class=\"haveD\"";//当月

                // Only days that have posts get a link and a tooltip. The tooltip lists the
                // titles, separated by &#13 line breaks.
                if (Day_Titles != string.Empty)
                {
                    C_html += "<li class=\"DayA\"><a " + Day_Class + " href=\"default.aspx?C_Year=" + Convert.ToDateTime(Cell_Date).Year.ToString() + "&C_Month=" + Convert.ToDateTime(Cell_Date).Month.ToString() + "&C_Day=" + Convert.ToDateTime(Cell_Date).Day.ToString() + "\" title=\"当天共写了" + Day_Posts + "篇日志" + Day_Titles + "\">" + Convert.ToDateTime(Cell_Date).Day.ToString() + "</a></li>";
                }
                else
                {
                    C_html += "<li class=\"DayA\"><a " + Day_Class + ">" + Convert.ToDateTime(Cell_Date).Day.ToString() + "</a></li>";
                }

                // Advancing parses the string again, adds a day and formats it back to a short
                // date. The counters reset so the next cell starts empty.
                Cell_Date = Convert.ToDateTime(Cell_Date).AddDays(1).ToShortDateString();
                Day_Titles = "";
                Day_Posts = 0;
                Week_Col = Week_Col + 1;
            }
            C_html += "</ul></div></div>";

            return C_html;
        }
        #endregion

        #region 生成侧栏登录面板
        /// <summary>
        /// Builds the login panel from UsersInfo. Signed-in users get a greeting plus profile and
        /// logout links, and anyone else gets login and register links.
        /// </summary>
        public string UserPanel()
        {
            string user_html = "";
            string userlevel = "普通用户"; //当前账户权限

            if (UsersInfo.GetUserName != null) user_html += " <b>" + UsersInfo.GetUserName + "</b>，欢迎你!<br/>你的权限: " + userlevel + "<br/><br/>";

            // Both role checks read characters of GetUserCode. Character 10 equal to "1" adds the
            // control.aspx link, and a first pair of "11" adds the new-post link. Substring needs
            // the code to be at least 11 characters long, and it is read even when no user is
            // signed in.
            if (UsersInfo.GetUserCode.Substring(10, 1) == "1") user_html += "<a href=\"control.aspx\" class=\"sideA\" accesskey=\"3\" target=\"_blank\">系统管理</a>";

            if (UsersInfo.GetUserCode.Substring(0, 2) == "11") user_html += "<a href=\"blogpost.aspx\" class=\"sideA\" accesskey=\"N\">发表新日志</a>";//管理员

            // Drafts are counted by author name, with quotes doubled. With no user the name is
            // empty, and the draft link is added only for a signed-in user whose count is not "0".
            string drafts = Blog_Content.DataList_Count("log_IsDraft = 1 and log_Author='" + (UsersInfo.GetUserName ?? "").Replace("'", "''") + "'", "1");//草稿数量

            if (UsersInfo.GetUserName != null && drafts != "0") user_html = user_html + "<a href=\"default.aspx?distype=draft\" class=\"sideA\" accesskey=\"D\"><strong>编辑草稿 [" + drafts + "]</strong></a>";

            if (UsersInfo.GetUserName != null)
                user_html += "<a href=\"member.aspx?action=edit\" class=\"sideA\" accesskey=\"M\">修改个人资料</a><a href=\"login.aspx?action=logout\" class=\"sideA\" accesskey=\"Q\">退出系统</a>";
            else
                user_html += "<a href=\"login.aspx\" class=\"sideA\" accesskey=\"L\">登录</a><a href=\"register.aspx\" class=\"sideA\" accesskey=\"U\">用户注册</a>";

            return user_html;
        }
        #endregion

        #region 生成侧栏文章归档
        public string archive()
        {
            // Each archive row supplies the post count in column 0, the year in column 1 and the
            // month in column 2. A row with count 3 renders as "<year>年<month>月 [3]", linking to
            // that month's calendar view.
            DataView arc = Blog_module.Content_archive();
            string arcHtml = "";
            for (int i = 0; i < arc.Count; i++)
            {
                arcHtml = arcHtml + "<a class=\"sideA\" href=\"default.aspx?C_Year=" + arc[i][1].ToString() + "&amp;C_Month=" + arc[i][2].ToString() + "\" title=\"查看当前日期的日志\">" + arc[i][1].ToString() + "年" + arc[i][2].ToString() + "月 [" + arc[i][0].ToString() + "]</a>";
            }
            return arcHtml;
        }
        #endregion

        #region  生成侧栏日志分类
        public string CategoryList(int action)
        {
            // action 0 builds the top menu and action 1 the sidebar list; any other value returns
            // an empty string. Only rows whose column 9 is "0" or "1" are shown.
            DataView catelist = Blog_module.Category_CategoryList();

            string catehtml = "";
            //菜单样式
            if (action == 0)
            {
                catehtml = catehtml + "<div id=\"menu\"><div id=\"Left\"></div><div id=\"Right\"></div><ul><li class=\"menuL\"></li>";
                for (int i = 0; i < catelist.Count; i++)
                {
                    if (catelist[i][9].ToString() == "0" || catelist[i][9].ToString() == "1")
                    {
                        // The separator goes before every kept row except row 0, because the test
                        // uses the row index.
                        if (i > 0)
                            catehtml += "<li class=\"menuDiv\"></li>";

                        // Column 4 equal to "1" links straight to the URL in column 5; otherwise
                        // the link goes to default.aspx with the category ID from column 0. Column
                        // 3 becomes the title and column 1 the encoded link text.
                        if (catelist[i][4].ToString() == "1")//外部链接
                        {
                            catehtml = catehtml + "<li><a class=\"menuA\" href=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][5].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\">" + HttpUtility.HtmlEncode(catelist[i][1].ToString()) + "</a></li>";
                        }
                        else
                        {
                            catehtml = catehtml + "<li><a class=\"menuA\" href=\"default.aspx?cateID=" + HttpUtility.UrlEncode(catelist[i][0].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\">" + HttpUtility.HtmlEncode(catelist[i][1].ToString()) + "</a></li>";
                        }
                    }
                }
                catehtml += "<li class=\"menuR\"></li></ul></div>";
            }


            //边栏样式
            if (action == 1)
            {
                for (int i = 0; i < catelist.Count; i++)
                {
                    if (catelist[i][9].ToString() == "0" || catelist[i][9].ToString() == "1")
                    {
                        // The sidebar form adds the icon from column 6. Internal categories also
                        // show the count from column 7 and an RSS link to feed.aspx for that
                        // category, while external ones show neither.
                        if (catelist[i][4].ToString() == "1")
                        {
                            catehtml = catehtml + "<img src=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][6].ToString()) + "\" border=\"0\" style=\"margin:3px 4px -4px 0px;\" alt=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\"/><a class=\"CategoryA\" href=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][5].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\">" + HttpUtility.HtmlEncode(catelist[i][1].ToString()) + "</a><br/>";
                        }
                        else
                        {
                            catehtml = catehtml + "<img src=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][6].ToString()) + "\" border=\"0\" style=\"margin:3px 4px -4px 0px;\" alt=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\"/><a class=\"CategoryA\" href=\"default.aspx?cateID=" + HttpUtility.UrlEncode(catelist[i][0].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(catelist[i][3].ToString()) + "\">" + HttpUtility.HtmlEncode(catelist[i][1].ToString()) + " [" + HttpUtility.HtmlEncode(catelist[i][7].ToString()) + "]</a> <a href=\"feed.aspx?cateID=" + HttpUtility.UrlEncode(catelist[i][0].ToString()) + "\" title=\"订阅该分类内容\"><img src=\"images/rss.png\" border=\"0\" style=\"margin:3px 4px -1px 0px;\" alt=\"\"/></a><br/>";
                        }
                    }
                }
            }

            return catehtml;
        }
        #endregion

        #region 替换 数据统计代码
        public string info_code(string str)
        {
            // Each token is replaced by the matching Application value. Every key must be set
            // beforehand, since calling ToString on a missing entry throws. $blog_OnlineNums$ is
            // filled from user_sessions.
            str = str.Replace("$blog_LogNums$", HttpContext.Current.Application["blog_LogNums"].ToString());
            str = str.Replace("$blog_CommNums$", HttpContext.Current.Application["blog_CommNums"].ToString());
            str = str.Replace("$blog_TbCount$", HttpContext.Current.Application["blog_TbCount"].ToString());
            str = str.Replace("$blog_MessageNums$", HttpContext.Current.Application["blog_MessageNums"].ToString());
            str = str.Replace("$blog_MemNums$", HttpContext.Current.Application["blog_MemNums"].ToString());
            str = str.Replace("$blog_VisitNums$", HttpContext.Current.Application["blog_VisitNums"].ToString());
            str = str.Replace("$blog_OnlineNums$", HttpContext.Current.Application["user_sessions"].ToString());

            return str;
        }
        #endregion

        #region 生成侧栏最近评论
        public string NewComment()
        {
            DataView comm = Blog_module.Comment_New();
            string commhtml = "";
            for (int i = 0; i < comm.Count; i++)
            {
                // Each link points to the article ID in column 1. The tooltip joins column 2, " 于
                // ", column 4 and column 3 cut by GetSubString to 100, while the link text is
                // column 3 cut to 25.
                commhtml = commhtml + "<a class=\"sideA\" href=\"article.aspx?id=" + HttpUtility.UrlEncode(comm[i][1].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(comm[i][2].ToString()) + " 于 " + HttpUtility.HtmlAttributeEncode(comm[i][4].ToString()) + " 发表评论&#13;" + HttpUtility.HtmlAttributeEncode(StringUtil.GetSubString(comm[i][3].ToString(), 100)) + "\">" + HttpUtility.HtmlEncode(StringUtil.GetSubString(comm[i][3].ToString(), 25)) + "</a>";
            }
            return commhtml;
        }
        #endregion

        #region 生成侧栏链接
        public string Bloglinks()
        {
            DataView links = Blog_module.log_BlogLinks();
            string strLinks = "";
            for (int i = 0; i < links.Count; i++)
            {
                // An empty column 2 gives a text link named by column 0. Otherwise column 2 is the
                // image source, and the link shows only that image, followed by a space.
                if (links[i][2].ToString() == "")
                {
                    strLinks = strLinks + "<a class=\"sideA\" href=\"" +
                        HttpUtility.HtmlAttributeEncode(links[i][1].ToString()) + "\" target=\"_blank\" title=\"" +
                        HttpUtility.HtmlAttributeEncode(links[i][0].ToString()) + "\">" + HttpUtility.HtmlEncode(links[i][0].ToString()) + "</a>";

                }
                else
                {
                    strLinks = strLinks + "<a href=\"" +
                        HttpUtility.HtmlAttributeEncode(links[i][1].ToString()) + "\" target=\"_blank\" title=\"" +
                        HttpUtility.HtmlAttributeEncode(links[i][0].ToString()) + "\"><img src=\"" +
                        HttpUtility.HtmlAttributeEncode(links[i][2].ToString()) + "\" border=\"0\" alt=\"\"/></a> ";
                }
            }

            return strLinks;
        }
        #endregion
    }
}
