/*
 * Keeps a private SQLite database in memory on one connection that is opened in the constructor
 * and reused by every query here. An in-memory database lives only as long as its connection, so
 * all tables and rows vanish when the object is disposed. BackupDatabase copies the whole main
 * schema between a file database and this memory copy, in either direction. The usual order is to
 * construct, load from a file so that tb_equip exists in memory, then query through
 * GetEquipDataMem, Exists or GetSingle, save back to the file, and finally Dispose. CreateTable
 * sends its SQL through DbHelperSQLite rather than through this connection.
 */
using System;
using System.Data.SQLite;
using System.Data;

using System.Text;
using TCS.DataAccess;
using log4net;
using TCS.Common;


namespace TCS.BLL
{
    public class SQLiteMemoryManager : IDisposable
    {
        /// <summary>
        /// The only handle on the in-memory data; closing or disposing it discards every table it
        /// holds.
        /// </summary>
        private SQLiteConnection _globalConnection;
        private ILog _log = LogManager.GetLogger(typeof(SQLiteMemoryManager));

        /// <summary>
        /// 构造
        /// </summary>
        public SQLiteMemoryManager()
        {
            // ":memory:" tells SQLite to build the database in RAM, private to this one
            // connection, instead of in a file.
            string connectionString = "Data Source=:memory:;Version=3;New=True;";
            _globalConnection = new SQLiteConnection(connectionString);
            _globalConnection.Open();
        }
        public void CreateTable()
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("CREATE TABLE [tb_equip] (");
            strSql.Append("[equipID] NUMBER,");
            strSql.Append("[equipName] VARCHAR2,");
            strSql.Append("[equipGroup] VARCHAR2,");
            strSql.Append("[equipTempCurrent] VARCHAR2,");
            strSql.Append("[equipPercent] VARCHAR2,");
            strSql.Append("[equipElec] VARCHAR2,");
            strSql.Append("[equipTempSet] VARCHAR2,");
            strSql.Append("[equipMode] VARCHAR2,");
            strSql.Append("[equipValve] VARCHAR2,");
            strSql.Append("[equipState] VARCHAR2,");
            strSql.Append("[equipTrouble] VARCHAR2,");
            strSql.Append("[equipNote] VARCHAR2,");
            strSql.Append("[equipElecUnit] VARCHAR2,");
            strSql.Append("[equipValveUnit] VARCHAR2,");
            strSql.Append("[equipTempUnit] VARCHAR2,");
            strSql.Append("[EquipErrorCode] VARCHAR2,");
            strSql.Append("[equipSoftStartTime] VARCHAR2,");
            strSql.Append("[equipTempLineType] VARCHAR2,");
            strSql.Append("[equipAlarmTempHigh] VARCHAR2,");
            strSql.Append("[equipAlarmTempLow] VARCHAR2,");
            strSql.Append("[equpPIDF] VARCHAR2,");
            strSql.Append("[equipWaitTime] VARCHAR2,");
            strSql.Append("[equipWaitPercent] VARCHAR2,");
            strSql.Append("[equipSensorLocation] VARCHAR2,");
            strSql.Append("[equipStateOnOFF] VARCHAR2,");
            strSql.Append("[equipModeRemind] VARCHAR2,");
            strSql.Append("[equipPercentRemind] VARCHAR2,");
            strSql.Append("[equipIsCheck] VARCHAR2,");
            // equipID is the primary key, so a second row with the same equipID is rejected.
            // SQLite accepts the Oracle-style type names and applies its affinity rules: NUMBER
            // gets numeric affinity, and VARCHAR2 gets text affinity because it contains "CHAR".
            strSql.Append("CONSTRAINT [sqlite_autoindex_tb_equip_1] PRIMARY KEY ([equipID]));");

            if (_globalConnection.State == ConnectionState.Closed)
            {
                _globalConnection.Open();
            }
            // The statement runs through DbHelperSQLite.ExecuteSqlMem, not through this class's
            // ExecuteSqlMem on _globalConnection.
            DbHelperSQLite.ExecuteSqlMem(strSql.ToString());
        }

