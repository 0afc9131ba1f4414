/*
 * Renders page parts through the library class and checks the HTML it builds: the home page's side
 * and content modules, the calendar and the category menu. Each test seeds data through
 * blog_module, Given and the content classes, then looks for expected fragments in the markup. The
 * home page test runs twice, once as a visitor and then on article.aspx with admin cookies,
 * expecting admin links and no bottom module the second time.
 */
using System.Web;
using ALLATRO.DB;
using Xunit;

namespace ALLATRO.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void HomePageReplacesEveryToken()
        {
            Site.Run(() =>
            {
                blog_module modules = new blog_module();
                // The "#" inside the quoted style must come back unchanged, as the exact match on
                // content_html_Top_default checks.
                modules.module_INSERT("Top", "", "content", "-1", "<p style=\"color:#333\">top</p>", "");
                modules.module_INSERT("Bottom", "", "content", "9", "<p>bottom</p>", "");
                modules.module_UPDATE("9", "Bottom", "", "content", "0", "1", "9");
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Post("1", "First", "2026-11-05 10:00:00", "0", "1", "a");
                Given.Post("1", "Second", "2026-12-01 10:00:00", "0", "1", "a");
                Given.Comment("2", "Nice post");
                new blog_Links().Links_INSERT("Friend", "http://friend.example/", "", "1");
                modules.UPApplication();
                HttpContext.Current.Application["user_sessions"] = 0;

                library home = new library();
                home.Side_Module();
                string side = home.side_html_default;
                // No "$" may be left in the side HTML, and each listed fragment must appear, among
                // them the category count "Notes [2]" and the post count "日志: 2".
                Assert.DoesNotContain("$", side);
                foreach (string part in new[] { "Calendar_Body", "login.aspx", "register.aspx", "Notes [2]", "2026年11月 [1]", "Nice post", "Friend", "日志: 2" })
                    Assert.Contains(part, side);
                // Without login cookies the side HTML has no control.aspx link; with them, on
                // article.aspx, it gains control.aspx and blogpost.aspx.
                Assert.DoesNotContain("control.aspx", side);
                Assert.Equal("<div id=\"Content_Top\" class=\"content-width\"><p style=\"color:#333\">top</p></div>", home.content_html_Top_default);
                Assert.Contains("bottom", home.content_html_Bottom_default);
                Assert.Contains("top", home.content_html_Bottom_default);

                Site.Page("article.aspx", "");
                Site.Cookie("username", "admin");
                Site.Cookie("usercode", "111111111111");
                library article = new library();
                article.Side_Module();
                // On article.aspx the bottom module is left out.
                Assert.DoesNotContain("bottom", article.content_html_Bottom_default);
                Assert.Contains("control.aspx", article.side_html_default);
                Assert.Contains("blogpost.aspx", article.side_html_default);
            });
        }

        [Fact]
        public void CalendarLinksTheDaysWithPosts()
        {
            Site.Run(() =>
            {
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Post("1", "Last day", "2027-01-31 12:00:00", "0", "1", "a");
                Given.Post("1", "Hidden", "2027-01-15 12:00:00", "0", "0", "a");
                // The post seeded with a fifth argument of "0" is still linked but titled [隐藏日志]
                // instead of its own title, and the draft gets no link at all.
                Given.Post("1", "Draft", "2027-01-20 12:00:00", "1", "1", "a");
                Site.Page("default.aspx", "C_Year=2027&C_Month=1");
                string calendar = new library().Calendar("2027", "1", "1");
                Assert.Contains("2027年1月", calendar);
                // Exactly 42 DayA cells, six weeks of seven days, so the month grid always has the
                // same size.
                Assert.Equal(42, calendar.Split(new[] { "<li class=\"DayA\">" }, 0).Length - 1);
                // "&#13" is the character reference for a carriage return, which starts the post
                // list on a new line in the tooltip.
                Assert.Contains("href=\"default.aspx?C_Year=2027&C_Month=1&C_Day=31\" title=\"当天共写了1篇日志&#13 - Last day\">31<", calendar);
                Assert.Contains("C_Day=15\" title=\"当天共写了1篇日志&#13 - [隐藏日志]\"", calendar);
                Assert.DoesNotContain("C_Day=20", calendar);
                // For month 1 the previous-month link wraps to month 12 of the year before.
                Assert.Contains("location.href='default.aspx?C_Year=2026&C_Month=12'", calendar);
                // A null third argument still renders, and month 2 links to months 1 and 3 of the
                // same year.
                calendar = new library().Calendar("2027", "2", null);
                Assert.Contains("2027年2月", calendar);
                Assert.Contains("location.href='default.aspx?C_Year=2027&C_Month=1'", calendar);
                Assert.Contains("location.href='default.aspx?C_Year=2027&C_Month=3'", calendar);
            });
        }

        [Fact]
        public void CategoryMenu()
        {
            Site.Run(() =>
            {
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Category("Out", "2", "1", "http://out.example/", "1", "0");
                Given.Category("Gone", "3", "0", "", "2", "0");
                // CategoryList(0) links each category to default.aspx?cateID=id, or to its own URL
                // when it has one, with "name intro" as the title; the category seeded with "2" as
                // its fifth argument appears in neither menu.
                string menu = new library().CategoryList(0);
                Assert.Contains("href=\"default.aspx?cateID=1\" title=\"Notes intro\">Notes</a>", menu);
                Assert.Contains("href=\"http://out.example/\" title=\"Out intro\">Out</a>", menu);
                Assert.DoesNotContain("Gone", menu);
                string side = new library().CategoryList(1);
                // CategoryList(1) adds a count after each name and a feed.aspx link, and shows
                // "Out" with an image named after it.
                Assert.Contains(">Notes [0]</a> <a href=\"feed.aspx?cateID=1\"", side);
                Assert.Contains("<img src=\"Out.gif\"", side);
                Assert.DoesNotContain("Gone", side);
            });
        }
    }
}
