// Part of the stand-in for the Jet OLE DB provider (see OleDb.cs): the one place where the Jet
// SQL that src/ writes becomes SQLite's, the Data Source of a Jet connection string, and Jet's
// Int, CStr, Year and Month as SQLite functions.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal static class JetSql
    {
        private static readonly Regex Top = new Regex(@"\bSELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);

        static JetSql()
        {
            SqliteFunction.RegisterFunction(typeof(JetInt));
            SqliteFunction.RegisterFunction(typeof(JetCStr));
            SqliteFunction.RegisterFunction(typeof(JetYear));
            SqliteFunction.RegisterFunction(typeof(JetMonth));
        }

        /// <summary>
        /// The file named by "Data Source=" in a Jet connection string.
        /// </summary>
        public static string DataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    return part.Substring(equals + 1).Trim();
            }
            throw new ArgumentException("No Data Source in the connection string.");
        }

        public static SqliteConnection Connect(string path)
        {
            return new SqliteConnection("Data Source=" + path + ";Version=3");
        }

        public static string ToSqlite(string sql)
        {
            Match top;
            while ((top = FindOutsideQuotes(sql)) != null)
            {
                int end = EndOfSelect(sql, top.Index + top.Length);
                // Jet's TOP n also returns rows that tie with the last one on the ORDER BY, while
                // the LIMIT n written here stops at exactly n rows.
                sql = sql.Substring(0, top.Index) + "SELECT " + sql.Substring(top.Index + top.Length, end - top.Index - top.Length).TrimEnd()
                    + " LIMIT " + top.Groups[1].Value + sql.Substring(end);
            }

            StringBuilder result = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'')
                {
                    int close = EndOfLiteral(sql, i);
                    result.Append(sql, i, close - i + 1);
                    i = close;
                }
                else if (c == '#' && sql.IndexOf('#', i + 1) > 0)
                {
                    // A Jet date literal, written with the current culture's date format.
                    int close = sql.IndexOf('#', i + 1);
                    DateTime date = DateTime.Parse(sql.Substring(i + 1, close - i - 1), CultureInfo.CurrentCulture);
                    result.Append('\'').Append(date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)).Append('\'');
                    i = close;
                }
                else if (c == '+' && (NextNonSpace(sql, i, -1) == '\'' || NextNonSpace(sql, i, 1) == '\''))
                {
                    // Jet also joins two text operands with +, but here only a + beside a quoted
                    // literal becomes ||; a + between two column names stays, and SQLite then adds
                    // them as numbers.
                    result.Append("||");
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }

        private static Match FindOutsideQuotes(string sql)
        {
            for (Match match = Top.Match(sql); match.Success; match = match.NextMatch())
            {
                if (!InsideLiteral(sql, match.Index)) return match;
            }
            return null;
        }

        private static bool InsideLiteral(string sql, int position)
        {
            for (int i = 0; i < position; i++)
            {
                if (sql[i] == '\'')
                {
                    i = EndOfLiteral(sql, i);
                    if (i >= position) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The position of the quote that closes the literal opened at start ('' stays inside).
        /// </summary>
        private static int EndOfLiteral(string sql, int start)
        {
            int i = start + 1;
            while (i < sql.Length)
            {
                if (sql[i] == '\'')
                {
                    if (i + 1 < sql.Length && sql[i + 1] == '\'') i += 2;
                    else return i;
                }
                else i++;
            }
            return sql.Length - 1;
        }

        /// <summary>
        /// Where the SELECT that goes on at start ends: the parenthesis that closes around it, or
        /// the end of the text.
        /// </summary>
        private static int EndOfSelect(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i++)
            {
                if (sql[i] == '\'') i = EndOfLiteral(sql, i);
                else if (sql[i] == '(') depth++;
                else if (sql[i] == ')' && depth-- == 0) return i;
            }
            return sql.Length;
        }

        private static char NextNonSpace(string sql, int i, int step)
        {
            for (i += step; i >= 0 && i < sql.Length; i += step)
            {
                if (!char.IsWhiteSpace(sql[i])) return sql[i];
            }
            return ' ';
        }

        private static DateTime? Date(object value)
        {
            if (value == null || value is DBNull) return null;
            return Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }

        [SqliteFunction(Name = "Int", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class JetInt : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull) return null;
                return (long)Math.Floor(Convert.ToDouble(args[0], CultureInfo.InvariantCulture));
            }
        }

        [SqliteFunction(Name = "CStr", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class JetCStr : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Convert.ToString(args[0], CultureInfo.InvariantCulture);
            }
        }

        [SqliteFunction(Name = "Year", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class JetYear : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? date = Date(args[0]);
                return date.HasValue ? (object)date.Value.Year : null;
            }
        }

        [SqliteFunction(Name = "Month", Arguments = 1, FuncType = FunctionType.Scalar)]
        private class JetMonth : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? date = Date(args[0]);
                return date.HasValue ? (object)date.Value.Month : null;
            }
        }
    }
}
