/*
 * Wraps an OLE DB connection to the Jet database file named by the ConnectionString setting, and
 * gives subclasses query helpers that return DataSets, DataViews, DataTables, readers, scalar
 * strings or nothing. Each helper calls Open, runs one command and closes the connection again.
 * GetDataReader is the exception: it leaves closing to the returned reader. The parameterized
 * overloads pass their values through CreateCommand, which binds them to ? placeholders by
 * position. Connection, adapter, command and result objects live in instance fields, so calls on
 * one instance overwrite each other's fields.
 */
using System.Data.OleDb;
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace ALLATRO.DB
{
    public class SqlDataBase
    {
        /// <summary>
        /// Built when the object is constructed, so a live HttpContext is required at that moment;
        /// the configured value is treated as a site-relative path that MapPath turns into the
        /// physical database file path.
        /// </summary>
        private readonly string OleDbConnectionString = "Provider = Microsoft.Jet.OleDb.4.0; Data Source = " + HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString);
        /// <summary>
        /// Replaced on every Open call; Close disposes whichever connection it holds last.
        /// </summary>
        private OleDbConnection cn;
        private OleDbDataAdapter sda;
        private OleDbDataReader sdr;
        private OleDbCommand cmd;
        private DataSet ds;
        private DataView dv;


        /// <summary>
        /// 打开数据库
        /// </summary>
        public void Open()
        {
            // A fresh connection is created on every call, so no connection is reused across
            // helpers.
            cn = new OleDbConnection(this.OleDbConnectionString);
            this.cn.Open();
        }
        /// <summary>
        /// 关闭数据库
        /// </summary>
        public void Close()
        {
            // Guards against Close running before any Open; after Dispose the field still refers
            // to the disposed connection.
            if (cn != null)
            {
                cn.Close();
                cn.Dispose();
            }
        }

        /// <summary>
        /// 创建带参数的命令
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="values">参数值</param>
        /// <returns></returns>
        private OleDbCommand CreateCommand(string strSql, object[] values)
        {
            OleDbCommand command = new OleDbCommand(strSql, cn);
            if (values != null)
            {
                foreach (object value in values)
                {
                    // OLE DB ignores parameter names and binds by order, so values must follow the
                    // order of the ? marks in strSql; a null becomes DBNull.Value so it is sent as
                    // SQL NULL.
                    command.Parameters.AddWithValue("?", value ?? DBNull.Value);
                }
            }
            return command;
        }

        /// <summary>
        /// 执行SQL语句，返回DataSet
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        public DataSet GetDs(string strSql)
        {
            Open();
            try
            {
                // The DataSet is filled completely before the finally block closes the connection,
                // so the returned set stays usable afterwards.
                sda = new OleDbDataAdapter(strSql, cn);
                ds = new DataSet();
                sda.Fill(ds);
            }
            finally
            {
                Close();
            }
            return ds;
        }
        /// <summary>
        /// 执行SQL语句，返回DataSet
        /// </summary>
        /// <param name="ds">DataSet</param>
        /// <param name="strSql">sql语句</param>
        /// <param name="strTableName">表名</param>
        public void GetDs(DataSet ds, string strSql, string strTableName)
        {
            Open();
            try
            {
                sda = new OleDbDataAdapter(strSql, cn);
                // Fills the caller's DataSet under strTableName, so several queries can land in
                // one set as separate tables.
                sda.Fill(ds, strTableName);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 执行SQL语句，返回DataView
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        public DataView GetDv(string strSql)
        {
            // Tables[0] assumes the query produced a result table; a statement that returns none
            // makes this index throw.
            dv = GetDs(strSql).Tables[0].DefaultView;
            return dv;
        }

        /// <summary>
        /// 执行带参数的SQL语句，返回DataView
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="values">参数值</param>
        /// <returns></returns>
        public DataView GetDv(string strSql, params object[] values)
        {
            Open();
            try
            {
                cmd = CreateCommand(strSql, values);
                sda = new OleDbDataAdapter(cmd);
                ds = new DataSet();
                sda.Fill(ds);
            }
            finally
            {
                Close();
            }
            dv = ds.Tables[0].DefaultView;
            return dv;
        }

        /// <summary>
        /// 执行SQL语句，返回DataTable
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        public DataTable GetTable(string strSql)
        {
            return (GetDs(strSql).Tables[0]);
        }
        /// <summary>
        /// 执行SQL语句，获取当行记录
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        public OleDbDataReader GetDataReader(string strSql)
        {
            Open();
            try
            {
                cmd = new OleDbCommand(strSql, cn);
                // CloseConnection ties the connection to the reader, so the caller must close the
                // reader to release it; the connection is closed here only when execution fails.
                sdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch
            {
                Close();
                throw;
            }
            return sdr;
        }


        /// <summary>
        /// 执行SQL语句，不返回查询记录
        /// </summary>
        /// <param name="strSql">sql语句</param>
        public void RunSql(string strSql)
        {
            Open();
            try
            {
                cmd = new OleDbCommand(strSql, cn);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// 执行带参数的SQL语句，不返回查询记录
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="values">参数值</param>
        public void RunSql(string strSql, params object[] values)
        {
            Open();
            try
            {
                cmd = CreateCommand(strSql, values);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                Close();
            }
        }

        /// <summary>
        /// 执行SQL语句,获取记录的第一行第一列
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <returns></returns>
        public string RunSqlReturn(string strSql)
        {
            string str = "";
            Open();
            try
            {
                cmd = new OleDbCommand(strSql, cn);
                // ExecuteScalar gives null when no row comes back, and the catch turns the
                // resulting exception, like any other failure, into the initial empty string; a
                // NULL value also converts to an empty string.
                str = cmd.ExecuteScalar().ToString();
            }
            catch { }
            Close();
            return str;


        }

        /// <summary>
        /// 执行带参数的SQL语句,获取记录的第一行第一列
        /// </summary>
        /// <param name="strSql">sql语句</param>
        /// <param name="values">参数值</param>
        /// <returns></returns>
        public string RunSqlReturn(string strSql, params object[] values)
        {
            string str = "";
            Open();
            try
            {
                cmd = CreateCommand(strSql, values);
                // Same rule as the unparameterized overload: no row, NULL or any error in the try
                // block yields an empty string.
                str = cmd.ExecuteScalar().ToString();
            }
            catch { }
            Close();
            return str;
        }
    }
}
