/*
 * Exercises the content classes of ALLATRO.DB: categories, posts, comments, trackbacks, tags,
 * links, keywords, smilies and spam words. Each test runs its body inside Site.Run, seeds rows
 * through Given and the classes' own insert methods, then checks the DataViews and strings those
 * classes return. Several calls pass non-numeric ids such as "abc" or "ten" and expect an empty or
 * zero result, or no change, instead of an exception. Values with apostrophes check that quotes
 * come back exactly as they were written.
 */
using System.Data;
using System.Web;
using ALLATRO.DB;
using Xunit;

namespace ALLATRO.Tests
{
    public class ContentTests
    {
        [Fact]
        public void Categories()
        {
            Site.Run(() =>
            {
                blog_Category categories = new blog_Category();
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Category("Out", "2", "1", "http://out.example/", "1", "0");
                // Only one of the two seeded categories is listed here, and its name carries a
                // bracketed number: "Notes[0]" now, and "Diary[4]" after the update further down.
                DataView list = categories.Category_List();
                Assert.Equal(1, list.Count);
                Assert.Equal("Notes[0]", list[0]["cate_Name"]);
                // With two categories seeded, the test expects Category_Max to be one above
                // Category_Max_ID: "3" against "2".
                Assert.Equal("3", categories.Category_Max());
                Assert.Equal("2", categories.Category_Max_ID());
                categories.Category_UPDATE("1", "Diary", "5", "days", "", "d.gif", "4", "1", "1");
                Assert.Equal("Diary[4]", categories.Category_List()[0]["cate_Name"]);
                // Category_Con puts "Out" first, although Category_List left that category out.
                Assert.Equal("Out", categories.Category_Con()[0]["cate_Name"]);
                // The rename also shows in blog_module's category list, at index 1.
                Assert.Equal("Diary", new blog_module().Category_CategoryList()[1]["cate_Name"]);
                categories.Category_DELETE("2");
                // Deleting id 2 leaves one row in both Category_Con and Category_icon.
                Assert.Equal(1, categories.Category_Con().Count);
                Assert.Equal(1, categories.Category_icon().Count);
            });
        }

