/*
 * Exercises member registration, login, admin login, profile updates, member paging and status
 * records through the back-end classes. Each test runs its body through Site.Run, so it gets a
 * freshly built database and a live HttpContext. After each call the tests check the response
 * script, the cookies and the database. Site.Page starts a new request between steps, so the
 * second step's cookie and output checks see only what that step wrote.
 */
using System;
using System.Web;
using ALLATRO.DB;
using Xunit;

namespace ALLATRO.Tests
{
    public class MemberTests
    {
        [Fact]
        public void RegisterStoresAFreeNameAndRefusesATakenOne()
        {
            Site.Run(() =>
            {
                // Registration is expected to write a redirect script and a username cookie, and
                // Vld_User finding exactly one row shows the name was stored with this password.
                new Users().Add_blog_Member("newbie", "pw", "1", "n@example.com", "", "");
                Assert.Contains("location.href='default.aspx'", Site.Output());
                Assert.Equal("newbie", HttpContext.Current.Response.Cookies["username"].Value);
                Assert.Equal(1, new Users().Vld_User("newbie", "pw").Count);

                // A fresh request starts with no response cookies, so the empty-cookie check below
                // shows that the refused registration set none.
                Site.Page("register.aspx", "");
                new Users().Add_blog_Member("newbie", "other", "1", "", "", "");
                string output = Site.Output();
                Assert.Contains("alert(", output);
                Assert.Contains("history.go(-1)", output);
                Assert.Empty(HttpContext.Current.Response.Cookies.AllKeys);
                // RunSqlReturn gives the scalar back as a string, so the single stored row
                // compares as "1", not 1.
                Assert.Equal("1", new SqlDataBase().RunSqlReturn("SELECT count(*) FROM blog_Member"));
            });
        }

        [Fact]
        public void LogInKeepsTheCookiesForTheDays()
        {
            Site.Run(() =>
            {
                new Users().Add_blog_Member("alice", "secret", "0", "", "", "");
                Site.Page("login.aspx", "");
                // The last argument is the number of days the login cookies are kept.
                new Users().VldUserLogin("alice", "secret", 7);
                HttpCookieCollection cookies = HttpContext.Current.Response.Cookies;
                Assert.Equal("alice", cookies["username"].Value);
                Assert.Equal("000000000000", cookies["usercode"].Value);
                // Both bounds are read after the login, so an expiry set during the call to Now
                // plus seven days must fall in the last minute before the upper bound.
                foreach (string name in new[] { "username", "usercode" })
                    Assert.InRange(cookies[name].Expires, DateTime.Now.AddDays(7).AddMinutes(-1), DateTime.Now.AddDays(7));

                Site.Page("login.aspx", "");
                // A wrong password must only alert; the new request's empty cookie list shows
                // nothing was set.
                new Users().VldUserLogin("alice", "wrong", 0);
                Assert.Contains("alert(", Site.Output());
                Assert.Empty(HttpContext.Current.Response.Cookies.AllKeys);
            });
        }

        [Fact]
        public void AdminLogIn()
        {
            Site.Run(() =>
            {
                new Users().Add_blog_Member("alice", "secret", "0", "", "", "");
                Site.Page("login.aspx", "");
                new Users().VldAminLogin("alice", "secret");
                // Admin login is expected to put the member name in memhashKey.
                Assert.Equal("alice", HttpContext.Current.Response.Cookies["memhashKey"].Value);

                Site.Page("login.aspx", "");
                new Users().VldAminLogin("alice", "wrong");
                Assert.Contains("alert(", Site.Output());
                Assert.Empty(HttpContext.Current.Response.Cookies.AllKeys);
            });
        }

