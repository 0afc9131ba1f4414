/*
 * Runs each test body inside Mono's ASP.NET host. The first Run builds a temporary site folder
 * from the test output's assemblies and web.config, creates the application host and keeps that
 * host's AppDomain. Every Run then rebuilds App_Data/blog.db from blog.sql, hands the body over
 * through the domain's data slot and executes it there with DoCallBack. Page and Output share the
 * static writer of the current request, and static fields exist separately in each AppDomain. Test
 * parallelization is turned off because all tests share this host, this folder and this one
 * database file.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ALLATRO.Tests
{
    /// <summary>
    /// Runs a test's body inside Mono's ASP.NET host, in-process, on a site folder with the
    /// project's web.config, its assemblies in bin and a fresh App_Data/blog.db made from
    /// src/blog.sql. The body starts as a request for default.aspx.
    /// </summary>
    public class Site : MarshalByRefObject
    {
        /// <summary>
        /// The test output folder, which holds the assemblies, site/web.config and blog.sql.
        /// </summary>
        private static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A unique temporary folder for each test process, so separate runs never share a site.
        /// </summary>
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "allatro-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Set on the first Run and reused afterwards; the ASP.NET host is created once per
        /// process.
        /// </summary>
        private static AppDomain domain;
        /// <summary>
        /// Lives in the host domain, since only Page and Output, run there, touch it.
        /// </summary>
        private static StringWriter output;

        /// <summary>
        /// Called through the proxy that CreateApplicationHost returns, so this gives back the
        /// host's AppDomain, not the caller's.
        /// </summary>
        public AppDomain Domain()
        {
            return AppDomain.CurrentDomain;
        }

        public static void Run(Action body)
        {
            if (domain == null)
            {
                Directory.CreateDirectory(Path.Combine(Root, "bin"));
                Directory.CreateDirectory(Path.Combine(Root, "App_Data"));
                foreach (string dll in Directory.GetFiles(Here, "*.dll"))
                    File.Copy(dll, Path.Combine(Root, "bin", Path.GetFileName(dll)), true);
                File.Copy(Path.Combine(Here, "site", "web.config"), Path.Combine(Root, "web.config"), true);
                domain = ((Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", Root)).Domain();
            }
            string db = Path.Combine(Root, "App_Data", "blog.db");
            // File.Delete does not throw when the file is missing, so the first run needs no
            // special case.
            File.Delete(db);
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + db))
            {
                connection.Open();
                // The whole schema script runs as one command.
                new SqliteCommand(File.ReadAllText(Path.Combine(Here, "blog.sql")), connection).ExecuteNonQuery();
            }
            // DoCallBack takes a parameterless static method, so the body travels through the
            // domain data slot.
            domain.SetData("body", body);
            domain.DoCallBack(Invoke);
        }

        private static void Invoke()
        {
            try
            {
                // Every body starts as a request for default.aspx, before any Site.Page call of
                // its own.
                Page("default.aspx", "");
                ((Action)AppDomain.CurrentDomain.GetData("body"))();
            }
            catch (Exception e)
            {
                // The failure is rethrown as a plain Exception holding the full text, so its type,
                // message and stack reach the test runner as a string.
                throw new Exception(e.ToString());
            }
        }

        /// <summary>A new request, as a page gets it.</summary>
        public static void Page(string page, string query)
        {
            // A new writer for each request, so Output shows only this request's response.
            output = new StringWriter();
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest(page, query, output));
        }

        /// <summary>What the current request has written to its response.</summary>
        public static string Output()
        {
            // The response buffers its output, so it is flushed before the writer is read.
            HttpContext.Current.Response.Flush();
            return output.ToString();
        }

        public static void Cookie(string name, string value)
        {
            // Adds the cookie to the incoming request, as though the browser had sent it.
            HttpContext.Current.Request.Cookies.Add(new HttpCookie(name, value));
        }

        public static string DataFile(string file)
        {
            return System.IO.Path.Combine(HttpContext.Current.Server.MapPath("~/App_Data"), file);
        }
    }
}

namespace ALLATRO.Tests
{
    using ALLATRO.DB;

    /// <summary>Rows that several tests start from, written through the back end.</summary>
    public static class Given
    {
        public static void Category(string name, string order, string outLink, string url, string local, string secret)
        {
            // The intro and image are built from the name, so "Notes" gives "Notes intro" and
            // "Notes.gif".
            new blog_Category().Category_INSERT(name, order, name + " intro", outLink, url, name + ".gif", local, secret);
        }

        public static void Post(string cateId, string title, string time, string draft, string show, string tags)
        {
            // Every post is written by alice, with the text built from the title, so "First" gets
            // "First text".
            new blog_Content().logcomm(cateId, title, "intro", "alice", "", "", "", title + " text", time, "0", "0", "0", "0", show, "", "", "", draft, tags);
        }

        public static void Comment(string postId, string text)
        {
            // Comments are posted as bob from 127.0.0.1.
            new blog_Comment().postcomm(postId, text, "bob", "0", "0", "0", "0", "127.0.0.1", "0");
        }
    }
}