        [Fact]
        public void Posts()
        {
            Site.Run(() =>
            {
                blog_Content posts = new blog_Content();
                new Users().Add_blog_Member("alice", "pw", "0", "", "", "");
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Category("Other", "2", "0", "", "0", "0");
                new blog_module().UPApplication();
                Given.Post("1", "First", "2026-11-05 10:00:00", "0", "1", "a,b");
                Given.Post("1", "Second", "2026-12-01 10:00:00", "0", "1", "a");
                Given.Post("1", "Draft", "2026-12-02 10:00:00", "1", "1", "b");
                // Three posts are added but only two are not drafts, and the application count,
                // the category's cate_count and the member's mem_PostLogs all expect 2.
                Assert.Equal(2, HttpContext.Current.Application["blog_LogNums"]);
                Assert.Equal(2L, new blog_Category().Category_Con()[0]["cate_count"]);
                Assert.Equal(2L, new Users().blog_Mem("alice")[0]["mem_PostLogs"]);
                Assert.Equal("2", new blog_tag().Tag_List()[1]["tag_count"].ToString());

                // Both values of the last argument must give the same pages: on descending log_ID
                // with a third argument of "1", page 1 is "Second" and page 2 holds just one row,
                // in category Notes.
                foreach (string view in new[] { "0", "1" })
                {
                    Assert.Equal("Second", posts.GetContentList("log_IsDraft=0", "log_ID desc", "1", "1", view)[0]["log_Title"]);
                    DataView page2 = posts.GetContentList("log_IsDraft=0", "log_ID desc", "1", "2", view);
                    Assert.Equal(1, page2.Count);
                    Assert.Equal("Notes", page2[0]["cate_Name"]);
                }
                // With empty filter and order, the first row's log_tag is "{1}{2}", so the "a,b"
                // tags are kept as tag ids in braces.
                Assert.Equal("{1}{2}", posts.GetContentList("", "", "", "1", "0")[0]["log_tag"]);
                Assert.Equal("2", posts.DataList_Count("log_IsDraft=0", "1"));
                Assert.Equal("3", posts.DataList_Count("", "1"));
                // A non-numeric second argument gives "" instead of a number.
                Assert.Equal("", posts.DataList_Count("", "ten"));

                posts.Content_ViewNums("1");
                posts.Content_ViewNums("1");
                DataView first = posts.Content_Info("1");
                // "log_title" in lower case still finds the column, since a DataTable looks a
                // column name up without regard to case when only one column matches. Two
                // Content_ViewNums calls leave log_ViewNums at 2.
                Assert.Equal("First", first[0]["log_title"]);
                Assert.Equal(2L, first[0]["log_ViewNums"]);
                // Post 2's neighbours are 1 and 3, the third post counting though it is a draft;
                // post 1 has no previous post, which gives "".
                Assert.Equal("1", posts.Post_Info_Previous("2"));
                Assert.Equal("3", posts.Post_Info_Next("2"));
                Assert.Equal("", posts.Post_Info_Previous("1"));

                DataView archive = new blog_module().Content_archive();
                // One row per month that has posts, the later month first; each row holds count,
                // year and month, and the later month's count of 1 leaves the draft out.
                Assert.Equal(2, archive.Count);
                Assert.Equal("1 2026 12", archive[0][0] + " " + archive[0][1] + " " + archive[0][2]);

                // Saving with tag text "c" replaces the stored tags with "{3}", the id of a new
                // third tag.
                posts.logcommUP("1", "1", "First!", "intro", "alice", "", "", "", "text", "2026-11-05 10:00:00", "0", "0", "0", "0", "1", "", "", "", "0", "c");
                Assert.Equal("First!", posts.Content_Info("1")[0]["log_title"]);
                Assert.Equal("{3}", posts.Content_Info("1")[0]["log_tag"]);

                posts.source_target("1", "2");
                // After source_target("1", "2") post 2 reports category Other instead of Notes.
                Assert.Equal("Other", posts.Content_Info("2")[0]["cate_Name"]);

                Given.Comment("1", "gone with the post");
                Given.Comment("2", "stays");
                // The post goes together with its own comment, so one of the two comments remains.
                posts.Con_DELETE("1");
                Assert.Equal(0, posts.Content_Info("1").Count);
                Assert.Equal("1", posts.RunSqlReturn("SELECT count(*) FROM blog_Comment"));
            });
        }

