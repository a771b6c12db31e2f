/*
 * Holds process-wide static state for the MonitorCB window: equipment lists, serial port
 * controllers, startup flags and the temperature and voltage sequence collections. Other windows
 * read and write these fields directly through the class name, as the parameter windows do with
 * _equipAllOCList. Because every field is static, the values outlive any one window instance and
 * are shared by all callers, and no locking is done here. The chart types at the end pair a
 * reading with its time stamp and keep a bounded ring of such points.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using TCS.Common;
using TCS.Controls;
using TCS.DataOperate;
using TCS.Model;


namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region Event
        public delegate void ClearEquipCheck();
        #endregion Event

        public static bool IsTwoFieldStandby = false;

        public static bool _IsDetectOffPC = false;
        public static bool _IsTestData = false;
        public static bool _IsFlankPro = false;
        public static bool _IsJapanPro = false;
        public static bool _IsJapanProSendOff = true; //true 正常执行发送停止指令;False 发送部分指令

        /// <summary>
        /// Each List and ObservableCollection pair is two separate objects, and nothing here keeps
        /// one in step with the other, so code that fills one must update the other itself.
        /// </summary>
        public static List<equipModelVoltage> _equipAllListVoltage = new List<equipModelVoltage>();                       
        public static ObservableCollection<equipModelVoltage> _equipAllOCListVoltage = new ObservableCollection<equipModelVoltage>();
        /// <summary>
        /// 电压调整控制 HR-840 2台级联
        /// </summary>
        public static SerialPortCtrol _serialPortCtrl = new SerialPortCtrol();

        public static SerialPortCtrol _serialPortCtrl_SendGerman
            = new SerialPortCtrol();

        #region 温度

        public static List<equipModel> _equipAllList = new List<equipModel>();                       
        /// <summary>
        /// The parameter windows page through this collection 72 entries at a time, filtering on
        /// equipID.
        /// </summary>
        public static ObservableCollection<equipModel> _equipAllOCList = new ObservableCollection<equipModel>();
        #region 温度数据list
        public static List<equipModelSave> _equipAllModelSave = new List<equipModelSave>();
        public static ObservableCollection<equipModelSave> _equipAllModelSaveOCList = new ObservableCollection<equipModelSave>();
        #endregion
        /// <summary>
        /// 启动时确认对应串口是否有响应
        /// </summary>
        public static Boolean _bOK = false;
        /// <summary>
        /// 启动时确认对应串口是否有响应
        /// </summary>
        public static Boolean _bOKClose = false;
        public static Boolean _bClickStart = false;
        public static int iTempPatch = 0;

        public static ObservableCollection<equipTrouble> _equipTroubleAllOCList = new ObservableCollection<equipTrouble>();
        #region //双轴
        public static ObservableCollection<equipTemperature> _equipTemp2000OCurveList_Current = new ObservableCollection<equipTemperature>();
        public static ObservableCollection<equipTemperature> _equipTempSaveList = new ObservableCollection<equipTemperature>();
        public static ObservableCollection<equipTemperature> _equipTemp2000OCurveList_All = new ObservableCollection<equipTemperature>();
        #endregion
        private static int iTempMaxValue = 999;
        private static int iTempMinValue = 0;
        public static Boolean bReset = false;
        #endregion
        
        public static bool IsStartImment = true;
        public static ObservableCollection<equipCtrlTempSequenceModel> _equipTempSequenceAllOCList =
           new ObservableCollection<equipCtrlTempSequenceModel>();

        public static List<equipCtrlVoltageSequenceModel> _equipCtrlVoltageSequenceAllList =
            new List<equipCtrlVoltageSequenceModel>();
        /// <summary>
        /// 用于将数据存进Excel电压
        /// </summary>
        public static ObservableCollection<equipCtrlVoltageSequenceModel> _equipVoltageSequenceAllOCList =
         new ObservableCollection<equipCtrlVoltageSequenceModel>();
    }

    /// <summary>
    /// Fixed-size buffer of chart points: the capacity of 500 is passed to the DynamicDataDisplay
    /// RingArray base constructor, so the collection holds at most 500 points.
    /// </summary>
    public class TempPointCollection : Microsoft.Research.DynamicDataDisplay.Common.RingArray<TempPoint>
    {
        private const int TOTAL_POINTS = 500;

        public TempPointCollection()
            : base(TOTAL_POINTS)
        {
        }
    }

    /// <summary>
    /// One chart sample: a time stamp, the measured temperature and, when it is known, the set
    /// point.
    /// </summary>
    public class TempPoint
    {
        public DateTime Date { get; set; }

        public double TempCurrent { get; set; }

        public double TempSet { get; set; }

        /// <summary>
        /// TempSet is not assigned here, so it keeps the double default of 0.
        /// </summary>
        public TempPoint(double temp, DateTime date)
        {
            this.Date = date;
            this.TempCurrent = temp;
        }

        /// <summary>
        /// Leaves Date at DateTime.MinValue and both temperatures at 0, for callers that set the
        /// properties afterwards.
        /// </summary>
        public TempPoint()
        {
        }

        public TempPoint(double tempCurrent, double tempSet, DateTime date)
        {
            this.Date = date;
            this.TempCurrent = tempCurrent;
            this.TempSet = tempSet;
        }
    }
}
