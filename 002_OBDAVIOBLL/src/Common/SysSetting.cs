/*
 * Keeps the program's shared settings and state in public static fields: the connection string,
 * frame fragments that callers complete with an address and CRC, the tb_equipSet column names, two
 * send queues, values read from the database, and runtime flags. The static constructor runs
 * before any of these is first used. It overwrites every public static field whose name matches an
 * appSettings key, so the initializers below are only defaults. Only the two queues synchronise
 * their calls; the plain fields are read and written with no lock.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace TCS.Common
{
    /// <summary>
    /// Program-wide settings and state: protocol frames, the names of the tb_equipSet columns,
    /// the two send queues drained by the polling thread, and the runtime flags.
    /// </summary>
    public class SysSetting
    {
        // The database file sits next to the program; DbHelperSQLite creates it from TCS.sql.
        public static string _connectionString = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TCS.db") + ";Version=3;";

        #region 协议指令 (appended to the two-digit address, then CRC.DataCRC)
        /// <summary>
        /// Each string begins with a space so it can follow the two-digit address directly. The
        /// ones ending in a space stop after three bytes, so whatever is appended goes straight
        /// after that space, before the CRC.
        /// </summary>
        public static string orderOnOFFStateON = " 06 00 0D 00 01";
        public static string orderOnOFFStateOFF = " 06 00 0D 00 00";
        public static string orderWorkModelON = " 06 00 0E 00 00";
        public static string orderWorkModelAuto = " 06 00 0E 00 01";
        public static string orderWorkModelHand = " 06 00 0E 00 02";
        public static string orderWorkModelWait = " 06 00 0E 00 03";
        public static string orderWorkModelOFF = " 06 00 0E 00 04";
        public static string orderOutputPercent = " 06 00 01 ";
        public static string orderSetTemp = " 06 00 03 ";
        public static string orderSoftStart = " 06 00 04 ";
        public static string orderAlarmTempH = " 06 00 07 ";
        public static string orderAlarmTempL = " 06 00 08 ";
        public static string orderPIDF = " 06 00 09 ";
        public static string orderWaitTime = " 06 00 0A ";
        public static string orderWaitPercent = " 06 00 0B ";
        public static string orderSensorEnableON = " 06 00 0C 00 01";
        public static string orderSensorEnableOFF = " 06 00 0C 00 00";
        // Broadcast frames sent as they are, CRC included.
        public static string orderTempUnitC = "00 06 00 05 00 80 99 BA";
        public static string orderTempUnitF = "00 06 00 05 00 70 99 FE";
        public static string orderLineTypeJ = "00 06 00 06 00 05 A8 19";
        public static string orderLineTypeK = "00 06 00 06 00 0A E8 1D";
        #endregion

        #region tb_equipSet 列名
        public static string strSetSensorType = "SetSensorType";
        public static string strSetTempUnit = "SetTempUnit";
        public static string strSetSensorEnable = "SetSensorEnable";
        public static string strSetEquipEnable = "SetEquipEnable";
        public static string strSetTimeSequence = "SetTimeSequence";
        public static string strSetWaitTime = "SetWaitTime";
        public static string strSetStandbyPercent = "SetStandbyPercent";
        public static string strSetSoftStartTime = "SetSoftStartTime";
        public static string strSetEquipEnableTime = "SetEquipEnableTime";
        public static string strSetTempPoint = "SetTempPoint";
        public static string strSetTempPatch = "SetTempPatch";
        public static string strSetGlueDetectAlarmData = "SetGlueDetectAlarmData";
        public static string strSetWaitTime01 = "SetWaitTime01";
        public static string strSetStandbyPercent01 = "SetStandbyPercent01";
        public static string strSetStandbyPercent02 = "SetStandbyPercent02";
        #endregion

        #region 发送队列
        // The UI, polling and mould-export threads add and remove at once, so each call takes the collection's lock.
        public static SynchronizedCollection<string> strSendBufferList = new SynchronizedCollection<string>();
        /// <summary>
        /// Only single calls are atomic. A check followed by a take, such as testing Count and then
        /// reading and removing [0], needs a lock on SyncRoot around both steps when another thread
        /// also removes items.
        /// </summary>
        public static SynchronizedCollection<string> strSendBufferListAllOrder = new SynchronizedCollection<string>();
        #endregion

        #region 从数据库读出的设定
        /// <summary>
        /// Unless a key of the same name sets them, these start as null, false or 0 until they are
        /// assigned, so readers must handle those values.
        /// </summary>
        public static string SysSetTempUnit;
        public static bool _SetTempPoint;
        public static bool bSetEquipEnable;
        public static int ISetGlueDetectAlarmData;
        public static string strSetWaitTime01Value;
        public static string strSetStandbyPercent01Value;
        public static string strSetStandbyPercent02Value;
        #endregion

        #region 运行状态
        public static bool isAdminUser;
        public static bool IsLeakDetect;
        public static bool IsLeakDetectDataStart;
        public static int IsLeakDetectDataStartCount;
        public static bool isDetectTemp;
        public static string _strNumSet;
        public static string _CTSFild;
        public static string _CTSMoldAB;
        #endregion

        #region 配置
        // The product's options below are read from the program's appSettings, each under its field's name.
        static SysSetting()
        {
            // Field initializers run before this body even though they are written below it, so a
            // key's value replaces the default. The match is by exact, case-sensitive field name
            // and covers any public static field of the class, including the connection string and
            // the frame strings. Keys with no such field are skipped.
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                FieldInfo field = typeof(SysSetting).GetField(key, BindingFlags.Public | BindingFlags.Static);
                // With the invariant culture, a bool field takes only True or False in any case,
                // and an int field takes plain digits. For example, _HostComBaudRate=9600 gives
                // 9600, but _IsTestCom=1 throws. Any such throw, including an empty value for an
                // int field, becomes a TypeInitializationException on every later use of
                // SysSetting.
                if (field != null)
                    field.SetValue(null, Convert.ChangeType(ConfigurationManager.AppSettings[key], field.FieldType, CultureInfo.InvariantCulture));
            }
        }
        public static string SysLanuage = "en-us";
        public static string _SysLanuage = "E";
        public static bool _IsTestCom;
        public static bool _IsTwoFieldStandby;
        public static bool _IsDetectOffPC;
        public static bool _IsTestData;
        public static bool _IsFlankPro;
        public static bool _IsJapanPro;
        public static int _SleepReceived = 10;
        public static bool _IsPrintFault;
        /// <summary>
        /// A string field with no initializer, like this one, stays null when no key names it,
        /// while _TimeSequence and _HostComPortName fall back to an empty string.
        /// </summary>
        public static string _TempPatchReceive;
        public static bool _IsReadHardWare;
        public static bool _IsGlueLeakageDetection;
        public static bool _IsOpenSecondaryUse;
        public static string _TimeSequence = "";
        public static bool _IsShowCureMonitor;
        public static string _HostComPortName = "";
        public static int _HostComBaudRate = 115200;
        public static string _IsOpenOSK = "1";
        public static string _IsClosePC;
        public static bool _IsChangeStop;
        public static bool _IsChangeWait;
        public static bool _IsChangeAuto;
        public static bool _IsChangeManual;
        public static bool _IsChangeParam;
        public static bool _IsChangeWorkModel;
        public static bool _IsAuthorityManage;
        public static int _ZeroToOneCycleCount;
        public static int _GlueLeakageMoreThanCount;
        public static int _GlueLeakageCount;
        public static bool _IsGlueLeakageAvg;
        public static bool _IsValriVexPro;
        public static string _TempPatchSend = "";
        /// <summary>
        /// Kept as a string, so a configured value is copied unchanged whether or not it is
        /// numeric.
        /// </summary>
        public static string _CTSNum = "16";
        public static int _CurveFrequency = 1000;
        public static int _SleepTime2 = 20;
        public static bool _IsIPCtrl;
        public static bool _IsPwdTemp;
        public static bool _IsPwdTempMoldSet;
        #endregion
    }
}