        [Fact]
        public void Comments()
        {
            Site.Run(() =>
            {
                blog_Comment comments = new blog_Comment();
                new Users().Add_blog_Member("bob", "pw", "0", "", "", "");
                Given.Category("Open", "1", "0", "", "0", "0");
                // The second category is seeded with a last argument of "1"; Comment_New later
                // leaves out the comment on its post, returning two of three.
                Given.Category("Secret", "2", "0", "", "0", "1");
                Given.Post("1", "Open post", "2026-11-05 10:00:00", "0", "1", "a");
                Given.Post("2", "Secret post", "2026-11-06 10:00:00", "0", "1", "a");
                Site.Cookie("username", "bob");
                Given.Comment("1", "Hello");
                Given.Comment("1", "World");
                Given.Comment("2", "Hush");
                // Gives comment n a time n minutes past a fixed moment, so that orderings by time
                // follow the ids.
                comments.RunSql("UPDATE blog_Comment SET comm_PostTime = datetime('2026-12-01 10:00:00', '+' || comm_ID || ' minutes')");
                comments.RunSql("INSERT INTO blog_Trackback (blog_ID, tb_Title, tb_Intro, tb_Site, tb_URL, tb_PostTime) VALUES (1, 'Ping', 'pinged', 'Site', 'http://ping.example/', '2026-12-02 10:00:00')");

                // With no arguments the trackback comes back as a fourth row, its title, intro,
                // URL and site mapped onto comm_Author, comm_Content, comm_DisSM and comm_DisUBB.
                DataView all = comments.blog_Comment_list();
                Assert.Equal(4, all.Count);
                Assert.Equal("Ping", all[3]["comm_Author"]);
                Assert.Equal("pinged", all[3]["comm_Content"]);
                Assert.Equal("http://ping.example/ Site", all[3]["comm_DisSM"] + " " + all[3]["comm_DisUBB"]);
                Assert.Equal(3, comments.blog_Comment_list("1").Count);
                Assert.Equal(0, comments.blog_Comment_list("abc").Count);
                Assert.Equal(3, comments.blog_Comment_list("", "comm_ID desc", "", "1").Count);
                // On descending comm_ID, a third argument of "1" with page "2" gives the second
                // comment, "World", with its post's title joined in; an empty third argument
                // returns all three comments on one page.
                DataView page2 = comments.blog_Comment_list("", "comm_ID desc", "1", "2");
                Assert.Equal("World", page2[0]["comm_Content"]);
                Assert.Equal("Open post", page2[0]["blog_Title"]);
                Assert.Equal("3", comments.Comment_Count("1"));
                Assert.Equal("2", comments.Comment_Count("1", "1"));
                Assert.Equal("0", comments.Comment_Count("abc", "1"));
                // The post's log_CommNums counts its two comments, while the member's
                // mem_PostComms counts all three written under the username cookie.
                Assert.Equal(2L, new blog_Content().Content_Info("1")[0]["log_CommNums"]);
                Assert.Equal(3L, new Users().blog_Mem("bob")[0]["mem_PostComms"]);

                DataView latest = new blog_module().Comment_New();
                Assert.Equal(2, latest.Count);
                Assert.Equal("World", latest[0]["comm_Content"]);

                comments.comm_UPDATE("1", "Bob's edit");
                // Deleting comment 2 leaves the edited comment 1 as the newest visible one, its
                // apostrophe intact, and a non-numeric id deletes nothing.
                comments.comm_DELETE("2");
                comments.comm_DELETE("abc");
                Assert.Equal("Bob's edit", new blog_module().Comment_New()[0]["comm_Content"]);
                Assert.Equal(2, comments.blog_Comment_list("1").Count);

                new Users().Add_blog_Member("o'brien", "pw", "0", "", "", "");
                Site.Page("article.aspx", "id=1");
                // The apostrophe arrives URL-encoded as %27; GetUserName decodes it, and the
                // comment is stored and counted under the decoded name.
                Site.Cookie("username", "o%27brien");
                Given.Comment("1", "It's mine");
                Assert.Equal("It's mine", comments.blog_Comment_list("1")[2]["comm_Content"]);
                Assert.Equal(1L, new Users().blog_Mem("o'brien")[0]["mem_PostComms"]);
            });
        }

        [Fact]
        public void Trackbacks()
        {
            Site.Run(() =>
            {
                blog_Trackback trackbacks = new blog_Trackback();
                Given.Category("Notes", "1", "0", "", "0", "0");
                Given.Post("1", "Pinged post", "2026-11-05 10:00:00", "0", "1", "a");
                trackbacks.Trackback_INSERT("Friend", "http://friend.example/", "", "1");
                // Trackback_INSERT adds a row read back with link_ columns, while Trackback_List
                // reads blog_Trackback rows joined with their post's title.
                DataView links = trackbacks.Trackback_Select();
                Assert.Equal(1, links.Count);
                Assert.Equal("Friend", links[0]["link_Name"]);
                trackbacks.RunSql("INSERT INTO blog_Trackback (blog_ID, tb_Title, tb_URL) VALUES (1, 'Ping', 'http://ping.example/')");
                DataView list = trackbacks.Trackback_List();
                Assert.Equal(1, list.Count);
                Assert.Equal("Pinged post", list[0]["log_Title"]);
                // Trackback_DELETE is given a tb_ID and then a link_ID, and both lists end up
                // empty.
                trackbacks.Trackback_DELETE(list[0]["tb_ID"].ToString());
                trackbacks.Trackback_DELETE(links[0]["link_ID"].ToString());
                Assert.Equal(0, trackbacks.Trackback_List().Count);
                Assert.Equal(0, trackbacks.Trackback_Select().Count);
            });
        }

