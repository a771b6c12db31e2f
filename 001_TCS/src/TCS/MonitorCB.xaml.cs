/*
 * Builds and runs the monitoring window for temperature-control equipment. The constructor copies
 * switches from SysSetting into static fields and shows or collapses panels to match them. It then
 * opens the control and host serial ports, wires input and paging handlers, and loads equipment,
 * hidden-item and model lists. After that it starts a background polling loop and, if curve
 * monitoring is on, a one-second timer. SetEnvironmentPatchTemp works on the control port: it
 * reads the ambient temperature, subtracts the patch offset and writes the result back. Serial
 * exchanges share the strSendData and strReceiveData fields, and the breadloop flag decides
 * whether polling continues.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Collections.Generic;
using System.Collections;
using TCS.BLL;
using TCS.Model;
using System.Threading;
using System.Windows.Threading;
using System.Drawing;
using TCS.Common;
using log4net;
using System.Data.SQLite;
using System.Windows.Input;
using TCS.DataAccess;
using System.Xaml;
using System.Windows.Media;
using System.Diagnostics;
using Microsoft.Win32;
using System.Text;
using Newtonsoft.Json;
using TCS.DataOperate;
using System.ComponentModel;
using TCS.Controls;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using LiveCharts;
using System.Windows.Forms;


namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        private ILog _log = LogManager.GetLogger(typeof(MonitorCB));
        public bool isReadHardWare = false;
        DispatcherTimer CTSControlTimer; 
        int iRealTemp = 0;
        public string strSysPicFileName = "";
        public string _strTempPatchReceive = "";
        int iReadNum = 0;
        System.Threading.Thread ThreadReadEquip;
        System.Threading.Thread ThreadExportEquipModel;
        private System.Threading.Thread ThreadStandbyTwoField;
        bool bIs10 = false;
        private string strButtonTag = string.Empty;//语言转换字符
        private int iCloseCancelAlarm = 0;//响一次过后永久静音此次故障

        DateTime dt01OFSignal;
        int iItem = 0;
        int iItemCount = 0;

        DateTime dt01 = new DateTime();
        DateTime dt00 = new DateTime();
        TimeSpan timeSpan00;
        private bool isStartTime = false;
        public bool isStandby01 = false;//是否允许正常待机
        int iequipNo = 0;
        //模温待机功能 
        private bool _isMoldStandByEnable = false;
        private int iEnviromentTemp = 1;
        /// <summary>
        /// Read on every pass of the polling loop; stopReadEquipLoop clears it, and
        /// startReadEquipLoop sets it again before starting a new poll thread.
        /// </summary>
        bool breadloop = true;
        public string strCurrentPage = string.Empty;
        TCS.Model.equipTemperature et = new TCS.Model.equipTemperature();
        string HostReceiveds = string.Empty;
        string HostReceivedData = string.Empty;
        /// <summary>
        /// The default of 10 only lasts until the constructor overwrites it with
        /// SysSetting._SleepReceived.
        /// </summary>
        int iSleepReceived = 10;
        string HostReceivedsTwo = string.Empty;
        private TCS.BLL.Test _ts = new TCS.BLL.Test();
        private List<equipModel> equipList = new List<equipModel>();
        private List<equipModel> equipAllList = new List<equipModel>();
        private string _CurrentLanuage = "C";
        private StringBuilder strPreviousHideEquip = new StringBuilder();
        private StringBuilder strPreviousHideEquipCTS = new StringBuilder();
        #region  电压监控的属性
        int _minVoltage = 0;
        public string _TempEnviroment = "";
        public string _StandbyTimeEnable = "";
        public System.Windows.Media.Brush signalStateColor = System.Windows.Media.Brushes.Gray;
        private TempPointCollection tempPointCollectionCurrent;
        private TempPointCollection tempPointCollectionSet;
        System.Windows.Threading.DispatcherTimer updateCollectionTimer;
        System.Windows.Threading.DispatcherTimer SaveTempTimer;
        System.Windows.Threading.DispatcherTimer AdminOperationTimer;
        string strReceiveData = string.Empty;
        string strSendBuffer = string.Empty;
        string strSendData = string.Empty;
        string strCode = string.Empty;
        string strAddr = string.Empty;
        bool bClickCurve = false;
        double dCurrentTemp = 0;
        double dSetTemp = 0;

        private int _pageCurrent = 1;
        private List<string> ListTempIsReceive = new List<string>();
        private StringBuilder strResonseToKM = new StringBuilder();
        private double _trend = 0;
        bool bOpenData = false;
        bool bstop = false;
        DateTime dt10 = DateTime.Now;
        private string strPreError = string.Empty;
        private bool _boolSelectAll = false;
        private bool _boolSelectTSAll = false;
        bool bSignal;
        private bool _boolSelectVSAll = false;
        TCS.Model.equipModel em = new equipModel();
        private string strTempUnit = string.Empty;
        private string strErrorCode = string.Empty;
        private string strLineType = string.Empty;
        private string strWorkModel = string.Empty;
        private string strequipSensorLocation = string.Empty;
        private string strOnState = string.Empty;
        private bool bisOpenAlarm = true;
        TCS.Model.equipTrouble eTrouble = new TCS.Model.equipTrouble();
        private string _MoldStandByEnableTime = string.Empty;
        private string _MoldSensorStateNow = "02";
        private string _MoldSensorStatePre = "02";

        private string _MoldSensorStateNowLeak = "00";
        private string _MoldSensorStatePreLeak = "00";
        private int _maxVoltage = 999;
        TempPointCollection TempPointCollectionMax = new TempPointCollection();
        TempPointCollection TempPointCollectionMin = new TempPointCollection();
        List<int> x = new List<int>();
        List<decimal> yc = new List<decimal>();
        List<decimal> ys = new List<decimal>();
        public System.Windows.Media.Brush  _FaultBtnColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 220, 220, 220));
       
        /// <summary>
        /// Used in milliseconds through TimeSpan.FromMilliseconds, so 1000 makes SaveTempTimer tick
        /// once per second.
        /// </summary>
        int CurveFre = 1000;
        int CurveNo = 1;
        double[] temp = new double[] { 1, 3, 2, 4, -3, 5, 2, 1 };
        bool bIsDeleteLog = true;
        StringBuilder strHideContent = new StringBuilder();
        string strSetWaitTime = string.Empty;
        List<string> strCheckKey = new List<string>();
        List<string> strHideEquipKey = new List<string>();
        string strModelCheckID = string.Empty;
        ArrayList SaveModelList = new ArrayList();
        List<string> strCheckCTSKey = new List<string>();
        List<string> strHideEquipCTSKey = new List<string>();
        string _strequipTimeS1Set = "***.*";
        string _strequipTimeS2Set = "***.*";
        string _strequipTimeS3Set = "***.*";
        string _strequipTimeS4Set = "***.*";
        private int _pageCurrentVoltage = 1;
        int _pageMold = 1;
        List<string> strCheckCVSKey = new List<string>();
        List<string> strHideEquipCVSKey = new List<string>();
        /// <summary>
        /// The setter raises PropertyChanged so that bindings see a new brush; this works because
        /// the constructor makes the window its own DataContext.
        /// </summary>
        public System.Windows.Media.Brush FaultBtnColor
        {
            get
            {
                return _FaultBtnColor;
            }
            set
            {
                _FaultBtnColor = value;
                this.OnPropertyChanged("FaultBtnColor");
            }
        }
        /// <summary>
        /// 可视化
        /// </summary>
        public SeriesCollection SeriesCollection { get; set; }
        #endregion
        public MonitorCB()
        {
            InitializeComponent();
            // These static flags are copied first, so the panel toggles and later calls in this
            // constructor read the values from settings.
            MonitorCB.IsTwoFieldStandby = SysSetting._IsTwoFieldStandby;

            MonitorCB._IsDetectOffPC = SysSetting._IsDetectOffPC;
            MonitorCB._IsTestData = SysSetting._IsTestData;
            MonitorCB._IsFlankPro = SysSetting._IsFlankPro;
            MonitorCB._IsJapanPro = SysSetting._IsJapanPro;
            #region 一段待机温度和二段待机温度功能开关
            // In two-field standby mode the 02 time and rate grids are shown, the 01 grids are
            // collapsed, and the second-stage values are loaded; otherwise only the 01 grids are
            // shown.
            if (MonitorCB.IsTwoFieldStandby)
            {
                gridStandbyTime02.Visibility = System.Windows.Visibility.Visible;
                gridStandbyRate02.Visibility = System.Windows.Visibility.Visible;
                gridStandbyTime01.Visibility = System.Windows.Visibility.Collapsed;
                gridStandbyRate01.Visibility = System.Windows.Visibility.Collapsed;
                this.GetStandby02();
            }
            else
            {
                gridStandbyTime02.Visibility = System.Windows.Visibility.Collapsed;
                gridStandbyRate02.Visibility = System.Windows.Visibility.Collapsed;
                gridStandbyTime01.Visibility = System.Windows.Visibility.Visible;
                gridStandbyRate01.Visibility = System.Windows.Visibility.Visible;
            }
            #endregion
            this.DataContext = this;
            iSleepReceived = SysSetting._SleepReceived;

            // The background image is applied only when the returned path names an existing file;
            // otherwise the window keeps its default background.
            EquipOperator.GetSysBackPic(out strSysPicFileName);
            if (System.IO.File.Exists(strSysPicFileName))
            {
                this.Background = new ImageBrush(new System.Windows.Media.Imaging.BitmapImage(new Uri(strSysPicFileName, UriKind.Absolute)));
            }
            // HostReceivedData is still empty at this point, so the line prints only the fixed
            // text.
            Shell.WriteLine("{0}：{1}", "注意", "即将接收信息" + HostReceivedData);
            // The control port opens before the host port; OpenHostComm returns without doing
            // anything when no host port name is configured.
            OpenComm();
            OpenHostComm();
            page.btnPrev.Click += BtnPrev_Click;
            page.btnNext.Click += BtnNext_Click;
            pageVoltage.btnPrev.Click += VoltagebtnPrev_Click;
            pageVoltage.btnNext.Click += VoltagebtnNext_Click;
            datapageModel.btnPrev.Click += datapageModelPrev_Click;
            datapageModel.btnNext.Click += datapageModelNext_Click;
            this.btn_Alarm.PreviewMouseDown += btn_Alarm_PreviewMouseDown;
            // All of these numeric input boxes share TextBox_MouseDown, while the model-name box
            // gets its own keyboard handler.
            SetSoftStartTime.PreviewMouseDown += TextBox_MouseDown;
            SetStandbyPercent.PreviewMouseDown += TextBox_MouseDown;
            SetWaitTime.PreviewMouseDown += TextBox_MouseDown;
            SetEquipEnableTime.PreviewMouseDown += TextBox_MouseDown;
            this.txtModelName.PreviewMouseDown += txtModelName_PreviewMouseDown;
            this.SetTempPatch.PreviewMouseDown += TextBox_MouseDown;
            txtCurrentNo.PreviewMouseDown += TextBox_MouseDown;

            SetWaitTime02.PreviewMouseDown += TextBox_MouseDown;
            SetRate02.PreviewMouseDown += TextBox_MouseDown;
            SetStandbyPercent02.PreviewMouseDown += TextBox_MouseDown;

            this.SetGlueDetectAlarmData.PreviewMouseDown += TextBox_MouseDown;

            // Hidden, unlike the Collapsed used for the other panels, keeps the layout space of
            // the export and trouble buttons.
            if (SysSetting._IsPrintFault)
            {
                this.BtnDataExport.Visibility = System.Windows.Visibility.Visible;
                this.BtnOpenTrouble.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.BtnDataExport.Visibility = System.Windows.Visibility.Hidden;
                this.BtnOpenTrouble.Visibility = System.Windows.Visibility.Hidden;
            }

            _strTempPatchReceive = SysSetting._TempPatchReceive;
            this.isReadHardWare = SysSetting._IsReadHardWare;

            
            if (SysSetting._IsGlueLeakageDetection)
            {
                GridGlueDetect.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                GridGlueDetect.Visibility = System.Windows.Visibility.Collapsed;
            }
            if (SysSetting._IsOpenSecondaryUse)
            {
                GridSecondaryUse.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                GridSecondaryUse.Visibility = System.Windows.Visibility.Collapsed;
            }
            // Equipment lists are loaded by GetAllList before the hide list is read and the ID and
            // state views are bound, so those steps work on filled collections.
            BtnContent();
            lblMonitorVersion.Content = GetEdition();
            GetTempPoint();
            GetGlueDetectValue();
            ClearTrouble();
            GetTempPatchValue();
            ParamValueBind();           
            GetAllList();
            ReadHideEquipFromTxt();            
            BindEquipIDData();
            BindEquipStateListView();
            MonitorCB.BingToFront(this.GridID);
            GetModelAllList(1);
            // An empty sequence setting blanks the sequence button, "CTS" sets up the
            // time-sequence list and its hidden entries, "CVS" sets up the voltage-sequence list,
            // and any other value skips all three.
            if (SysSetting._TimeSequence == "")
            {
                btn_Sequence.Content = string.Empty;
            }
            if (SysSetting._TimeSequence == "CTS")
            {             
                                           
                InitialListEquipCtrlTimeSequence();                           
                ReadHideEquipCTSFromTxt();                                                               
            }
            if (SysSetting._TimeSequence == "CVS")
            {                                                           
                InitialListEquipCtrlVoltageSequence();                             
            }
            ParamSetInial();
            InitialReadMoldSensorState();
            ReadMoldEquipCTSFromTxt();
            // Polling starts only after all lists and parameters are set up, so the first pass
            // already sees them.
            ReadEquipFun();
            if (SysSetting._IsShowCureMonitor)
            {               
                // SaveTempTimer is created only when curve monitoring is enabled and stays null
                // otherwise.
                SaveTempTimer = new System.Windows.Threading.DispatcherTimer();
                SaveTempTimer.Interval = TimeSpan.FromMilliseconds(CurveFre);
                SaveTempTimer.Tick += SaveTempTimer_Tick;
                SaveTempTimer.Start();
            }
            // Only the instance is created here; no interval, Tick handler or Start is set in this
            // constructor.
            CTSControlTimer = new DispatcherTimer();
        }
        /// <summary>
        /// 设置补偿后的环境温度
        /// </summary>
        private void SetEnvironmentPatchTemp()
        {
            try
            {
                // The short pause leaves a gap on the bus before the request frame.
                System.Threading.Thread.Sleep(5);

                // A Modbus RTU read-holding-registers request (function 03) to address FF for one
                // register starting at 0x0004, with its CRC already appended.
                strSendData = "FF 03 00 04 00 01 D0 15";
                _serialPortCtrl.SendData(strSendData);
                // Waits 20 ms so the reply can arrive before the buffer is read.
                System.Threading.Thread.Sleep(20);
                strReceiveData = _serialPortCtrl.ReceiveData();
                // Running the CRC over a whole frame, its own CRC included, gives "00 00" only for
                // an intact frame; a bad reply returns early and leaves the previous temperature
                // values unchanged.
                if (CRC.CRCCalc(strReceiveData.Trim()) != "00 00")
                {
                    return;
                }
                // The reply is hex text with three characters per byte, so offsets 9 and 12 are
                // the 4th and 5th bytes, the two data bytes after address, function and byte
                // count. For example, "FF 03 02 00 FA ..." gives "00FA", which is 250, or 25.0
                // degrees.
                iEnviromentTemp = Common.Common.GetHexToValue(strReceiveData.Substring(9, 2).ToString() + strReceiveData.Substring(12, 2).ToString());

                this.STRTempEnviroment = (iEnviromentTemp / 10.0).ToString();

                // A reading above 40.0 is only logged; processing continues with the same value.
                if ((iEnviromentTemp / 10.0) > 40)
                {
                    _log.Debug(string.Format("环境温度貌似异常：{0}",(iEnviromentTemp / 10.0) ));
                }
                _TempEnviroment = (iEnviromentTemp / 10.0).ToString();
                // The reading is in tenths of a degree and the patch is in whole degrees, hence
                // the factor of 10. For example, 250 minus 3×10 gives 220, which is 22.0 degrees.
                iRealTemp = iEnviromentTemp - (MonitorCB.iTempPatch * 10);


                //发送脱网监控补偿后的室温
                if (iRealTemp < 0)
                {
                    // A negative compensated value is clamped to zero and written with function 06
                    // (write single register) to register 0002 at address 00, the Modbus broadcast
                    // address.
                    strSendData = "00 06 00 02 00 00";
                    strSendData = CRC.DataCRC(strSendData).ToUpper();
                    _serialPortCtrl.SendData(strSendData);

                }
                else
                {
                    // A non-negative value is formatted by DataX2 and StrToByte into the data
                    // bytes of the same register-0002 write, and DataCRC then appends the
                    // checksum.
                    strSendData = "00 06 00 02 " + StrToByte(DataX2(iRealTemp.ToString()));
                    strSendData = CRC.DataCRC(strSendData).ToUpper();
                    _serialPortCtrl.SendData(strSendData);
                }

            }
            catch
            {              
                // Any exception in the exchange, for example a reply too short for the substrings
                // above, marks the environment temperature as "NA".
                STRTempEnviroment = "NA";
            }
        }
        /// <summary>
        /// 模具名称
        /// </summary>
        private void txtModelName_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {                    
                // "0" opens the touch keyboard, and "1" or any other value opens the OSK keyboard.
                switch (SysSetting._IsOpenOSK)
                {
                    case "0":
                        Common.Common.OpenTouchKeyBoard();
                        break;
                    case "1":
                        Common.Common.OpenOSKKeyBoard();
                        break;
                    default:
                        Common.Common.OpenOSKKeyBoard();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures to open a keyboard are shown to the user rather than rethrown.
                System.Windows.MessageBox.Show(ex.Message);
            }

        }
        /// <summary>
        /// 战线显示设备
        /// </summary>
        /// <param name="dt"></param>
        public void UpdateData(DataTable dt)
        {
            // Dispatcher.Invoke runs synchronously, so a non-UI caller is blocked until the list
            // and page label are updated; the page label shows _pageCurrent.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                this.listEquip.DataContext = dt;
                page.pageGo.Content = _pageCurrent.ToString();
            }));
        }
        /// <summary>
        /// 清除选择
        /// </summary>
        public void ClearCheck()
        {
            // Send is the highest dispatcher priority; every checkbox named CBID inside
            // listEquipID is unchecked.
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(delegate
            {
                foreach (System.Windows.Controls.CheckBox _ckb in this.FindVisualChildren<System.Windows.Controls.CheckBox>(this.listEquipID, "CBID"))
                {
                    _ckb.IsChecked = false;
                }
            }));
            // The select-all flag is reset on the caller's thread after the UI work has finished.
            _boolSelectAll = false;
        }
        /// <summary>
        /// 前置GRID
        /// </summary>
        /// <param name="lv"></param>
        public static void BingToFront(Grid lv)
        {
            // A null grid, or one whose parent is not a Grid, is left as it is.
            if (lv == null)
            {
                return;
            }
            Grid parent = lv.Parent as Grid;

            if (parent == null)
            {              
                return;
            }
            // The grid is placed one above the highest ZIndex among its siblings. For example,
            // siblings at 0, 2 and 1 give it 3. With no siblings, Max receives an empty sequence
            // and throws InvalidOperationException.
            var max = parent.Children
                .OfType<UIElement>()
                .Where(x => x != lv)
                .Select(x => System.Windows.Controls.Panel.GetZIndex(x))
                .Max();
            System.Windows.Controls.Panel.SetZIndex(lv, max + 1);
        }
        /// <summary>
        /// 读取设备数据
        /// </summary>
        private void ReadEquipFun()
        {
            // ThreadReadEquip is a background thread whose only job is to start the real polling
            // loop in ReadEquipLoop.
            ThreadReadEquip = new System.Threading.Thread(new System.Threading.ThreadStart(ReadEquipLoop));
            ThreadReadEquip.IsBackground = true;
            ThreadReadEquip.Start();       
        }
        private void SetStandByTwoField()
        {
            
            ThreadStandbyTwoField = new System.Threading.Thread(new System.Threading.ThreadStart(SetStandByTwo));
            ThreadStandbyTwoField.IsBackground = true;
            ThreadStandbyTwoField.Start();
        }
        private void SetStandByTwo()
        { 
        }
        /// <summary>
        /// The outer thread ends right after starting th. Because th is created without
        /// IsBackground, the loop runs on a foreground thread.
        /// </summary>
        private void ReadEquipLoop()
        {
            System.Threading.Thread th = new System.Threading.Thread(() =>
            {
                // Each pass calls ReadEquipForLoop and then sleeps 5 ms; the flag is checked only
                // between passes, so a stop request takes effect after the current pass finishes.
                while (breadloop)
                {
                    ReadEquipForLoop();
                    System.Threading.Thread.Sleep(5);
                }
            });
            th.Start();
        }
        private void stopReadEquipLoop()
        {
            breadloop = false;
        }
        private void startReadEquipLoop()
        {
            breadloop = true;
            // The flag is set before the thread starts so that the new loop does not exit on its
            // first check.
            ReadEquipFun();
        }

        private void GetAllList()
        {
            // Rows from the data set are turned into equipModel items and appended to the
            // observable collection; each item's on/off text is then set to the NoResponse
            // resource until polling reports a state.
            DataSet dsEquipList = _ts.GetEquipData();           
            _equipAllList = DataEquipList(dsEquipList);
            _equipAllList.ForEach(p => _equipAllOCList.Add(p));
            foreach (equipModel _equipModel in _equipAllOCList)
            {
                _equipModel.equipStateOnOFF = System.Windows.Application.Current.Resources["NoResponse"].ToString();
            }
        }
        /// <summary>
        /// 接收牙杠串口数据
        /// </summary>
        public void OpenHostComm()
        {
            try
            {
                // With no host port configured, this method returns without opening a port or
                // attaching a handler.
                string _ComName = SysSetting._HostComPortName;
                if (String.IsNullOrEmpty(_ComName))
                {
                    return;
                }
                int _BaudRate = SysSetting._HostComBaudRate;
                _serialPortCtrl_SendGerman.OpenComm(_ComName, _BaudRate);
                Shell.WriteLine("{0}：{1}", "警告", "打开串口" + SysSetting._HostComPortName);
                // The receive handler is attached only when the port actually opened; SerialPort
                // raises DataReceived on a secondary thread, not on the UI thread.
                if (_serialPortCtrl_SendGerman._Com.IsOpen)
                {
                    _serialPortCtrl_SendGerman._Com.DataReceived += _Com_DataReceived;

                }
            }
            catch (Exception ex)
            {
                // Open failures are logged and echoed to the console but not rethrown, so the
                // constructor continues without the host link.
                _log.Error("_HostComPortName error-" + ex.Message + "\r\n" + ex.StackTrace);
                Shell.WriteLine("{0}：{1}", "错误", "打开串口失败 " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
