/*
 * Serves the page modules and plugins in blog_module, the blog_Info settings row, and the sidebar
 * calendar, archive, category, recent-comment and link lists. The module methods build their SQL
 * by joining the given strings into the statement, with text values inside single quotes and id as
 * a bare number. blog_Info returns its columns in a fixed order, and UPApplication copies them by
 * position into application state, so the two must change together. blog_Info_ReTatol rebuilds the
 * stored totals from the base tables.
 */
using System.Data;
using System.Web;

namespace ALLATRO.DB
{
    /// <summary>
    /// 模板数据处理类
    /// </summary>
    public class blog_module : SqlDataBase
    {
        /// <summary>
        /// 查询模块信息
        /// </summary>
        /// <returns>模块信息表</returns>
        public DataView module_Select()
        {
            // Modules are sorted by type, highest first, then by SortID within each type.
            return GetDv("SELECT * FROM blog_module ORDER BY type DESC, SortID");
        }
        /// <summary>
        /// 获取插件信息
        /// </summary>
        /// <returns></returns>
        public DataView module_Select_Plugins()
        {
            // Plugins are the rows with a non-empty InstallFolder. Rows whose InstallFolder is
            // NULL also fail the <>'' test and are left out.
            return GetDv("SELECT * FROM blog_module where InstallFolder<>''  ORDER BY type DESC, SortID");
        }
        /// <summary>
        /// 查询指定模块信息
        /// </summary>
        /// <param name="id">指定模块ID</param>
        /// <returns></returns>
        public DataView module_Select(string id)
        {
            // id is joined without quotes, so it must be a numeric string. An empty id leaves
            // "where id=" and the statement fails.
            return GetDv("SELECT * FROM blog_module  where id=" + id + "");
        }
        /// <summary>
        /// 删除指定模块
        /// </summary>
        /// <param name="id">指定模块ID</param>
        public void module_DELETE(string id)
        {
            // No check is made that the id exists; an unknown id deletes nothing.
            RunSql("DELETE FROM blog_module where id=" + id + "");
        }
        /// <summary>
        /// 指定模块更新
        /// </summary>
        /// <param name="id">指定模块ID</param>
        /// <param name="name"></param>
        /// <param name="title"></param>
        /// <param name="type"></param>
        /// <param name="IsHidden"></param>
        /// <param name="IndexOnly"></param>
        /// <param name="SortID"></param>
        public void module_UPDATE(string id, string name, string title, string type, string IsHidden, string IndexOnly, string SortID)
        {
            // All six columns are rewritten at once, so callers must pass the current value of any
            // field they do not mean to change. Each value goes in as a quoted literal, and id
            // goes in bare.
            RunSql("UPDATE blog_module SET name = '" + name + "', title =  '" + title + "', type =  '" + type + "', IsHidden =  '" + IsHidden + "', IndexOnly =  '" + IndexOnly + "', SortID =  '" + SortID + "' where id=" + id + "");
        }
        /// <summary>
        /// 指定模块更新
        /// </summary>
        /// <param name="id">指定模块ID</param>
        /// <param name="HtmlCode"></param>
        public void module_UPDATE(string id, string HtmlCode)
        {
            // Replaces only the stored HTML of one module; its placement and flags are unchanged.
            RunSql("UPDATE blog_module SET HtmlCode = '" + HtmlCode + "' where id=" + id + "");
        }
        /// <summary>
        /// 添加新模块
        /// </summary>
        /// <param name="name"></param>
        /// <param name="title"></param>
        /// <param name="type"></param>
        /// <param name="SortID"></param>
        /// <param name="HtmlCode"></param>
        /// <param name="PluginPath"></param>
        /// <param name="IsInstall"></param>
        /// <param name="InstallFolder"></param>
        /// <param name="ConfigPath"></param>
        /// <param name="SettingXML"></param>
        public void module_INSERT(string name, string title, string type, string SortID, string HtmlCode, string PluginPath, string IsInstall, string InstallFolder, string ConfigPath, string SettingXML, string CateID)
        {
            // This overload fills every plugin column, including PluginPath, ConfigPath,
            // SettingXML and CateID, all as quoted literals.
            RunSql("INSERT INTO blog_module (name, title, type, SortID,HtmlCode,PluginPath,IsInstall,InstallFolder,ConfigPath,SettingXML,CateID) VALUES ('" + name + "', '" + title + "', '" + type + "', '" + SortID + "','" + HtmlCode + "','" + PluginPath + "','" + IsInstall + "','" + InstallFolder + "','" + ConfigPath + "','" + SettingXML + "','" + CateID + "')");
        }
        /// <summary>
        /// 添加新模块
        /// </summary>
        /// <param name="name"></param>
        /// <param name="title"></param>
        /// <param name="type"></param>
        /// <param name="SortID"></param>
        /// <param name="HtmlCode"></param>
        /// <param name="InstallFolder"></param>
        public void module_INSERT(string name, string title, string type, string SortID, string HtmlCode, string InstallFolder)
        {
            // Columns not listed, such as PluginPath and IsHidden, take whatever defaults the
            // table defines.
            RunSql("INSERT INTO blog_module (name, title, type, SortID,HtmlCode,InstallFolder) VALUES ('" + name + "', '" + title + "', '" + type + "', '" + SortID + "','" + HtmlCode + "','" + InstallFolder + "')");
        }
        /// <summary>
        /// 添加新模块
        /// </summary>
        /// <param name="name">模块名</param>
        /// <param name="title">模块标题</param>
        /// <param name="type">模块种类0侧边栏,1首页中间,2首页左边,3首页右边</param>
        /// <param name="SortID">模块排序</param>
        public void module_INSERT(string name, string title, string type, string SortID)
        {
            // Sets only the four placement columns; HtmlCode and the plugin fields are left to
            // table defaults.
            RunSql("INSERT INTO blog_module (name, title, type, SortID) VALUES ('" + name + "', '" + title + "', '" + type + "', '" + SortID + "')");
        }
        /// <summary>
        /// 最小排序数
        /// </summary>
        /// <returns></returns>
        public string module_Min()
        {
            // Returns one less than the smallest SortID, so a smallest value of 3 gives 2. A
            // module inserted with that value sorts ahead of all others in ascending SortID order.
            // On an empty table min() yields NULL.
            return RunSqlReturn("SELECT min(sortID)-1 FROM blog_module");
        }