        [Fact]
        public void Tags()
        {
            Site.Run(() =>
            {
                blog_tag tags = new blog_tag();
                tags.Tag_INSERT("x");
                tags.Tag_INSERT("rock'n'roll");
                // With a name, Tag_List gives that tag's id as text, or "" when no tag has that
                // name.
                Assert.Equal("2", tags.Tag_List("rock'n'roll"));
                Assert.Equal("", tags.Tag_List("none"));
                tags.Tag_UPDATE("rock'n'roll");
                Assert.Equal(2L, tags.Tag_List()[0]["tag_count"]);
                tags.Tag_UPDATE("1", "<i>z's</i>", "5");
                // With "0", TagStr turns each id in braces into a link to default.aspx?tag=id and
                // HTML-encodes the name, the apostrophe included as &#39;; with "1" it gives the
                // raw names joined by commas.
                Assert.Equal("<a href=\"default.aspx?tag=1\">&lt;i&gt;z&#39;s&lt;/i&gt;</a>  <a href=\"default.aspx?tag=2\">rock&#39;n&#39;roll</a> ", tags.TagStr("{1}{2}", "0"));
                Assert.Equal("<i>z's</i>,rock'n'roll", tags.TagStr("{1}{2}", "1"));
                Assert.Equal("", tags.TagStr("", "0"));
                tags.Tag_DELETE("abc");
                tags.Tag_DELETE("2");
                Assert.Equal(1, tags.Tag_List().Count);
            });
        }

        [Fact]
        public void Links()
        {
            Site.Run(() =>
            {
                blog_Links links = new blog_Links();
                links.Links_INSERT("Ann's", "http://ann.example/", "", "2");
                links.Links_INSERT("Pic", "http://pic.example/", "http://pic.example/i.png", "1");
                // "Pic" is listed first although it was added second.
                Assert.Equal("Pic", links.Links_List()[0]["link_Name"]);
                links.Links_UPDATE("2", "Pic", "http://pic.example/", "http://pic.example/i.png", "1", "0", "0");
                DataView shown = links.Links_Select();
                // After Links_UPDATE on id 2 with its last two arguments "0", Links_Select and
                // log_BlogLinks both show only "Ann's".
                Assert.Equal(1, shown.Count);
                Assert.Equal("Ann's", shown[0]["link_Name"]);
                DataView side = new blog_module().log_BlogLinks();
                Assert.Equal(1, side.Count);
                Assert.Equal("Ann's", side[0]["link_Name"]);
                links.Links_DELETE("1");
                Assert.Equal(1, links.Links_List().Count);
            });
        }

        [Fact]
        public void Keywords()
        {
            Site.Run(() =>
            {
                blog_Keywords keywords = new blog_Keywords();
                keywords.Keywords_INSERT("http://k.example/", "key");
                keywords.Keywords_INSERT("http://l.example/", "lock");
                keywords.Keywords_UPDATE("1", "http://k.example/2", "key's");
                // The apostrophe in the new text survives the update.
                Assert.Equal("key's", keywords.Keywords_List()[0]["key_Text"]);
                keywords.Keywords_DELETE("1");
                Assert.Equal("lock", keywords.Keywords_List()[0]["key_Text"]);
            });
        }

        [Fact]
        public void Smilies()
        {
            Site.Run(() =>
            {
                blog_Smilies smilies = new blog_Smilies();
                smilies.Smilies_INSERT("smile.gif", ":)");
                smilies.Smilies_INSERT("cry.gif", ":'(");
                smilies.Smilies_UPDATE("1", "wink.gif", ";')");
                Assert.Equal("wink.gif ;')", smilies.Smilies_List()[0]["sm_Image"] + " " + smilies.Smilies_List()[0]["sm_Text"]);
                // A non-numeric id is ignored; deleting id 1 leaves ":'(" as the first row.
                smilies.Smilies_DELETE("abc");
                smilies.Smilies_DELETE("1");
                Assert.Equal(":'(", smilies.Smilies_List()[0]["sm_Text"]);
            });
        }

        [Fact]
        public void SpamWords()
        {
            Site.Run(() =>
            {
                blog_spam spam = new blog_spam();
                spam.Spam_INSERT("casino");
                spam.Spam_INSERT("pills");
                spam.Spam_UPDATE("1", "don't");
                // The test expects the updated id 1 at index 1 of Spam_List.
                Assert.Equal("don't", spam.Spam_List()[1]["spam_name"]);
                spam.Spam_DELETE("2");
                spam.Spam_DELETE("abc");
                Assert.Equal(1, spam.Spam_List().Count);
            });
        }
    }
}