        /// <summary>
        /// Returns one page of 36 rows from the in-memory tb_equip, ordered by equipID. The result
        /// table inside the DataSet is named "ds".
        /// </summary>
        public DataSet GetEquipDataMem(int page) 
        {
            DataSet ds = new DataSet();
            
            if (_globalConnection.State == ConnectionState.Closed)
            {
                _globalConnection.Open();
            }

            string sqlStr = "select * from [tb_equip] order by equipid asc";
            // SQLite reads "limit offset,count" here. For example, page 1 gives "limit 0,36" (rows
            // 1–36), and page 3 gives 36*2 = "limit 72,36" (rows 73–108).
            sqlStr += ",equipid limit " + (36*(page-1)).ToString() + ",36";
            using (SQLiteCommand cmd = new SQLiteCommand(sqlStr, _globalConnection))
            {
                SQLiteDataAdapter sqlDa = new SQLiteDataAdapter();
                sqlDa.SelectCommand = cmd;             
                sqlDa.Fill(ds, "ds");                
                return ds;
            }
        }
        /// <summary>
        /// 是否存在该设备
        /// </summary>
        public bool Exists(decimal equipID)
        {
            // Counts the rows with this equipID in the in-memory tb_equip. The overload below
            // turns the count into true or false.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tb_equip]");
            strSql.Append(" where equipID=@equipID ");
          
            SQLiteParameter[] parameters = { 
					new SQLiteParameter("@equipID", DbType.UInt32, int.MaxValue)			
			};    
            parameters[0].Value = equipID;
            return (Exists(strSql.ToString(), parameters));
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string strSql, params SQLiteParameter[] cmdParms)
        {
            // A null or DBNull scalar counts as 0. Any other value is parsed from its text, so a
            // count of "3" returns true, and a value that is not an integer makes int.Parse throw.
            object obj = GetSingle(strSql, cmdParms);
            int cmdresult;
            if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
            {
                cmdresult = 0;
            }
            else
            {
                cmdresult = int.Parse(obj.ToString());
            }
            if (cmdresult == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 执行查询语句，返回object
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>object</returns>
        public object GetSingle(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // Runs the statement on the shared in-memory connection and returns the first column
            // of the first row. Both "no row" and SQL NULL come back as null.
            using (SQLiteCommand cmd = new SQLiteCommand(SQLString, _globalConnection))
            {
                try
                {
                    PrepareCommand(cmd, null, SQLString, cmdParms);
                    object obj = cmd.ExecuteScalar();
                    // Removing the parameters detaches the caller's SQLiteParameter objects from
                    // this command before it is disposed.
                    cmd.Parameters.Clear();
                    if ((Object.Equals(obj, null)) || (Object.Equals(obj, System.DBNull.Value)))
                    {
                        return null;
                    }
                    else
                    {
                        return obj;
                    }
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    // Callers receive a plain Exception that carries only the message text. The
                    // SQLite error code and the original exception are not attached.
                    throw new Exception(e.Message);
                }
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <returns>影响的记录数</returns>
        public int ExecuteSqlMem(string SQLString, params SQLiteParameter[] cmdParms)
        {
            // Returns the number of rows that ExecuteNonQuery reports as changed. SQLite errors
            // are rewrapped in the same way as in GetSingle.
            using (SQLiteCommand cmd = new SQLiteCommand(SQLString, _globalConnection))
            {
                try
                {
                    PrepareCommand(cmd, null, SQLString, cmdParms);
                    cmd.Connection = _globalConnection;
                    int rows = cmd.ExecuteNonQuery();
                    cmd.Parameters.Clear();        
                    
                    return rows;
                }
                catch (System.Data.SQLite.SQLiteException e)
                {
                    throw new Exception(e.Message);
                }
            }
        }


        /// <summary>
        /// Reopens the shared connection if it is not open, then binds the command to that
        /// connection. A transaction is attached only when one is given. Parameters are skipped
        /// only when cmdParms is null; an empty params array simply adds nothing.
        /// </summary>
        public void PrepareCommand(SQLiteCommand cmd, SQLiteTransaction trans, string cmdText, SQLiteParameter[] cmdParms)
        {
            if (_globalConnection.State != ConnectionState.Open)
            {
                _globalConnection.Open();
            }            
            
            cmd.Connection = _globalConnection;            
            cmd.CommandText = cmdText;
            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }


        /// <summary>
        /// 在数据库文件与内存之间备份数据
        /// </summary>
        public void BackupDatabase(String dbFileConnectionString, bool isFileToMemory)
        {
            // The temporary connection built from the given string is disposed after the copy,
            // while the in-memory connection stays open.
            using (var databaseSource = new SQLiteConnection(dbFileConnectionString))
            {
                BackupDatabase(databaseSource, isFileToMemory);
            }
        }

        public void BackupDatabase(string dbPath, string password, bool isFileToMemory)
        {
            // The source connection is built from SysSetting._connectionString and disposed once
            // the copy finishes.
            using (var databaseSource = new SQLiteConnection(SysSetting._connectionString))
            {
                BackupDatabase(databaseSource, isFileToMemory);
            }
        }

        /// <summary>
        /// The file connection is opened if needed and left open, because its owner is the caller.
        /// The page count -1 copies every page in a single step, with no progress callback and no
        /// retry delay.
        /// </summary>
        public void BackupDatabase(SQLiteConnection dbfileConnection, bool isFileToMemory)
        {
            if (dbfileConnection.State == ConnectionState.Closed)
            {
                dbfileConnection.Open();
            }


            // True copies the file's main database over the in-memory one, replacing what memory
            // held. False writes the memory copy over the file's main database.
            if (isFileToMemory)
            {
                dbfileConnection.BackupDatabase(this._globalConnection,
                        "main",
                        "main",
                        -1, null, 0);
            }
            else
            {
                _globalConnection.BackupDatabase(dbfileConnection,
                        "main",
                        "main",
                        -1, null, 0);
            }
        }

        

        /// <summary>
        /// The finalizer passes false: the connection may already have been finalized itself.
        /// </summary>
        ~SQLiteMemoryManager()
        {
            Dispose(false);
        }
        /// <summary>
        /// Disposing the connection frees the in-memory database. Suppressing finalization stops
        /// the finalizer from running again once this has happened.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the explicit Dispose path releases the connection. With false, nothing is done.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_globalConnection != null)
                {
                    _globalConnection.Dispose();
                }
            }
        }
    }
}