        [Fact]
        public void ProfileChangesThePasswordOnlyWhenGiven()
        {
            Site.Run(() =>
            {
                Users users = new Users();
                users.Add_blog_Member("alice", "pw1", "0", "", "", "");
                users.UP_blog_Member("alice", "pw2", "True", "a@example.com", "False", "http://a.example/", "123");
                // The call above passes "pw2" as the new password, so the old password no longer
                // validates.
                Assert.Equal(0, users.Vld_User("alice", "pw1").Count);
                Assert.Equal(1, users.Vld_User("alice", "pw2").Count);
                // An empty password leaves "pw2" in place while the email still changes.
                users.UP_blog_Member("alice", "", "False", "b@example.com", "True", "", "");
                Assert.Equal(1, users.Vld_User("alice", "pw2").Count);
                Assert.Equal("b@example.com", users.blog_Mem("alice")[0]["mem_Email"]);
                Assert.Contains("location.href='default.aspx'", Site.Output());
            });
        }

        [Fact]
        public void MemberAdmin()
        {
            Site.Run(() =>
            {
                Users users = new Users();
                // Twelve rows m1 to m12 get mem_ID 1 to 12 in insert order.
                for (int i = 1; i <= 12; i++) users.RunSql("INSERT INTO blog_Member (mem_Name) VALUES (?)", "m" + i);
                // With 10 per page, 12 rows need 2 pages, since the partial page rounds up.
                Assert.Equal("2", users.Member_Count("10"));
                // The filter matches m1, m10, m11 and m12, which is 4 rows and fits in 1 page.
                Assert.Equal("1", users.Member_Count("10", "mem_Name like 'm1%'"));
                // Descending by mem_ID, page 1 holds m12 down to m3, so page 2 holds only m2 then
                // m1.
                var page2 = users.Member_SELECT("", "mem_ID desc", "10", "2");
                Assert.Equal(2, page2.Count);
                Assert.Equal("m2", page2[0]["mem_Name"]);
                Assert.Equal("m1", page2[1]["mem_Name"]);
                Assert.Equal(10, users.Member_SELECT("", "mem_ID desc", "10", "1").Count);
                // Four rows match "m1": m1, m10, m11 and m12.
                Assert.Equal(4, users.Member_SELECT("m1").Count);
                // mem_ID 1 is m1, so the status looked up for m1 is expected to carry the SupAdmin
                // code.
                users.Member_UPDATE("1", "SupAdmin");
                Assert.Equal("111111111111", new blog_status().Status_SELECT("m1")[0]["stat_Code"]);
                users.Member_DELETE("1");
                // Deleting mem_ID 1 removes m1, which leaves three of the four matches.
                Assert.Equal(3, users.Member_SELECT("m1").Count);
            });
        }

        [Fact]
        public void Statuses()
        {
            Site.Run(() =>
            {
                blog_status status = new blog_status();
                status.Status_INSERT("Writer", "Writer's");
                // One insert brings the list to four, so the new status gets ID 4.
                Assert.Equal(4, status.Status_List().Count);
                Assert.Equal("Writer", status.Status_List("4")[0]["stat_name"]);
                // A non-numeric ID must give an empty list rather than an error.
                Assert.Equal(0, status.Status_List("abc").Count);
                status.Status_UPDATE("4", "Author's", "作者");
                // This longer overload also sets the code, the number and the attachment type, and
                // the status name stays "Author's".
                status.Status_UPDATE("4", "Author's", "110000000000", "100", "jpg");
                Assert.Equal("110000000000", status.Status_Code("Author's"));
                Assert.Equal("jpg", status.Status_List("4")[0]["stat_attType"]);
                // A non-numeric ID deletes nothing, so only ID 4 is gone from the count below.
                status.Status_DELETE("abc");
                status.Status_DELETE("4");
                Assert.Equal(3, status.Status_List().Count);
                // A status name that no longer exists gives an empty string.
                Assert.Equal("", status.Status_Code("Author's"));
                // The apostrophe in the name checks that the member and the status lookup both
                // handle quotes.
                new Users().Add_blog_Member("o'brien", "pw", "0", "", "", "");
                Assert.Equal("000000000000", status.Status_SELECT("o'brien")[0]["stat_Code"]);
            });
        }
    }
}
