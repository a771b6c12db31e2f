/*
 * Reads and writes the SQLite tables behind a set of numbered devices. These are the live device
 * table tb_equip, per-model device presets in tb_ModelTypeE, trouble and temperature logs, and
 * small settings tables for the serial port, background picture and group count. Most methods
 * build one SQL string in a StringBuilder, bind values through a SQLiteParameter array, and pass
 * both to DbHelperSQLite, treating a changed-row count above zero as success. The methods share no
 * state, and each call stands alone. The Add methods and the readers let exceptions from
 * DbHelperSQLite reach the caller, while most Update methods catch any exception and return false.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using TCS.Model;
using TCS.DataAccess;
using System.Windows;

namespace TCS.DataOperate
{
    /// <summary>
    /// Holds static members apart from UpdateIsEnable and GetEquipParamSet. Those two are instance
    /// methods, so they need an EquipOperator object, while the rest are called on the type itself.
    /// </summary>
    public  class EquipOperator
    {
        /// <summary>
        /// Inserts one tb_equip row covering 25 columns, from equipID to equipStateOnOFF. The
        /// insert does not supply equipPercentRemind or equipModeRemind, which UpdateEquip writes
        /// later. Exceptions from the helper are not caught here and reach the caller.
        /// </summary>
        public static bool AddEquip(equipModel model)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into tb_equip(");
            strSql.Append("equipID,equipName,equipGroup,equipTempCurrent,equipPercent,equipElec,equipTempSet,equipMode,equipValve,equipState,equipTrouble,equipNote,equipElecUnit,equipValveUnit,equipTempUnit,EquipErrorCode,equipSoftStartTime,equipTempLineType,equipAlarmTempHigh,equipAlarmTempLow,equpPIDF,equipWaitTime,equipWaitPercent,equipSensorLocation,equipStateOnOFF)");
            strSql.Append(" values (");
            strSql.Append("@equipID,@equipName,@equipGroup,@equipTempCurrent,@equipPercent,@equipElec,@equipTempSet,@equipMode,@equipValve,@equipState,@equipTrouble,@equipNote,@equipElecUnit,@equipValveUnit,@equipTempUnit,@EquipErrorCode,@equipSoftStartTime,@equipTempLineType,@equipAlarmTempHigh,@equipAlarmTempLow,@equpPIDF,@equipWaitTime,@equipWaitPercent,@equipSensorLocation,@equipStateOnOFF)");
            // Each parameter name must match a placeholder in the VALUES list, and its position
            // here fixes the index used by the Value assignments below. equipID is bound as UInt32
            // and every other column as text; 2147483647 is Int32.MaxValue, used as the declared
            // size for each of them.
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipID", DbType.UInt32,2147483647),
					new SQLiteParameter("@equipName", DbType.String,2147483647),
					new SQLiteParameter("@equipGroup", DbType.String,2147483647),
					new SQLiteParameter("@equipTempCurrent", DbType.String,2147483647),
					new SQLiteParameter("@equipPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipElec", DbType.String,2147483647),
					new SQLiteParameter("@equipTempSet", DbType.String,2147483647),
					new SQLiteParameter("@equipMode", DbType.String,2147483647),
					new SQLiteParameter("@equipValve", DbType.String,2147483647),
					new SQLiteParameter("@equipState", DbType.String,2147483647),
					new SQLiteParameter("@equipTrouble", DbType.String,2147483647),
					new SQLiteParameter("@equipNote", DbType.String,2147483647),
					new SQLiteParameter("@equipElecUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipValveUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipTempUnit", DbType.String,2147483647),
					new SQLiteParameter("@EquipErrorCode", DbType.String,2147483647),
					new SQLiteParameter("@equipSoftStartTime", DbType.String,2147483647),
					new SQLiteParameter("@equipTempLineType", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempHigh", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempLow", DbType.String,2147483647),
					new SQLiteParameter("@equpPIDF", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitTime", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipSensorLocation", DbType.String,2147483647),
					new SQLiteParameter("@equipStateOnOFF", DbType.String,2147483647)};
            // Values are assigned by index, so inserting or removing a parameter above shifts
            // every later slot; keep this list in the same order as the array.
            parameters[0].Value = model.equipID;
            parameters[1].Value = model.equipName;
            parameters[2].Value = model.equipGroup;
            parameters[3].Value = model.equipTempCurrent;
            parameters[4].Value = model.equipPercent;
            parameters[5].Value = model.equipElec;
            parameters[6].Value = model.equipTempSet;
            parameters[7].Value = model.equipMode;
            parameters[8].Value = model.equipValve;
            parameters[9].Value = model.equipState;
            parameters[10].Value = model.equipTrouble;
            parameters[11].Value = model.equipNote;
            parameters[12].Value = model.equipElecUnit;
            parameters[13].Value = model.equipValveUnit;
            parameters[14].Value = model.equipTempUnit;
            parameters[15].Value = model.EquipErrorCode;
            parameters[16].Value = model.equipSoftStartTime;
            parameters[17].Value = model.equipTempLineType;
            parameters[18].Value = model.equipAlarmTempHigh;
            parameters[19].Value = model.equipAlarmTempLow;
            parameters[20].Value = model.equpPIDF;
            parameters[21].Value = model.equipWaitTime;
            parameters[22].Value = model.equipWaitPercent;
            parameters[23].Value = model.equipSensorLocation;
            parameters[24].Value = model.equipStateOnOFF;
            // ExecuteSql returns the affected-row count: a single-row insert that succeeds gives 1
            // and so true, while 0 gives false.
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //更新一条数据
        public static bool UpdateEquip(equipModel model)
        {
            // Rewrites the tb_equip row found by equipID. equipGroup is not in the SET list, so
            // group changes go through UpdateEquipGroup. This method also writes the two Remind
            // columns that AddEquip leaves out. An unmatched equipID and any exception both return
            // false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip ");
                strSql.Append("set equipName=@equipName,equipTempCurrent=@equipTempCurrent,equipPercent=@equipPercent,equipElec=@equipElec,equipTempSet=@equipTempSet,equipMode=@equipMode,equipValve=@equipValve,equipState=@equipState,equipTrouble=@equipTrouble,equipNote=@equipNote,equipElecUnit=@equipElecUnit,equipValveUnit=@equipValveUnit,equipTempUnit=@equipTempUnit,EquipErrorCode=@EquipErrorCode,equipSoftStartTime=@equipSoftStartTime,equipTempLineType=@equipTempLineType,equipAlarmTempHigh=@equipAlarmTempHigh,equipAlarmTempLow=@equipAlarmTempLow,equpPIDF=@equpPIDF,equipWaitTime=@equipWaitTime,equipWaitPercent=@equipWaitPercent,equipSensorLocation=@equipSensorLocation,equipStateOnOFF=@equipStateOnOFF,equipPercentRemind=@equipPercentRemind,equipModeRemind=@equipModeRemind where equipID=@equipID ");
                // equipID comes last because it feeds the WHERE clause; its index 25 must stay in
                // step with the final Value assignment below.
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipName", DbType.String,2147483647),
					new SQLiteParameter("@equipTempCurrent", DbType.String,2147483647),
					new SQLiteParameter("@equipPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipElec", DbType.String,2147483647),
					new SQLiteParameter("@equipTempSet", DbType.String,2147483647),
					new SQLiteParameter("@equipMode", DbType.String,2147483647),
					new SQLiteParameter("@equipValve", DbType.String,2147483647),
					new SQLiteParameter("@equipState", DbType.String,2147483647),
					new SQLiteParameter("@equipTrouble", DbType.String,2147483647),
					new SQLiteParameter("@equipNote", DbType.String,2147483647),
					new SQLiteParameter("@equipElecUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipValveUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipTempUnit", DbType.String,2147483647),
					new SQLiteParameter("@EquipErrorCode", DbType.String,2147483647),
					new SQLiteParameter("@equipSoftStartTime", DbType.String,2147483647),
					new SQLiteParameter("@equipTempLineType", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempHigh", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempLow", DbType.String,2147483647),
					new SQLiteParameter("@equpPIDF", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitTime", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipSensorLocation", DbType.String,2147483647),
					new SQLiteParameter("@equipStateOnOFF", DbType.String,2147483647),
                    new SQLiteParameter("@equipPercentRemind", DbType.String,2147483647),
                    new SQLiteParameter("@equipModeRemind", DbType.String,2147483647),
					new SQLiteParameter("@equipID", DbType.UInt32,2147483647)};
                parameters[0].Value = model.equipName;
                parameters[1].Value = model.equipTempCurrent;
                parameters[2].Value = model.equipPercent;
                parameters[3].Value = model.equipElec;
                parameters[4].Value = model.equipTempSet;
                parameters[5].Value = model.equipMode;
                parameters[6].Value = model.equipValve;
                parameters[7].Value = model.equipState;
                parameters[8].Value = model.equipTrouble;
                parameters[9].Value = model.equipNote;
                parameters[10].Value = model.equipElecUnit;
                parameters[11].Value = model.equipValveUnit;
                parameters[12].Value = model.equipTempUnit;
                parameters[13].Value = model.EquipErrorCode;
                parameters[14].Value = model.equipSoftStartTime;
                parameters[15].Value = model.equipTempLineType;
                parameters[16].Value = model.equipAlarmTempHigh;
                parameters[17].Value = model.equipAlarmTempLow;
                parameters[18].Value = model.equpPIDF;
                parameters[19].Value = model.equipWaitTime;
                parameters[20].Value = model.equipWaitPercent;
                parameters[21].Value = model.equipSensorLocation;
                parameters[22].Value = model.equipStateOnOFF;
                parameters[23].Value = model.equipPercentRemind;
                parameters[24].Value = model.equipModeRemind;
                parameters[25].Value = model.equipID;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
        //得到、获取设备列表
        public static DataSet GetList(string strWhere)
        {
            // Returns the same 25 columns AddEquip writes, either from every row or from those
            // matching strWhere.
            StringBuilder strSql=new StringBuilder();
            strSql.Append("select equipID,equipName,equipGroup,equipTempCurrent,equipPercent,equipElec,equipTempSet,equipMode,equipValve,equipState,equipTrouble,equipNote,equipElecUnit,equipValveUnit,equipTempUnit,EquipErrorCode,equipSoftStartTime,equipTempLineType,equipAlarmTempHigh,equipAlarmTempLow,equpPIDF,equipWaitTime,equipWaitPercent,equipSensorLocation,equipStateOnOFF ");
            strSql.Append(" FROM tb_equip ");
            // strWhere is raw SQL placed after WHERE, so it must be a complete condition such as
            // equipGroup='2'. Whitespace-only text means no filter, and a null strWhere throws on
            // Trim.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            return DbHelperSQLite.Query(strSql.ToString());
        }

        //修改设备是否选择状态
        public static bool UpdateEquipCheck(string strEquipID)
        {
            // Marks one device as selected by setting equipIsCheck to 1. It never clears the flag
            // on other rows, unlike UpdateGroupChecked. The string ID goes into an Int32-typed
            // parameter, and a missing ID or any exception returns false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip ");
                strSql.Append("set equipIsCheck ");
                strSql.Append("=1");
                strSql.Append(" where equipID=@equipID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipID", DbType.Int32)};
                parameters[0].Value = strEquipID;
                int rows=DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //更新设备的分组
        public static bool UpdateEquipGroup(string strEquipID,string equipGroupID)
        {
            // Moves one device to another group by rewriting only equipGroup. The group is bound
            // as text and the ID as Int32. Zero matched rows and an exception both return false,
            // so the caller cannot tell them apart.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip ");
                strSql.Append("set equipGroup=@equipGroup");
                strSql.Append(" where equipID=@equipID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipGroup", DbType.String,2147483647),
					new SQLiteParameter("@equipID", DbType.Int32)};
                parameters[0].Value = equipGroupID;
                parameters[1].Value = strEquipID;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //设置设备配置表
        public static bool UpdateEquipSet(string strField, string strValue)
        {
            // Writes one column of the settings row with ID 1 in tb_equipSet. If that row is
            // absent nothing changes and false is returned, because this method never inserts.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equipSet ");
                // strField is spliced in as a column name, since column names cannot be bound as
                // parameters. It must be an exact tb_equipSet column; otherwise the statement
                // fails and the catch returns false. Only the value is bound.
                strSql.Append("set " + strField);
                strSql.Append(" =@value");
                strSql.Append(" where ID=1");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@value", DbType.String,2147483647)};
                parameters[0].Value = strValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //获取设备配置表
        public static string GetEquipSet(string strField)
        {
            // Reads one column, named by strField, from the settings row with ID 1 and returns the
            // first cell as text. A database NULL comes back as an empty string through
            // DBNull.ToString.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select " + strField);
            strSql.Append(" FROM tb_equipSet ");
            strSql.Append(" where ID=1");
            // There is no try here: if row 1 is missing, Rows[0] throws and the exception reaches
            // the caller.
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0].Rows[0][0].ToString();
        }
        //根据组号获取所有设备信息
        public static DataSet GetGroupEquip(string strGroup)
        {
            // Lists the ID and group of each device in one group, sorted by ascending EquipID. For
            // example, strGroup "3" yields only rows whose equipGroup is '3'.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EquipID,equipGroup ");
            // The group is compared as a single-quoted text literal, so QuoteText doubles any
            // quote in it first.
            strSql.Append(" FROM tb_equip where equipGroup='" + QuoteText(strGroup) + "' order by EquipID asc");
            return DbHelperSQLite.Query(strSql.ToString());
        }
        //根据组号选中组内所有设备
        public static bool UpdateGroupChecked(string strGroup)
        {
            // Selects the devices of one group and deselects all the others. Any exception returns
            // false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                // Two statements run in one call. The first clears equipIsCheck on every device,
                // then the second sets it to '1' for the chosen group, so afterwards only that
                // group's devices are selected. Reversing the order would clear the group as well.
                strSql.Append("update tb_equip set equipIsCheck='0'; update tb_equip ");
                strSql.Append("set equipIsCheck='1'");
                strSql.Append(" where equipGroup=@equipGroup");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipGroup", DbType.Int32)};
                parameters[0].Value = strGroup;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }

        }

        //启用屏蔽开关
        public bool UpdateIsEnable(string strNum)
        {
            // Enables devices by ID range. The first statement sets isEnable to '1' on every row,
            // then the second resets it to '0' for IDs above strNum. With strNum "40", IDs up to
            // 40 stay '1' and IDs above 40 become '0'; the order of the two statements is what
            // makes this work.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip set isEnable='1'; ");
                strSql.Append("update tb_equip set isEnable='0'");
                strSql.Append(" where equipID >@num;");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@num", DbType.Int32)};
                parameters[0].Value = strNum;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //判断设备警示是否存在
        public static bool ExistsEquipTrouble(string EquipID, string TroubleKind)
        {
            // Checks for a tb_trouble_log row with this device and trouble kind. AddEquipTrouble
            // and UpdateEquipTrouble use the same EquipID and TroubleKind pair, so a caller can
            // test here, then insert once or re-stamp the time. Both values are escaped with
            // QuoteText.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from tb_trouble_log");
            strSql.Append(" where equipID='" + QuoteText(EquipID) + "'");
            strSql.Append(" and TroubleKind='" + QuoteText(TroubleKind) + "'");
            return DbHelperSQLite.Exists(strSql.ToString());
        }
        //新增一条设备警示
        public static bool AddEquipTrouble(equipTrouble model)
        {
            // Appends one trouble entry, storing TroubleTime as whatever text the model carries.
            // Exceptions from the helper are not caught.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into tb_trouble_log(");
            strSql.Append("EquipID,TroubleKind,TroubleContent,TroubleTime)");
            strSql.Append(" values (");
            strSql.Append("@EquipID,@TroubleKind,@TroubleContent,@TroubleTime)");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@EquipID", DbType.String,2147483647),
					new SQLiteParameter("@TroubleKind", DbType.String,2147483647),
					new SQLiteParameter("@TroubleContent", DbType.String,2147483647),
					new SQLiteParameter("@TroubleTime", DbType.String,2147483647)};
            parameters[0].Value = model.EquipID;
            parameters[1].Value = model.TroubleKind;
            parameters[2].Value = model.TroubleContent;
            parameters[3].Value = model.TroubleTime;
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        //记录历史温度日志
        public static bool AddEquipTemp(equipTemperature model)
        {
            // Appends one temperature sample to tb_Temp_log. Unlike the device tables, the
            // readings here are bound as Decimal and the time as DateTime, so the model must hold
            // values of those kinds. Exceptions pass to the caller.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into tb_Temp_log(");
            strSql.Append("EquipID,EquipTempCurrent,EquipTempSet,EquipV,EquipA,EquipTroubleType,RecordTime)");
            strSql.Append(" values (");
            strSql.Append("@EquipID,@EquipTempCurrent,@EquipTempSet,@EquipV,@EquipA,@EquipTroubleType,@RecordTime)");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@EquipID", DbType.UInt32,8),
					new SQLiteParameter("@EquipTempCurrent", DbType.Decimal,8),
					new SQLiteParameter("@EquipTempSet", DbType.Decimal,8),
					new SQLiteParameter("@EquipV", DbType.Decimal,8),
					new SQLiteParameter("@EquipA", DbType.Decimal,8),
					new SQLiteParameter("@EquipTroubleType", DbType.String,2147483647),
					new SQLiteParameter("@RecordTime", DbType.DateTime)};
            parameters[0].Value = model.EquipID;
            parameters[1].Value = model.EquipTempCurrent;
            parameters[2].Value = model.EquipTempSet;
            parameters[3].Value = model.EquipV;
            parameters[4].Value = model.EquipA;
            parameters[5].Value = model.EquipTroubleType;
            parameters[6].Value = model.RecordTime;
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

       //更新设备警示
        public static bool UpdateEquipTrouble(string strEquipID,string strTroubleKind)
        {
            // Refreshes the time on every log row for this device and trouble kind, and returns
            // false when none matched. There is no try, so helper exceptions propagate.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update tb_trouble_log ");
            // The current time is formatted by DateTime.ToString, which follows the current
            // culture, and inserted as a literal. Entries written by AddEquipTrouble keep the
            // model's own text, so the TroubleTime format may differ between the two methods.
            strSql.Append("set TroubleTime='"+System.DateTime.Now.ToString()+"'");
            strSql.Append(" where EquipID=@EquipID");
            strSql.Append(" and TroubleKind=@TroubleKind");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@EquipID", DbType.String,2147483647),
					new SQLiteParameter("@TroubleKind", DbType.String,2147483647)};
            parameters[0].Value = strEquipID;
            parameters[1].Value = strTroubleKind;
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            return false;
        }
        //获取设备警示
        public static DataSet GetEquipTrouble(string strWhere="")
        {
            // Returns trouble entries ordered by EquipID, optionally filtered by raw SQL placed
            // after WHERE. The default empty argument returns every row.
            StringBuilder strSql = new StringBuilder();
            // DISTINCT covers only EquipID, TroubleContent and TroubleTime. Two kinds with
            // identical content and time for one device therefore collapse into a single row.
            strSql.Append("select distinct EquipID,TroubleContent,TroubleTime ");
            strSql.Append(" FROM tb_trouble_log ");
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            strSql.Append(" order by EquipID Asc");
            return DbHelperSQLite.Query(strSql.ToString());
        }
        //清除警示
        public static bool ClearEquipTrouble()
        {
            // Deletes every trouble log entry.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from tb_trouble_log ");
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString());
            // An already empty table yields 0 rows and so false, which does not mean the delete
            // failed.
            if (rows > 0)
            {
                return true;
            }
            return false;
        }
        //设置设备组数量
        public static bool UpdateEquipGroupNum(string strValue)
        {
            // Stores the group count in the key/value table tb_equipConfig, under the name
            // GroupNum, for GetEquipGroupNum to read back. If that row does not exist nothing is
            // updated and false is returned, since this method never inserts.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equipConfig ");
                strSql.Append("set EquipConfigValue ");
                strSql.Append("=@value");
                strSql.Append(" where EquipConfigName='GroupNum'");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@value", DbType.String,2147483647)};
                parameters[0].Value = strValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //更新设备隐藏表
        public static bool UpdateEquipHide(string strValue)
        {
            // Marks one device hidden by writing the fixed text shown into equipStateOnOFF;
            // UpdateEquipNoHide reverses this. Here the ID is bound as text, while
            // UpdateEquipCheck and UpdateEquipGroup bind it as Int32.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip ");
                strSql.Append("set equipStateOnOFF ");
                strSql.Append("='屏蔽'");
                strSql.Append(" where equipID=@equipID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipID", DbType.String,2147483647)};
                parameters[0].Value = strValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //恢复隐藏表
        public static bool UpdateEquipNoHide(string strValue)
        {
            // Undoes UpdateEquipHide by setting equipStateOnOFF back to 'PowerOff'. A restored
            // device shows that state until something else rewrites the column, such as
            // UpdateEquip.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equip ");
                strSql.Append("set equipStateOnOFF ");
                strSql.Append("='PowerOff'");
                strSql.Append(" where equipID=@equipID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipID", DbType.String,2147483647)};
                parameters[0].Value = strValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        //获取设备设备组数量
        public static string GetEquipGroupNum()
        {
            // Reads back the GroupNum value stored by UpdateEquipGroupNum as text. A missing row
            // makes Rows[0] throw to the caller.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select EquipConfigValue ");
            strSql.Append(" FROM tb_equipConfig  where EquipConfigName='GroupNum'");
            return DbHelperSQLite.Query(strSql.ToString()).Tables[0].Rows[0][0].ToString();
        }

        //获取串口参数
        public static string GetComPort(out string comportname, out int baudrate)
        {
            // Reads serial-port settings from the first row of tb_comSet and hands the port name
            // and baud rate back through the out parameters. The return value is always an empty
            // string.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ComPortName, ComBaudRate, ComDataBits,ComStopBit ");
            strSql.Append(" FROM tb_comSet");
            DataTable dts = DbHelperSQLite.Query(strSql.ToString()).Tables[0];
            comportname = dts.Rows[0][0].ToString();
            // The baud rate passes through ToString and Convert.ToInt32, so a stored 9600 becomes
            // 9600. Non-numeric text throws FormatException, and so does a NULL, which turns into
            // an empty string first.
            baudrate = Convert.ToInt32(dts.Rows[0][1].ToString());
            return "";
        }

        //获取系统界面背景图片
        public static string GetSysBackPic(out string Filename)
        {
            // Reads the background picture path from the first row of tb_comSet into Filename, and
            // always returns an empty string. An empty table makes Rows[0] throw.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select BackgroundPathName ");
            strSql.Append(" FROM tb_comSet");
            DataTable dts = DbHelperSQLite.Query(strSql.ToString()).Tables[0];
            Filename = dts.Rows[0][0].ToString();
            return "";
        }

        //更新系统界面背景显示图片
        public static bool UpdateSysBackPic(string strSysBackPicValue)
        {
            // With no WHERE clause, every row of tb_comSet gets the new path, so GetSysBackPic
            // sees it whichever row comes first. An empty table gives 0 rows and false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_comSet ");
                strSql.Append("set BackgroundPathName ");
                strSql.Append("=@value");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@value", DbType.String,2147483647)};
                parameters[0].Value = strSysBackPicValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //修改串口参数
        public static bool UpdateComSet(string strPortValue, string strRateValue,out string strexmsg)
        {
            // Writes the port name and baud rate to every row of tb_comSet, binding the rate as
            // text. GetComPort later converts that text to an integer, so strRateValue needs to
            // hold digits only.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_comSet ");
                strSql.Append("set ComPortName ");
                strSql.Append("=@port,");
                strSql.Append(" ComBaudRate ");
                strSql.Append("=@rate");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@port", DbType.String,2147483647),
					new SQLiteParameter("@rate", DbType.String,2147483647)};
                parameters[0].Value = strPortValue;
                parameters[1].Value = strRateValue;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                // strexmsg is an out parameter, so each return path must assign it. It stays empty
                // both on success and when no row was changed.
                if (rows > 0)
                {
                    strexmsg = "";
                    return true;
                }
                strexmsg = "";
                return false;
            }
            catch (Exception ex)
            {
                // Only the message text reaches the caller; the exception itself is not rethrown.
                strexmsg =ex.Message;
                return false;
            }

        }

        //获取机台型号名称
        public static DataSet GetModelType(string strModelID)
        {
            // Lists model types by ascending ModelTypeID, or only the one whose ID equals the
            // escaped strModelID. A blank ID returns all types, and a null ID throws on Trim.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select ModelTypeID,ModelTypeName,ModelTypeRemark ");
            strSql.Append(" FROM tb_ModelType ");
            if (strModelID.Trim() != "")
            {
                strSql.Append(" where ModelTypeID='" + QuoteText(strModelID) + "'");
            }
            strSql.Append(" order by ModelTypeID asc");
            return DbHelperSQLite.Query(strSql.ToString());
        }

        //获取机台型号相关温控器
        public static DataSet GetModelTypeE(string strModelID)
        {
            // Returns every column of the per-model presets in tb_ModelTypeE, sorted by equipID,
            // for one model or for all models when strModelID is blank. AddModelTypeEquip,
            // UpdateModelTypeEquip and the ModelTypeE overload of UpdateEquip write these rows.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM tb_ModelTypeE ");
            if (strModelID.Trim() != "")
            {
                strSql.Append(" where modelID='" + QuoteText(strModelID) + "'");
            }
            strSql.Append(" order by equipID asc");
            return DbHelperSQLite.Query(strSql.ToString());
        }
        //获取机台型号温控器顺序加热等待与加热时间
        public static DataSet GetMoldTypeTempS(string strModelID)
        {
            // Uses the same blank-means-all filter on modelID and the same equipID sort as
            // GetModelTypeE, applied to tb_ModelTypeSequenceTemp.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * ");
            strSql.Append(" FROM tb_ModelTypeSequenceTemp ");
            if (strModelID.Trim() != "")
            {
                strSql.Append(" where modelID='" + QuoteText(strModelID) + "'");
            }
            strSql.Append(" order by equipID asc");
            return DbHelperSQLite.Query(strSql.ToString());
        }
        //新增一个机台型号温控器参数
        public static bool AddModelTypeEquip(ModelTypeE model)
        {
            // Inserts one preset into tb_ModelTypeE: the 25 columns AddEquip writes plus modelID,
            // so one device can hold a separate preset for each model. ExistsModelTypeEquip with
            // both IDs tells whether a row already exists for the pair. Exceptions are not caught.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into tb_ModelTypeE(");
            strSql.Append("equipID,equipName,equipGroup,equipTempCurrent,equipPercent,equipElec,equipTempSet,equipMode,equipValve,equipState,equipTrouble,equipNote,equipElecUnit,equipValveUnit,equipTempUnit,EquipErrorCode,equipSoftStartTime,equipTempLineType,equipAlarmTempHigh,equipAlarmTempLow,equpPIDF,equipWaitTime,equipWaitPercent,equipSensorLocation,equipStateOnOFF,modelID)");
            strSql.Append(" values (");
            strSql.Append("@equipID,@equipName,@equipGroup,@equipTempCurrent,@equipPercent,@equipElec,@equipTempSet,@equipMode,@equipValve,@equipState,@equipTrouble,@equipNote,@equipElecUnit,@equipValveUnit,@equipTempUnit,@EquipErrorCode,@equipSoftStartTime,@equipTempLineType,@equipAlarmTempHigh,@equipAlarmTempLow,@equpPIDF,@equipWaitTime,@equipWaitPercent,@equipSensorLocation,@equipStateOnOFF,@modelID)");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipID", DbType.UInt32,2147483647),
					new SQLiteParameter("@equipName", DbType.String,2147483647),
					new SQLiteParameter("@equipGroup", DbType.String,2147483647),
					new SQLiteParameter("@equipTempCurrent", DbType.String,2147483647),
					new SQLiteParameter("@equipPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipElec", DbType.String,2147483647),
					new SQLiteParameter("@equipTempSet", DbType.String,2147483647),
					new SQLiteParameter("@equipMode", DbType.String,2147483647),
					new SQLiteParameter("@equipValve", DbType.String,2147483647),
					new SQLiteParameter("@equipState", DbType.String,2147483647),
					new SQLiteParameter("@equipTrouble", DbType.String,2147483647),
					new SQLiteParameter("@equipNote", DbType.String,2147483647),
					new SQLiteParameter("@equipElecUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipValveUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipTempUnit", DbType.String,2147483647),
					new SQLiteParameter("@EquipErrorCode", DbType.String,2147483647),
					new SQLiteParameter("@equipSoftStartTime", DbType.String,2147483647),
					new SQLiteParameter("@equipTempLineType", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempHigh", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempLow", DbType.String,2147483647),
					new SQLiteParameter("@equpPIDF", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitTime", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipSensorLocation", DbType.String,2147483647),
					new SQLiteParameter("@equipStateOnOFF", DbType.String,2147483647),
					new SQLiteParameter("@ModelID", DbType.String,2147483647)};
            parameters[0].Value = model.equipID;
            parameters[1].Value = model.equipName;
            parameters[2].Value = model.equipGroup;
            parameters[3].Value = model.equipTempCurrent;
            parameters[4].Value = model.equipPercent;
            parameters[5].Value = model.equipElec;
            parameters[6].Value = model.equipTempSet;
            parameters[7].Value = model.equipMode;
            parameters[8].Value = model.equipValve;
            parameters[9].Value = model.equipState;
            parameters[10].Value = model.equipTrouble;
            parameters[11].Value = model.equipNote;
            parameters[12].Value = model.equipElecUnit;
            parameters[13].Value = model.equipValveUnit;
            parameters[14].Value = model.equipTempUnit;
            parameters[15].Value = model.EquipErrorCode;
            parameters[16].Value = model.equipSoftStartTime;
            parameters[17].Value = model.equipTempLineType;
            parameters[18].Value = model.equipAlarmTempHigh;
            parameters[19].Value = model.equipAlarmTempLow;
            parameters[20].Value = model.equpPIDF;
            parameters[21].Value = model.equipWaitTime;
            parameters[22].Value = model.equipWaitPercent;
            parameters[23].Value = model.equipSensorLocation;
            parameters[24].Value = model.equipStateOnOFF;
            parameters[25].Value = model.ModelID;
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
            
        }
        //更新一个机台型号温控器参数
        public static bool UpdateModelTypeEquip(ModelTypeE model)
        {
            // Rewrites one preset identified by equipID together with ModelID. Unlike the
            // ModelTypeE overload of UpdateEquip, this version also rewrites equipGroup and leaves
            // the two Remind columns untouched. Exceptions are not caught.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update tb_ModelTypeE ");
            strSql.Append("set equipName=@equipName,");
            strSql.Append("equipGroup=@equipGroup,");
            strSql.Append("equipTempCurrent=@equipTempCurrent,");
            strSql.Append("equipPercent=@equipPercent,");
            strSql.Append("equipElec=@equipElec,");
            strSql.Append("equipTempSet=@equipTempSet,");
            strSql.Append("equipMode=@equipMode,");
            strSql.Append("equipValve=@equipValve,");
            strSql.Append("equipState=@equipState,");
            strSql.Append("equipTrouble=@equipTrouble,");
            strSql.Append("equipNote=@equipNote,");
            strSql.Append("equipElecUnit=@equipElecUnit,");
            strSql.Append("equipValveUnit=@equipValveUnit,");
            strSql.Append("equipTempUnit=@equipTempUnit,");
            strSql.Append("EquipErrorCode=@EquipErrorCode,");
            strSql.Append("equipSoftStartTime=@equipSoftStartTime,");
            strSql.Append("equipTempLineType=@equipTempLineType,");
            strSql.Append("equipAlarmTempHigh=@equipAlarmTempHigh,");
            strSql.Append("equipAlarmTempLow=@equipAlarmTempLow,");
            strSql.Append("equpPIDF=@equpPIDF,");
            strSql.Append("equipWaitTime=@equipWaitTime,");
            strSql.Append("equipWaitPercent=@equipWaitPercent,");
            strSql.Append("equipSensorLocation=@equipSensorLocation,");
            strSql.Append("equipStateOnOFF=@equipStateOnOFF");
            // Both keys are needed; matching on equipID alone would overwrite the same device's
            // preset in every model. Both are bound as text here.
            strSql.Append(" where equipID=@equipID and ModelID=@ModelID");
            SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipName", DbType.String,2147483647),
					new SQLiteParameter("@equipGroup", DbType.String,2147483647),
					new SQLiteParameter("@equipTempCurrent", DbType.String,2147483647),
					new SQLiteParameter("@equipPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipElec", DbType.String,2147483647),
					new SQLiteParameter("@equipTempSet", DbType.String,2147483647),
					new SQLiteParameter("@equipMode", DbType.String,2147483647),
					new SQLiteParameter("@equipValve", DbType.String,2147483647),
					new SQLiteParameter("@equipState", DbType.String,2147483647),
					new SQLiteParameter("@equipTrouble", DbType.String,2147483647),
					new SQLiteParameter("@equipNote", DbType.String,2147483647),
					new SQLiteParameter("@equipElecUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipValveUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipTempUnit", DbType.String,2147483647),
					new SQLiteParameter("@EquipErrorCode", DbType.String,2147483647),
					new SQLiteParameter("@equipSoftStartTime", DbType.String,2147483647),
					new SQLiteParameter("@equipTempLineType", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempHigh", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempLow", DbType.String,2147483647),
					new SQLiteParameter("@equpPIDF", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitTime", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipSensorLocation", DbType.String,2147483647),
					new SQLiteParameter("@equipStateOnOFF", DbType.String,2147483647),
					new SQLiteParameter("@equipID", DbType.String,2147483647),
					new SQLiteParameter("@ModelID", DbType.String,2147483647)};
            parameters[0].Value = model.equipName;
            parameters[1].Value = model.equipGroup;
            parameters[2].Value = model.equipTempCurrent;
            parameters[3].Value = model.equipPercent;
            parameters[4].Value = model.equipElec;
            parameters[5].Value = model.equipTempSet;
            parameters[6].Value = model.equipMode;
            parameters[7].Value = model.equipValve;
            parameters[8].Value = model.equipState;
            parameters[9].Value = model.equipTrouble;
            parameters[10].Value = model.equipNote;
            parameters[11].Value = model.equipElecUnit;
            parameters[12].Value = model.equipValveUnit;
            parameters[13].Value = model.equipTempUnit;
            parameters[14].Value = model.EquipErrorCode;
            parameters[15].Value = model.equipSoftStartTime;
            parameters[16].Value = model.equipTempLineType;
            parameters[17].Value = model.equipAlarmTempHigh;
            parameters[18].Value = model.equipAlarmTempLow;
            parameters[19].Value = model.equpPIDF;
            parameters[20].Value = model.equipWaitTime;
            parameters[21].Value = model.equipWaitPercent;
            parameters[22].Value = model.equipSensorLocation;
            parameters[23].Value = model.equipStateOnOFF;
            parameters[24].Value = model.equipID;
            parameters[25].Value = model.ModelID;
            int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        //判断模号型号机台的设备信息是否存在
        public static bool ExistsModelTypeEquip(string EquipID, string ModelID)
        {
            // Returns true when model ModelID already has a preset for device EquipID. Both IDs
            // are compared as escaped text literals.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from tb_ModelTypeE");
            strSql.Append(" where equipID='" + QuoteText(EquipID) + "'");
            strSql.Append(" and ModelID='" + QuoteText(ModelID) + "'");
            return DbHelperSQLite.Exists(strSql.ToString());
        }
        //判断模号型号机台是否存在
        public static bool ExistsModelTypeEquip(string ModelID)
        {
            // This overload ignores the device and reports whether the model has any preset row in
            // tb_ModelTypeE at all.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from tb_ModelTypeE");
            strSql.Append(" where ModelID='" + QuoteText(ModelID) + "'");
            return DbHelperSQLite.Exists(strSql.ToString());
        }
        //批量更新机台型号设置
        public static bool UpdateEquip(ModelTypeE model)
        {
            // Overload of UpdateEquip chosen when a ModelTypeE is passed; it targets tb_ModelTypeE
            // rather than tb_equip. It keeps the tb_equip version's column set, with the Remind
            // columns and without equipGroup. It binds equipID and modelID as UInt32, where
            // UpdateModelTypeEquip binds them as text. Exceptions and unmatched keys both give
            // false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_ModelTypeE ");
                strSql.Append("set equipName=@equipName,equipTempCurrent=@equipTempCurrent,equipPercent=@equipPercent,equipElec=@equipElec,equipTempSet=@equipTempSet,equipMode=@equipMode,equipValve=@equipValve,equipState=@equipState,equipTrouble=@equipTrouble,equipNote=@equipNote,equipElecUnit=@equipElecUnit,equipValveUnit=@equipValveUnit,equipTempUnit=@equipTempUnit,EquipErrorCode=@EquipErrorCode,equipSoftStartTime=@equipSoftStartTime,equipTempLineType=@equipTempLineType,equipAlarmTempHigh=@equipAlarmTempHigh,equipAlarmTempLow=@equipAlarmTempLow,equpPIDF=@equpPIDF,equipWaitTime=@equipWaitTime,equipWaitPercent=@equipWaitPercent,equipSensorLocation=@equipSensorLocation,equipStateOnOFF=@equipStateOnOFF,equipPercentRemind=@equipPercentRemind,equipModeRemind=@equipModeRemind where equipID=@equipID and modelID=@modelID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@equipName", DbType.String,2147483647),
					new SQLiteParameter("@equipTempCurrent", DbType.String,2147483647),
					new SQLiteParameter("@equipPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipElec", DbType.String,2147483647),
					new SQLiteParameter("@equipTempSet", DbType.String,2147483647),
					new SQLiteParameter("@equipMode", DbType.String,2147483647),
					new SQLiteParameter("@equipValve", DbType.String,2147483647),
					new SQLiteParameter("@equipState", DbType.String,2147483647),
					new SQLiteParameter("@equipTrouble", DbType.String,2147483647),
					new SQLiteParameter("@equipNote", DbType.String,2147483647),
					new SQLiteParameter("@equipElecUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipValveUnit", DbType.String,2147483647),
					new SQLiteParameter("@equipTempUnit", DbType.String,2147483647),
					new SQLiteParameter("@EquipErrorCode", DbType.String,2147483647),
					new SQLiteParameter("@equipSoftStartTime", DbType.String,2147483647),
					new SQLiteParameter("@equipTempLineType", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempHigh", DbType.String,2147483647),
					new SQLiteParameter("@equipAlarmTempLow", DbType.String,2147483647),
					new SQLiteParameter("@equpPIDF", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitTime", DbType.String,2147483647),
					new SQLiteParameter("@equipWaitPercent", DbType.String,2147483647),
					new SQLiteParameter("@equipSensorLocation", DbType.String,2147483647),
					new SQLiteParameter("@equipStateOnOFF", DbType.String,2147483647),
					new SQLiteParameter("@equipPercentRemind", DbType.String,2147483647),
					new SQLiteParameter("@equipModeRemind", DbType.String,2147483647),
					new SQLiteParameter("@equipID", DbType.UInt32,2147483647),
					new SQLiteParameter("@modelID", DbType.UInt32,2147483647)};
                parameters[0].Value = model.equipName;
                parameters[1].Value = model.equipTempCurrent;
                parameters[2].Value = model.equipPercent;
                parameters[3].Value = model.equipElec;
                parameters[4].Value = model.equipTempSet;
                parameters[5].Value = model.equipMode;
                parameters[6].Value = model.equipValve;
                parameters[7].Value = model.equipState;
                parameters[8].Value = model.equipTrouble;
                parameters[9].Value = model.equipNote;
                parameters[10].Value = model.equipElecUnit;
                parameters[11].Value = model.equipValveUnit;
                parameters[12].Value = model.equipTempUnit;
                parameters[13].Value = model.EquipErrorCode;
                parameters[14].Value = model.equipSoftStartTime;
                parameters[15].Value = model.equipTempLineType;
                parameters[16].Value = model.equipAlarmTempHigh;
                parameters[17].Value = model.equipAlarmTempLow;
                parameters[18].Value = model.equpPIDF;
                parameters[19].Value = model.equipWaitTime;
                parameters[20].Value = model.equipWaitPercent;
                parameters[21].Value = model.equipSensorLocation;
                parameters[22].Value = model.equipStateOnOFF;
                parameters[23].Value = model.equipPercentRemind;
                parameters[24].Value = model.equipModeRemind;
                parameters[25].Value = model.equipID;
                parameters[26].Value = model.ModelID;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //更新机台型号名称
        public static bool UpdateModelType(string strModelID,string strModelName)
        {
            // Renames the model type whose ModelTypeID matches, changing only the name. An unknown
            // ID or any exception returns false.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_ModelType ");
                strSql.Append("set ModelTypeName ");
                strSql.Append("=@ModelTypeName ");
                strSql.Append(" where ModelTypeID ");
                strSql.Append("=@ModelTypeID");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@ModelTypeName", DbType.String,2147483647),
					new SQLiteParameter("@ModelTypeID", DbType.String,2147483647)};
                parameters[0].Value = strModelName;
                parameters[1].Value = strModelID;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        public static bool  AddEquipParamSet(equipParamSetModel model)
        {
           
            return false;
        }
        public static bool UpdateEquipParamSet(equipParamSetModel model)
        {

            return false;
        }
        /// <summary>
        /// Returns one page of up to 72 devices with their alarm limits and equpPIDF, ordered by
        /// equipID. Page numbers start at 1.
        /// </summary>
        public DataSet GetEquipParamSet(int page)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select equipID, equipAlarmTempHigh,equipAlarmTempLow,equpPIDF ");
            strSql.Append(" FROM tb_equip ");
            strSql.Append(" order by equipID asc");
            // The offset is 72 × (page − 1). Page 1 starts at row 0; page 3 skips 144 rows and
            // returns rows 145 to 216, or fewer on the last page.
            strSql.Append(",equipID limit " + (72 * (page - 1)).ToString() + ",72");
            return DbHelperSQLite.Query(strSql.ToString());
        }

        //更新设备参数设置
        public static bool UpdateEquipParamSet(string strField,string strValue,string strEquipID)
        {
            // Writes one column, named by strField and spliced into the SQL, for one fequipid in
            // tb_equipParamSet. Only rows whose isEnable is '1' are touched, so a disabled row
            // returns false, just as an unknown ID or a bad column name does.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("update tb_equipParamSet ");
                strSql.Append("set " + strField);
                strSql.Append(" =@value");
                strSql.Append(" where fequipid=@fequipid and  isEnable='1'");
                SQLiteParameter[] parameters = {
					new SQLiteParameter("@value", DbType.String,2147483647),
					new SQLiteParameter("@fequipid", DbType.String,2147483647)};
                parameters[0].Value = strValue;
                parameters[1].Value = strEquipID;
                int rows = DbHelperSQLite.ExecuteSql(strSql.ToString(), parameters);
                if (rows > 0)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        //字符串常量内的单引号转义
        private static string QuoteText(string value)
        {
            // Prepares a value for a single-quoted SQL literal by doubling each quote, so ab'c
            // becomes ab''c. Null becomes an empty string, so a null argument matches rows holding
            // empty text instead of throwing.
            return value == null ? "" : value.Replace("'", "''");
        }
        //批量查询
        public static bool  ExcuteTransatcionQuery(ArrayList ListQuery)
        {
            // Runs a list of SQL statements through ExecuteSqlTran. It returns true when that call
            // completes without throwing and false on any exception. The exception is discarded,
            // so callers learn only success or failure.
            bool flag = false;
            try
            {
                DbHelperSQLite.ExecuteSqlTran(ListQuery);
                flag = true;
            }
            catch (System.Exception)
            {
                flag = false;
                
            }
  
            return flag;
        }
    }

   
}