        /// <summary>
        /// 模块存在数
        /// </summary>
        /// <param name="InstallFolder"></param>
        /// <returns></returns>
        public string module_SELECT(string InstallFolder)
        {
            // Counts the rows with this InstallFolder and returns the count as a string; "0" means
            // no module uses that folder.
            return RunSqlReturn("SELECT count(*) FROM blog_module where InstallFolder='" + InstallFolder + "'");
        }

        /// <summary>
        /// 查询侧边栏输出类型
        /// </summary>
        /// <param name="IndexOnly">是否只输出到首页</param>
        /// <returns></returns>
        public DataView module_Side_Category(string IndexOnly)
        {
            string sqlStr = "";
            // IndexOnly "1" also includes modules flagged for the index page only. Any other
            // value, including an empty string, keeps only rows with IndexOnly=0. Both queries
            // skip hidden modules and order by SortID.
            if (IndexOnly == "1")
                sqlStr = "SELECT type,title,name,HtmlCode,IndexOnly,SortID,PluginPath,InstallFolder FROM blog_module where IsHidden=0 order by SortID";
            else
                sqlStr = "SELECT type,title,name,HtmlCode,IndexOnly,SortID,PluginPath,InstallFolder FROM blog_module where IsHidden=0 and IndexOnly=0 order by SortID";
            return GetDv(sqlStr);
        }
        /// <summary>
        /// 日历查询
        /// </summary>
        /// <param name="S_Date">开始日期</param>
        /// <param name="E_Date">结束日期</param>
        /// <returns></returns>
        public DataView Content_Side_Calendar(string S_Date, string E_Date)
        {
            // S_Date and E_Date must be date-only strings; the query adds the times inside Access
            // # literals. The comparisons are strict, so a post stamped exactly 00:00:00 on S_Date
            // or 23:59:59 on E_Date falls outside. Drafts are excluded, while log_IsShow is
            // returned so the caller can treat hidden posts itself.
            return GetDv("SELECT log_id,log_title,log_PostTime,log_IsShow FROM blog_Content where log_PostTime > #" + S_Date + " 00:00:00# And log_PostTime < #" + E_Date + " 23:59:59# and log_IsDraft=0  ORDER BY log_PostTime");
        }
        /// <summary>
        /// 博客基本信息查询
        /// </summary>
        /// <returns></returns>
        public DataView blog_Info()
        {
            // The 46 columns are listed in the exact order UPApplication reads them, as indexes 0
            // to 45. Inserting, removing or moving a column shifts every later index there. top 1
            // reads a single settings row.
            string sqlstr = "select top 1 blog_Name,blog_URL,blog_PerPage,blog_LogNums,blog_CommNums,blog_MemNums,";
            sqlstr += "blog_VisitNums,blog_BookPage,blog_MessageNums,blog_commPage,blog_affiche,";
            sqlstr += "blog_about,blog_colPage,blog_colNums,blog_tbNums,blog_showtotal,";
            sqlstr += "blog_FilterName,blog_FilterIP,blog_commTimerout,blog_commUBB,blog_commImg,";
            sqlstr += "blog_postFile,blog_postCalendar,blog_DefaultSkin,blog_SkinName,blog_SplitType,";
            sqlstr += "blog_introChar,blog_introLine,blog_validate,blog_Title,blog_ImgLink,";
            sqlstr += "blog_commLength,blog_downLocal,blog_DisMod,blog_Disregister,blog_master,blog_email,blog_CountNum,";
            sqlstr += "blog_wapNum,blog_wapImg,blog_wapHTML,blog_wapLogin,blog_wapComment,blog_wap,blog_wapURL,blog_tbKey";
            sqlstr += " from blog_Info";
            return GetDv(sqlstr);
        }
        /// <summary>
        /// 博客设置修改
        /// </summary>
        /// <param name="blog_Name">博客名</param>
        /// <param name="blog_URL">博客址</param>
        /// <param name="blog_PerPage">日记每页显示数量</param>
        /// <param name="blog_commPage">评论每页显示数量</param>
        /// <param name="blog_about">一言篇中间一句话</param>
        /// <param name="blog_FilterName">昵称过滤</param>
        /// <param name="blog_FilterIP">IP过滤</param>
        /// <param name="blog_commTimerout">限制评论时间</param>
        /// <param name="blog_commUBB">过滤评论字符</param>
        /// <param name="blog_commImg">过滤评论图片</param>
        /// <param name="blog_postFile">引用日记文件格式</param>
        /// <param name="blog_SplitType">首页日记截取方式，0：按字数，1：按行数</param>
        /// <param name="blog_introChar">首页日记截取字数</param>
        /// <param name="blog_introLine">首页日记截取行数</param>
        /// <param name="blog_validate">是否启用验证码</param>
        /// <param name="blog_Title">RSS标题</param>
        /// <param name="blog_ImgLink">RSS是否带Link</param>
        /// <param name="blog_commLength">RSS文章截取长度</param>
        /// <param name="blog_DisMod">是否开放匿名评论</param>
        /// <param name="blog_Disregister">是否开放注册</param>
        /// <param name="blog_master">管理员账户</param>
        /// <param name="blog_email">管理员邮箱</param>
        /// <param name="blog_CountNum">统计代码</param>
        /// <param name="blog_wapNum">wap评论数</param>
        /// <param name="blog_wapImg">WAP显示图片</param>
        /// <param name="blog_wapHTML">WAP图片自动链接</param>
        /// <param name="blog_wapLogin">wap必须登录才能显示文章</param>
        /// <param name="blog_wapComment">wap可以发表评论</param>
        /// <param name="blog_wap">WAP分站开关</param>
        /// <param name="blog_wapURL">WAP分站域名绑定</param>
        public void blog_Info_UP(string blog_Name, string blog_URL, string blog_PerPage, string blog_commPage, string blog_about, string blog_FilterName, string blog_FilterIP, string blog_commTimerout, string blog_commUBB, string blog_commImg, string blog_postFile, string blog_SplitType, string blog_introChar, string blog_introLine, string blog_validate, string blog_Title, string blog_ImgLink, string blog_commLength, string blog_DisMod, string blog_Disregister, string blog_master, string blog_email, string blog_CountNum, string blog_wapNum, string blog_wapImg, string blog_wapHTML, string blog_wapLogin, string blog_wapComment, string blog_wap, string blog_wapURL)
        {
            string sqlstr;
            // The UPDATE has no WHERE, so every blog_Info row receives these values, while
            // blog_Info reads only the top one. The stored totals, blog_DefaultSkin and
            // blog_SkinName are not touched here.
            sqlstr = "UPDATE blog_Info SET blog_Name='" + blog_Name + "',blog_URL='" + blog_URL + "',blog_PerPage='" + blog_PerPage + "',";
            sqlstr += "blog_commPage='" + blog_commPage + "',";
            sqlstr += "blog_about='" + blog_about + "',";
            // blog_commUBB and blog_commImg are joined without quotes, as are the other flags
            // further on. Each must therefore be a literal Access accepts bare, such as a number
            // or True/False; an empty string breaks the statement.
            sqlstr += "blog_FilterName='" + blog_FilterName + "',blog_FilterIP='" + blog_FilterIP + "',blog_commTimerout='" + blog_commTimerout + "',blog_commUBB=" + blog_commUBB + ",blog_commImg=" + blog_commImg + ",";
            sqlstr += "blog_postFile=" + blog_postFile + ",blog_SplitType='" + blog_SplitType + "',";
            sqlstr += "blog_introChar='" + blog_introChar + "',blog_introLine='" + blog_introLine + "',blog_validate=" + blog_validate + ",blog_Title='" + blog_Title + "',blog_ImgLink=" + blog_ImgLink + ",";
            sqlstr += "blog_commLength='" + blog_commLength + "',blog_DisMod='" + blog_DisMod + "',blog_Disregister=" + blog_Disregister + ",blog_master='" + blog_master + "',blog_email='" + blog_email + "',blog_CountNum='" + blog_CountNum + "',";
            sqlstr += "blog_wapNum='" + blog_wapNum + "',blog_wapImg=" + blog_wapImg + ",blog_wapHTML=" + blog_wapHTML + ",blog_wapLogin=" + blog_wapLogin + ",blog_wapComment=" + blog_wapComment + ",blog_wap=" + blog_wap + ",blog_wapURL='" + blog_wapURL + "'";
            RunSql(sqlstr);
        }
        /// <summary>
        /// 更换皮肤
        /// </summary>
        /// <param name="DefaultSkin">当前使用皮肤</param>
        public void blog_Info_Skin(string DefaultSkin)
        {
            // Also has no WHERE, so every blog_Info row gets the new skin. UPApplication must run
            // afterwards for the site to see it.
            RunSql("UPDATE blog_Info SET blog_DefaultSkin='" + DefaultSkin + "'");
        }
        /// <summary>
        /// 重新统计总数~
        /// </summary>
        public void blog_Info_ReTatol()
        {
            // Each total is counted from its own table and written back as text into the single
            // settings row.
            string str = RunSqlReturn("select count(*) from blog_Trackback");
            RunSql("update blog_Info set blog_tbNums='" + str + "'");
            str = RunSqlReturn("select count(*) from blog_Member");
            RunSql("update blog_Info set blog_MemNums='" + str + "'");
            //分类日记数统计
            DataView cateCounts = GetDv("SELECT log_CateID,count(*) as log_Count FROM blog_Content where log_IsDraft=0 group by log_CateID");
            // All categories are zeroed first because the GROUP BY returns no row for a category
            // without published posts. With posts only in categories 1 and 3, category 2 stays at
            // 0.
            RunSql("update blog_Category set cate_count=0");
            for (int i = 0; i < cateCounts.Count; i++)
            {
                // Issues one UPDATE per category that has published posts; cate_ID is joined as a
                // bare number.
                RunSql("update blog_Category set cate_count='" + cateCounts[i]["log_Count"].ToString() + "' WHERE cate_ID = " + cateCounts[i]["log_CateID"].ToString() + "");
            }

            // Count(log_CateID) skips posts whose log_CateID is NULL, unlike Count(*), and drafts
            // are excluded.
            str = RunSqlReturn("SELECT Count(log_CateID) FROM blog_Content where log_IsDraft=0");
            RunSql("update blog_Info set blog_LogNums='" + str + "'");

            // Counts only blog_Comment rows, so trackbacks are not part of blog_CommNums.
            str = RunSqlReturn("SELECT Count(*) FROM blog_Comment");
            RunSql("update blog_Info set blog_CommNums='" + str + "'");

            //会员日记数统计
            DataView authorCounts = GetDv("SELECT log_Author,count(*) as log_Count FROM blog_Content where log_IsDraft=0 group by log_Author");
            // Zeroed first for the same reason as the categories. An author name with no matching
            // mem_Name updates nothing.
            RunSql("update blog_Member set mem_PostLogs=0");
            for (int i = 0; i < authorCounts.Count; i++)
            {
                RunSql("update blog_Member set mem_PostLogs=" + authorCounts[i]["log_Count"].ToString() + " where mem_Name=?", authorCounts[i]["log_Author"].ToString());
            }

            // Comments are matched to members by comm_Author text, so any comment whose author
            // equals a mem_Name counts toward that member, whether or not that member posted it.
            DataView commenterCounts = GetDv("SELECT comm_Author,count(*) as comm_Count FROM blog_Comment group by comm_Author");
            RunSql("update blog_Member set mem_PostComms=0");
            for (int i = 0; i < commenterCounts.Count; i++)
            {
                RunSql("update blog_Member set mem_PostComms=" + commenterCounts[i]["comm_Count"].ToString() + " where mem_Name=?", commenterCounts[i]["comm_Author"].ToString());
            }
        }
        /// <summary>
        /// 读取全局设置
        /// </summary>
        public void UPApplication()
        {
            // Must run after any settings change, or pages keep the old values. It reads row 0 by
            // column position, so an empty blog_Info table makes the first indexer throw.
            DataView dv = blog_Info();
            // Text settings pass through UnCheckStr before they are stored. Numbers and flags are
            // stored as their ToString() output.
            HttpContext.Current.Application["SiteName"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][0].ToString());
            HttpContext.Current.Application["SiteURL"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][1].ToString());
            HttpContext.Current.Application["blogPerPage"] = dv[0][2].ToString();
            HttpContext.Current.Application["blog_LogNums"] = dv[0][3].ToString();
            HttpContext.Current.Application["blog_CommNums"] = dv[0][4].ToString();
            HttpContext.Current.Application["blog_MemNums"] = dv[0][5].ToString();
            HttpContext.Current.Application["blog_VisitNums"] = dv[0][6].ToString();
            // Several application keys differ from their column names: blogBookPage comes from
            // blog_BookPage, and blogcommpage comes from blog_commPage.
            HttpContext.Current.Application["blogBookPage"] = dv[0][7].ToString();
            HttpContext.Current.Application["blog_MessageNums"] = dv[0][8].ToString();
            HttpContext.Current.Application["blogcommpage"] = dv[0][9].ToString();
            HttpContext.Current.Application["blogaffiche"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][10].ToString());
            HttpContext.Current.Application["blogabout"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][11].ToString());
            // blogcolsize is taken from blog_colPage, and blog_TbCount comes from blog_tbNums.
            HttpContext.Current.Application["blogcolsize"] = dv[0][12].ToString();
            HttpContext.Current.Application["blog_colNums"] = dv[0][13].ToString();
            HttpContext.Current.Application["blog_TbCount"] = dv[0][14].ToString();
            HttpContext.Current.Application["blog_showtotal"] = dv[0][15].ToString();
            // Register_UserNames holds blog_FilterName, and FilterIPs holds blog_FilterIP.
            HttpContext.Current.Application["Register_UserNames"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][16].ToString());
            HttpContext.Current.Application["FilterIPs"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][17].ToString());
            HttpContext.Current.Application["blog_commTimerout"] = dv[0][18].ToString();
            HttpContext.Current.Application["blog_commUBB"] = dv[0][19].ToString();
            HttpContext.Current.Application["blog_commIMG"] = dv[0][20].ToString();
            HttpContext.Current.Application["blog_postFile"] = dv[0][21].ToString();
            HttpContext.Current.Application["blog_postCalendar"] = dv[0][22].ToString();
            HttpContext.Current.Application["blog_DefaultSkin"] = dv[0][23].ToString();
            HttpContext.Current.Application["blog_SkinName"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][24].ToString());
            HttpContext.Current.Application["blog_SplitType"] = dv[0][25].ToString();
            HttpContext.Current.Application["blog_introChar"] = dv[0][26].ToString();
            HttpContext.Current.Application["blog_introLine"] = dv[0][27].ToString();
            HttpContext.Current.Application["blog_validate"] = dv[0][28].ToString();
            HttpContext.Current.Application["blog_Title"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][29].ToString());
            HttpContext.Current.Application["blog_ImgLink"] = dv[0][30].ToString();
            HttpContext.Current.Application["blog_commLength"] = dv[0][31].ToString();
            HttpContext.Current.Application["blog_downLocal"] = dv[0][32].ToString();
            HttpContext.Current.Application["blog_DisMod"] = dv[0][33].ToString();
            HttpContext.Current.Application["blog_Disregister"] = dv[0][34].ToString();
            HttpContext.Current.Application["blog_master"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][35].ToString());
            HttpContext.Current.Application["blog_email"] = ALLATRO.COMP.StringUtil.UnCheckStr(dv[0][36].ToString());
            HttpContext.Current.Application["blog_CountNum"] = dv[0][37].ToString();
            HttpContext.Current.Application["blog_wapNum"] = dv[0][38].ToString();
            HttpContext.Current.Application["blog_wapImg"] = dv[0][39].ToString();
            HttpContext.Current.Application["blog_wapHTML"] = dv[0][40].ToString();
            HttpContext.Current.Application["blog_wapLogin"] = dv[0][41].ToString();
            HttpContext.Current.Application["blog_wapComment"] = dv[0][42].ToString();
            HttpContext.Current.Application["blog_wap"] = dv[0][43].ToString();
            HttpContext.Current.Application["blog_wapURL"] = dv[0][44].ToString();
            HttpContext.Current.Application["blog_tbKey"] = dv[0][45].ToString();
        }
        /// <summary>
        /// 日记归档查询
        /// </summary>
        /// <returns></returns>
        public DataView Content_archive()
        {
            // Produces one row per year and month with its count of published posts, newest first.
            // count is bracketed because COUNT is also a function name.
            return GetDv("SELECT COUNT(log_ID) AS [count], YEAR(log_PostTime) AS PostYear,MONTH(log_PostTime) AS PostMonth FROM blog_Content WHERE (log_IsDraft = 0) GROUP BY YEAR(log_PostTime), MONTH(log_PostTime) ORDER BY YEAR(log_PostTime) DESC, MONTH(log_PostTime) DESC");
        }
        /// <summary>
        /// 分类查询
        /// </summary>
        /// <returns></returns>
        public DataView Category_CategoryList()
        {
            // Categories are returned in cate_Order, ascending, with their stored cate_count as
            // last rebuilt by blog_Info_ReTatol.
            return GetDv("SELECT cate_ID,cate_Name,cate_Order,cate_Intro,cate_OutLink,cate_URL,cate_icon,cate_count,cate_Lock,cate_local,cate_Secret FROM blog_Category ORDER BY cate_Order ASC");
        }
        /// <summary>
        /// 最新评论查询
        /// </summary>
        /// <returns></returns>
        public DataView Comment_New()
        {
            // Returns the ten newest comments on shown posts in categories not marked secret. The
            // inner joins leave out comments whose post or category row is missing, and trackbacks
            // are not included.
            string sqlstr = "SELECT top 10 comm_ID,blog_ID,comm_Author,comm_Content,comm_PostTime";
            sqlstr += " FROM blog_Comment as C,blog_Content as T,blog_Category as A where C.blog_ID=T.log_ID and T.log_IsShow=1 and T.log_CateID=A.cate_ID and A.cate_Secret=0 order by C.comm_PostTime Desc";
            return GetDv(sqlstr);
        }
        /// <summary>
        /// 链接查询
        /// </summary>
        /// <returns></returns>
        public DataView log_BlogLinks()
        {
            // Only links flagged as shown are returned, in link_Order, ascending.
            return GetDv("SELECT link_Name,link_URL,link_Image FROM blog_Links WHERE link_IsShow=1 ORDER BY link_Order ASC");
        }
    }
}
