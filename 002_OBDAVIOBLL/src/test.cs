/*
 * Reads tables from the SQLite file database named by SysSetting._connectionString. Each public
 * method opens its own connection inside a using block, so no connection stays open between calls.
 * Most methods fill a DataSet with rows from tb_equip, limited to enabled rows (isEnable='1') and
 * ordered by equipID, and name the result table after the source table. Others read tb_ModelType
 * or scan tb_operator.
 */
using System;
using System.Data.SQLite;
using System.Data;

using TCS.DataAccess;
using TCS.Common;


namespace TCS.BLL
{
    public class Test
    {
        SQLiteConnection m_dbConnection;

        private void connectToDatabase()
        {
            m_dbConnection = new SQLiteConnection(SysSetting._connectionString);
            m_dbConnection.Open();
        }

        /// <summary>
        /// Reads every row of tb_operator and keeps the third column (index 2) of whichever row is
        /// read last. The query has no ORDER BY, so which row that is depends on SQLite's order. It
        /// returns an empty string when the table has no rows.
        /// </summary>
        public String GetName()
        {
            String strValue = String.Empty;
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                connection.Open();
                SQLiteCommand command = new SQLiteCommand("select * from tb_operator", connection);

                SQLiteDataReader dataReader = command.ExecuteReader();
                while (dataReader.Read())
                {
                    strValue = dataReader[2].ToString();
                }
                connection.Close();
            }                        
            return strValue;
        }

        /// <summary>
        /// Returns all enabled equipment rows. The connection is opened just before Fill and is
        /// closed when the using block ends.
        /// </summary>
        public DataSet GetEquipData()
        {
            DataSet ds =new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                using (var cmd = new SQLiteCommand("select * from tb_equip where isEnable='1' order by equipid asc", connection))
                {
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;             
                    sda.Fill(ds, "tb_equip");                    
                    return ds;
                }
            }            
        }

        /// <summary>
        /// ServerID is bound as a parameter rather than joined into the SQL. A null argument
        /// becomes an empty string, so it matches rows whose ServerID is '' rather than rows where
        /// it is NULL.
        /// </summary>
        public DataSet GetEquipData(string strServerID)
        {
            DataSet ds = new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                using (var cmd = new SQLiteCommand("select * from tb_equip where isEnable='1' and ServerID=@ServerID order by equipid asc", connection))
                {
                    cmd.Parameters.AddWithValue("@ServerID", strServerID ?? string.Empty);
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;
                    sda.Fill(ds, "tb_equip");
                    return ds;
                }
            }
        }

        /// <summary>
        /// Returns every model type, without the enabled filter, in a table named "tb_ModelType".
        /// </summary>
        public DataSet GetEquipModelData()
        {
            DataSet ds = new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                using (var cmd = new SQLiteCommand("select * from tb_ModelType order by ModelTypeID asc", connection))
                {
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;
                    sda.Fill(ds, "tb_ModelType");
                    return ds;
                }
            }
        }

        /// <summary>
        /// Selects only equipID and the two voltage columns of enabled equipment.
        /// </summary>
        public DataSet GetEquipDataVoltage()
        {
            DataSet ds = new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                using (var cmd = new SQLiteCommand("select equipID,equipVoltageSV,equipVoltagePV from tb_equip where isEnable='1' order by equipid asc", connection))
                {
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;
                    sda.Fill(ds, "tb_equip");
                    return ds;
                }
            }
        }
        /// <summary>
        /// Uses the same 36-row paging as the in-memory version, but reads enabled rows from the
        /// file database. For example, page 2 gives "limit 36,36", which is rows 37–72.
        /// </summary>
        public DataSet GetEquipData(int page) 
        {
            DataSet ds = new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                string sqlStr = "select * from tb_equip where isEnable='1' order by equipid asc";
                sqlStr += ",equipid limit " + (36*(page-1)).ToString() + ",36";
                using (var cmd = new SQLiteCommand(sqlStr, connection))
                {
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;
                    sda.Fill(ds, "tb_equip");
                    return ds;
                }
            }
        }
        /// <summary>
        /// Returns enabled equipment whose equipStateOnOFF equals the literal value written in the
        /// query.
        /// </summary>
        public DataSet GetEquipDataHide()
        {
            DataSet ds = new DataSet();
            using (var connection = new SQLiteConnection(SysSetting._connectionString))
            {
                using (var cmd = new SQLiteCommand("select * from tb_equip where isEnable='1' and equipStateOnOFF='屏蔽' order by equipid asc", connection))
                {
                    SQLiteDataAdapter sda = new SQLiteDataAdapter();
                    connection.Open();
                    sda.SelectCommand = cmd;
                    sda.Fill(ds, "tb_equip");
                    return ds;
                }
            }
        }

        /// <summary>
        /// Opens nothing, because each query method creates its own connection.
        /// </summary>
        public Test()
        {
         
        }



    }
}
