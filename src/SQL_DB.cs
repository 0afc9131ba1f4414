/*
 * Manages Access database files on disk for the site: creating an empty one, copying it out as a
 * backup or back in as a restore, and compacting it in place. The backup, restore and compact
 * methods take an empty path to mean the site's own database, found by mapping the
 * "ConnectionString" entry through the web server, so they need a live HTTP request in that case.
 */
namespace ALLATRO.DB
{
	using System;
	using System.IO;//要加载此类才能对数据据库处理
	using System.Configuration;//配置类
	using System.Web;
	using ALLATRO.COMP;

	public class SQL_DB:SqlDataBase
	{

		/// <summary>
		/// 创建一个Access数据库(文件名不能已经存在)
		/// </summary>
		/// <param name="mdbPath">创建的数据库文件名</param>
		public void Create(string mdbPath)
		{
			// Creation refuses to touch an existing file, so the caller must delete or rename it
			// first.
			if(File.Exists(mdbPath))
			{
				//目标数据库已存在,无法创建,抛出异常
				throw new Exception("目标数据库已存在,无法创建");
			}
				
			// The file path is turned into a Jet 4.0 OLE DB connection string, which is the form
			// the ADOX catalog expects.
			mdbPath = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath;

			ADOX.CatalogClass cat = new ADOX.CatalogClass();
			cat.Create(mdbPath);
		}

		/// <summary>
		/// 备份数据库
		/// </summary>
		public void backup_db(string mdb1,string mdb2)
		{
			if(mdb1=="")
			{
				// The configured connection string is used as a virtual path here and mapped to a
				// physical file.
				mdb1 = HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
			}

			if(!File.Exists(mdb1))
			{
				//检查源数据库是否存在,不存在抛出异常
				throw new Exception("源数据库不存在");
			}

			try
			{
				// Passing true overwrites any existing backup with the same name.
				File.Copy(mdb1, mdb2, true);
			}
			catch(IOException Ex)
			{
				// Only IOException is wrapped, with its full text as the message; other failures
				// from File.Copy propagate unchanged.
				throw new Exception(Ex.ToString());
			}
		}	
		/// <summary>
		/// 还原数据库
		/// </summary>
		/// <param name="mdb1"></param>
		/// <param name="mdb2"></param>
		public void restore_db(string mdb1,string mdb2)
		{

			// For a restore the empty default applies to the destination, so the backup is copied
			// over the live database.
			if(mdb2=="")
			{
				mdb2= HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
			}

			if(!File.Exists(mdb1))
			{
				//检查备份数据库是否存在,不存在抛出异常
				throw new Exception("备份数据库不存在");
			}

			try
			{
				File.Copy(mdb1, mdb2, true);
			}
			catch(IOException Ex)
			{
				throw new Exception(Ex.ToString());
			}

		}

		/// <summary>
		/// 压缩Access数据库文件
		/// </summary>
		public void Compact(string mdbPath) 
		{
			string bakMdbPath;					//备份数据库路径
			string destconn;					//压缩后生成的数据库连接字符串
			string sourceconn;					//压缩前的数据库连接字符串
			//采用JET连接字符串连接JET引擎来压缩数据库

			if(mdbPath=="")
			{
				mdbPath = HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
			}

			if(!File.Exists(mdbPath))
			{
				//检查要压缩的数据库是否存在,不存在抛出异常
				throw new Exception("目标数据库不存在,无法压缩");
			}

			// The temporary name joins unpadded year, month, day, hour, minute and second with no
			// separators, plus ".bak".
			bakMdbPath = DateTime.Now.Year.ToString();
			bakMdbPath = bakMdbPath + DateTime.Now.Month.ToString();
			bakMdbPath = bakMdbPath + DateTime.Now.Day.ToString();
			bakMdbPath = bakMdbPath + DateTime.Now.Hour.ToString();
			bakMdbPath = bakMdbPath + DateTime.Now.Minute.ToString();
			bakMdbPath = bakMdbPath + DateTime.Now.Second.ToString();
			bakMdbPath= bakMdbPath + ".bak";
			// The temporary file goes in the same folder as the database; with no backslash in the
			// path, LastIndexOf gives -1 and the name stays relative.
			bakMdbPath = mdbPath.Substring(0,mdbPath.LastIndexOf("\\")+1) + bakMdbPath;
			
			destconn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + bakMdbPath;
			sourceconn = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdbPath;
			
			JRO.JetEngineClass jet = new JRO.JetEngineClass();
			// Jet writes a compacted copy to the temporary file, leaving the source untouched.
			jet.CompactDatabase(sourceconn,destconn);

			// The compacted copy replaces the original and is then removed, so the database keeps
			// its path.
			File.Copy(bakMdbPath, mdbPath, true);
			File.Delete(bakMdbPath);
		}

	}
}
