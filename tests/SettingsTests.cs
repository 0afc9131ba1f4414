/*
 * Checks the blog-wide settings and the module table through blog_module. The Settings test saves,
 * reads and caches the settings. It then sets the stored totals wrong on purpose, so that
 * blog_Info_ReTatol must recount posts, comments, members and category counts. The Modules test
 * inserts, reads, updates and deletes modules, including one with plugin fields. Each test runs
 * inside Site.Run on a fresh database.
 */
using System.Data;
using System.Web;
using ALLATRO.DB;
using Xunit;

namespace ALLATRO.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void Settings()
        {
            Site.Run(() =>
            {
                blog_module settings = new blog_module();
                // The site name goes in HTML-encoded, and the Application check below expects it
                // decoded to a plain apostrophe.
                settings.blog_Info_UP("Ann&#39;s blog", "http://blog.example/", "5", "8", "about", "", "", "30", "1", "0", "0", "0", "200", "5", "0", "Ann", "0", "300", "1", "0", "ann", "ann@example.com", "", "10", "0", "0", "0", "1", "0", "wap.blog.example");
                settings.blog_Info_Skin("blue");
                DataView info = settings.blog_Info();
                Assert.Equal("http://blog.example/", info[0]["blog_URL"]);
                // SQLite gives integer columns back as long, hence 5L.
                Assert.Equal(5L, info[0]["blog_PerPage"]);
                Assert.Equal("blue", info[0]["blog_DefaultSkin"]);
                Assert.Equal("wap.blog.example", info[0]["blog_wapURL"]);
                // UPApplication copies the saved settings into Application state, where pages read
                // them.
                settings.UPApplication();
                HttpApplicationState application = HttpContext.Current.Application;
                Assert.Equal("Ann's blog", application["SiteName"]);
                Assert.Equal("8", application["blogcommpage"]);
                Assert.Equal("blue", application["blog_DefaultSkin"]);
                Assert.Equal("ann@example.com", application["blog_email"]);

                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Post("1", "First", "2026-11-05 10:00:00", "0", "1", "a");
                // The second post is a draft, which the recount must leave out.
                Given.Post("1", "Draft", "2026-11-06 10:00:00", "1", "1", "a");
                new blog_Comment().postcomm("1", "Hello", "o'brien", "0", "0", "0", "0", "127.0.0.1", "0");
                settings.RunSql("INSERT INTO blog_Member (mem_Name) VALUES ('alice')");
                settings.RunSql("INSERT INTO blog_Member (mem_Name) VALUES ('o''brien')");
                // Wrong totals are set on purpose, so the values checked afterwards can only come
                // from the recount.
                settings.RunSql("UPDATE blog_Info SET blog_LogNums=9, blog_CommNums=9, blog_MemNums=9");
                settings.RunSql("UPDATE blog_Category SET cate_count=9");
                settings.blog_Info_ReTatol();
                info = settings.blog_Info();
                // One published post, one comment and two members give "1 1 2", since the draft is
                // not counted.
                Assert.Equal("1 1 2", info[0]["blog_LogNums"] + " " + info[0]["blog_CommNums"] + " " + info[0]["blog_MemNums"]);
                Assert.Equal(1L, new blog_Category().Category_Con()[0]["cate_count"]);
                // alice wrote both posts through Given.Post, so a count of 1 shows the draft is
                // excluded per member too.
                Assert.Equal(1L, new Users().blog_Mem("alice")[0]["mem_PostLogs"]);
                Assert.Equal(1L, new Users().blog_Mem("o'brien")[0]["mem_PostComms"]);
            });
        }

        [Fact]
        public void Modules()
        {
            Site.Run(() =>
            {
                blog_module modules = new blog_module();
                modules.module_INSERT("Hello", "Hi", "sidebar", "8");
                modules.module_INSERT("Ad", "Ad", "content", "-1", "<b>ad</b>", "");
                modules.module_INSERT("Plug", "Plug", "sidebar", "9", "<i>p</i>", "plugins/p/p.ascx", "1", "p", "p.config", "<x/>", "0");
                // Three inserts bring the total to 10, so the fresh database starts with seven
                // modules, and the new ones get IDs 8, 9 and 10.
                Assert.Equal(10, modules.module_Select().Count);
                Assert.Equal("Hi", modules.module_Select("8")[0]["title"]);
                DataView plugins = modules.module_Select_Plugins();
                Assert.Equal(1, plugins.Count);
                Assert.Equal("plugins/p/p.ascx", plugins[0]["PluginPath"]);
                // module_SELECT by plugin name is expected to give "1" while the plugin row exists
                // and "0" after it is deleted.
                Assert.Equal("1", modules.module_SELECT("p"));
                Assert.Equal("-2", modules.module_Min());

                modules.module_UPDATE("8", "Hello", "Hello!", "sidebar", "1", "0", "8");
                // The two-argument overload replaces only HtmlCode.
                modules.module_UPDATE("9", "<b>new</b>");
                modules.module_UPDATE("10", "Plug", "Plug", "sidebar", "0", "1", "9");
                Assert.Equal("<b>new</b>", modules.module_Select("9")[0]["HtmlCode"]);
                Assert.Equal(9, modules.module_Side_Category("1").Count);
                DataView side = modules.module_Side_Category("0");
                Assert.Equal(8, side.Count);
                // The content-type "Ad" module is expected to come first.
                Assert.Equal("Ad", side[0]["name"]);

                modules.module_DELETE("10");
                Assert.Equal("0", modules.module_SELECT("p"));
            });
        }
    }
}
