using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.IO;
using TCS.Common;

namespace TCS.DataAccess
{
    /// <summary>
    /// Runs SQL on the database of SysSetting._connectionString, with a new connection per call
    /// (the UI, polling and mould-export threads all call it).
    /// </summary>
    public static class DbHelperSQLite
    {
        // The program's first database use comes through here (MonitorCB's constructor).
        static DbHelperSQLite()
        {
            CreateDatabase();
        }

        /// <summary>
        /// Creates the database file from TCS.sql beside the program when the file does not exist.
        /// </summary>
        public static void CreateDatabase()
        {
            string strFile = new SQLiteConnectionStringBuilder(SysSetting._connectionString).DataSource;
            if (File.Exists(strFile))
            {
                return;
            }
            string strSchema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TCS.sql"));
            ExecuteSql(strSchema);
        }

        /// <summary>
        /// Rows affected; sql may hold several statements separated by ';'.
        /// </summary>
        public static int ExecuteSql(string SQLString, params SQLiteParameter[] cmdParms)
        {
            using (SQLiteConnection connection = new SQLiteConnection(SysSetting._connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(SQLString, connection))
            {
                cmd.Parameters.AddRange(cmdParms);
                connection.Open();
                return cmd.ExecuteNonQuery();
            }
        }

        public static DataSet Query(string SQLString)
        {
            DataSet ds = new DataSet();
            using (SQLiteConnection connection = new SQLiteConnection(SysSetting._connectionString))
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(SQLString, connection))
            {
                da.Fill(ds, "ds");
            }
            return ds;
        }

        /// <summary>
        /// For "select count(1) ...": false when the count is 0 or there is none.
        /// </summary>
        public static bool Exists(string strSql)
        {
            using (SQLiteConnection connection = new SQLiteConnection(SysSetting._connectionString))
            using (SQLiteCommand cmd = new SQLiteCommand(strSql, connection))
            {
                connection.Open();
                object obj = cmd.ExecuteScalar();
                return obj != null && obj != DBNull.Value && Convert.ToInt64(obj) != 0;
            }
        }

        /// <summary>
        /// Runs each entry (a string or StringBuilder, maybe several statements) in one
        /// transaction; on any failure nothing is kept and the error is thrown.
        /// </summary>
        public static void ExecuteSqlTran(ArrayList SQLStringList)
        {
            using (SQLiteConnection connection = new SQLiteConnection(SysSetting._connectionString))
            {
                connection.Open();
                using (SQLiteTransaction tx = connection.BeginTransaction())
                using (SQLiteCommand cmd = new SQLiteCommand(connection))
                {
                    cmd.Transaction = tx;
                    try
                    {
                        foreach (object strSql in SQLStringList)
                        {
                            cmd.CommandText = strSql.ToString();
                            if (cmd.CommandText.Trim().Length > 0)
                            {
                                cmd.ExecuteNonQuery();
                            }
                        }
                        tx.Commit();
                    }
                    catch (Exception)
                    {
                        tx.Rollback();
                        throw;
                    }
                }
            }
        }
    }
}
