/*
 * Part of the MonitorCB window: it turns serial-port bytes into CRC-checked hex strings in
 * HostReceivedData, routes the main buttons by their Tag, pages the equipment and model lists 36
 * entries at a time, maps DataSet rows onto model objects by reflection, and writes a DataTable to
 * an Excel file along with an HTML table string. The receive handlers run on the serial port's
 * event thread and share HostReceiveds, HostReceivedsTwo and HostReceivedData as window fields.
 * The paging methods read _pageCurrent, which BtnNext_Click and BtnPrev_Click move within a page
 * limit, and each click rebinds both equipment lists. Button_Click gates most actions behind
 * SysSetting.isAdminUser and maintains _bOKClose, bisOpenAlarm and the iItem and iItemCount
 * counters.
 */
namespace TCS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.IO;
    using System.IO.Ports;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using log4net;
    using TCS.BLL;
    using TCS.Common;
    using TCS.Controls;
    using TCS.DataAccess;
    using TCS.DataOperate;
    using TCS.Model;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Controls;
    using System.Windows.Threading;

    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 接受数据与CRC校验
        /// <summary>
        /// 串口接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _Com_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
                // Reads whatever the port holds after a fixed pause and stores it as an upper-case
                // hex string such as "01 03 02 " in HostReceivedData. It keeps the string only if
                // it passes the CRC check. Bytes that arrive during the sleep are still counted by
                // BytesToRead below, so a frame sent in several pieces is more likely to be read
                // in one go.
                Thread.Sleep(this.iSleepReceived);//延时接收
                // HostReceiveds is rebuilt from scratch on every event, so nothing carries over
                // from an earlier read.
                HostReceiveds = string.Empty;
                int n = _serialPortCtrl_SendGerman._Com.BytesToRead;//先记录下来，防止某种原因在赋值时幅度改变
                byte[] buf = new byte[n];//声明一个临时数组存储当前来的串口数据
                // Reads exactly the n bytes counted above; bytes that arrive after the count stay
                // in the driver buffer for the next event.
                _serialPortCtrl_SendGerman._Com.Read(buf, 0, n);//读取缓冲区数据
                foreach (byte m in buf)
                {
                    // Each byte becomes two hex digits plus a space, so bytes 0x0A and 0xFF give
                    // "0A FF ".
                    HostReceiveds += m.ToString("X2") + " ";
                }
                // When no bytes were read, HostReceivedData is not touched and keeps the value
                // from an earlier event.
                if (!string.IsNullOrEmpty(HostReceiveds.Trim()))
                {
                    // The check runs on the whole frame, including its trailing check bytes, and
                    // only the result "00 00" counts as a match.
                    HostReceivedData = HostReceiveds;
                    //CRC校验
                    if (CRC.CRCCalc(HostReceivedData.Trim()) != "00 00")
                    {
                        Shell.WriteLine("{0}：{1}", "错误", "CRCError,Clear Data" + HostReceivedData);
                        // A frame that fails the check leaves HostReceivedData empty, so no reply
                        // from this read is kept.
                        HostReceivedData = string.Empty;
                    }
                }
                // This log line is written on every event, including after a CRC failure, when it
                // shows an empty value.
                Shell.WriteLine("{0}：{1}", "警告", "_Com_DataReceived***Received" + HostReceivedData);

        }
        /// <summary>
        /// Does the same work as _Com_DataReceived, but also joins reads shorter than 8 bytes,
        /// since one reply can arrive over several events. Example: a 5-byte read and then a 3-byte
        /// read are joined into one 8-byte string and checked as a single frame. Reads of 8 bytes
        /// or more skip the join buffer and are checked on their own; any short pieces already
        /// waiting in HostReceivedsTwo stay there.
        /// </summary>
        private void _Com_DataReceived_Length(object sender, SerialDataReceivedEventArgs e)
        {
            // The pause lets more of the frame arrive before BytesToRead is sampled.
            Thread.Sleep(this.iSleepReceived);//延时接收
            HostReceiveds = string.Empty;
            int n = _serialPortCtrl_SendGerman._Com.BytesToRead;//先记录下来，防止某种原因在赋值时幅度改变
            byte[] buf = new byte[n];//声明一个临时数组存储当前来的串口数据
            _serialPortCtrl_SendGerman._Com.Read(buf, 0, n);//读取缓冲区数据
            foreach (byte m in buf)
            {
                HostReceiveds += m.ToString("X2") + " ";
            }
            //添加条件 数据较短 判断长度 低于8
            if (buf.Length < 8)
            {
                // HostReceivedsTwo lives across events; it is emptied after a joined frame passes
                // the CRC check, or fails it with 8 bytes or more. Each piece keeps its trailing
                // space, so the bytes of two pieces stay apart.
                HostReceivedsTwo += HostReceiveds;
                // An empty read adds nothing to HostReceivedsTwo, so this test fails only when
                // nothing is buffered at all.
                if (!string.IsNullOrEmpty(HostReceivedsTwo.Trim()))
                {
                    //CRC校验
                    if (CRC.CRCCalc(HostReceivedsTwo.Trim()) != "00 00")
                    {
                        Shell.WriteLine("{0}：{1}", "错误", "小于8接收 接收数据CRC错误，清空接收" + HostReceivedData);
                        // On a failed check the short pieces stay in HostReceivedsTwo, so the next
                        // short read is appended to them, until they make a whole frame's length.
                        HostReceivedData = string.Empty;
                        // After trimming, the buffer is split on spaces to count its bytes.
                        // Example: "01 03 02 00 0A 38 43 11" gives 8 parts, so a failed join of
                        // that length is thrown away instead of growing further.
                        if (HostReceivedsTwo.Trim().Split(' ').Length >= 8)
                            HostReceivedsTwo = string.Empty;

                    }
                    else
                    {
                        // The joined string keeps its trailing space, in the same format as a
                        // single read.
                        HostReceivedData = HostReceivedsTwo;
                        HostReceivedsTwo = string.Empty;
                    }
                }
                Shell.WriteLine("{0}：{1}", "警告", "小于8接收 _Com_DataReceived***Received" + HostReceivedData);
                // Returning here keeps a short read out of the full-length check below.
                return;
            }
            // From here on, only a read of at least 8 bytes is handled; it is checked alone and is
            // never joined with HostReceivedsTwo.
            if (!string.IsNullOrEmpty(HostReceiveds.Trim()))
            {
                //CRC校验
                if (CRC.CRCCalc(HostReceiveds.Trim()) != "00 00")
                {
                    Shell.WriteLine("{0}：{1}", "错误", "接收数据CRC错误，清空接收" + HostReceivedData);
                    HostReceivedData = string.Empty;

                }
                else
                {
                    // On success the stored string matches what _Com_DataReceived stores for the
                    // same bytes.
                    HostReceivedData = HostReceiveds;
                }
            }
            Shell.WriteLine("{0}：{1}", "警告", "_Com_DataReceived***Received" + HostReceivedData);
        }
        #endregion

        //首先 进入先打开串口
        #region 串口
        public void OpenComm()
        {
            // Gets the port name and baud rate from EquipOperator and opens _serialPortCtrl with
            // them. Any exception is logged and not rethrown, so the caller gets no sign that the
            // port failed to open.
            try
            {
                String _sp = string.Empty;
                Int32 _baud;
                // Both values come back through out parameters; _sp starts empty, and _baud must
                // be assigned by GetComPort before it is used.
                EquipOperator.GetComPort(out _sp, out _baud); //获取串口信息

                _serialPortCtrl.OpenComm(_sp, _baud);

            }
            catch (Exception ex)
            {
                // Both the message and the stack trace go to the log4net logger.
                _log.Error("OpenComm error-" + ex.Message + "\r\n" + ex.StackTrace);
            }

        }
        #endregion


        #region 监视界面事件

        /// <summary>
        /// Moves forward one page, capped at page 1 when _IsFlankPro is set and at page 4
        /// otherwise. It then rebinds both the ID list and the state list for the new page.
        /// </summary>
        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // With _IsFlankPro the cap is 1, so Next never leaves page 1 and only the first 36
            // equipment IDs can be shown.
            if (_IsFlankPro)
            {
                if (_pageCurrent != 1)
                    _pageCurrent += 1;
            }
            else
            {
                // At 36 entries a page, four pages reach equipment IDs up to 144.
                if (_pageCurrent != 4)
                    _pageCurrent += 1;
            }

            // Both bindings read _pageCurrent, so they always show the same page.
            BindEquipIDData();
            BindEquipStateListView();
        }

        /// <summary>
        /// Page 1 is the lower bound; clicking Prev on page 1 only rebinds the same page.
        /// </summary>
        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_pageCurrent != 1)
                _pageCurrent -= 1;

            BindEquipIDData();
            BindEquipStateListView();
        }

        /// <summary>
        /// Uses the shared _pageCurrent, so callers need not pass the page.
        /// </summary>
        private void BindEquipIDData()
        {
            BindEquipIDData(_pageCurrent);
        }

        /// <summary>
        /// Shows the slice of _equipAllList whose equipID lies in ((ipage-1)*36, ipage*36]. For
        /// example, page 2 shows IDs 37 through 72. Entries are picked by ID and not by position,
        /// so a gap in the IDs gives a page with fewer than 36 items.
        /// </summary>
        private void BindEquipIDData(Int32 ipage)
        {
            //分页记录
            List<equipModel> list = _equipAllList.Where(t => t.equipID <= ipage * 36 && t.equipID > (ipage - 1) * 36).ToList();
            // The list is bound through DataContext; the page label is then set to the same page
            // number.
            listEquipID.DataContext = list;
            page.pageGo.Content = ipage.ToString();
        }
        #endregion

        #region 保存组模
        //提取组模保存
        private void BindEquipStateListView()
        {
            // Same page as BindEquipIDData, but it reads _equipAllOCList instead.
            BindEquipStateData(_pageCurrent);
        }

        /// <summary>
        /// 绑定 36 监视界面数据
        /// </summary>
        /// <param name="ipage"></param>
        private void BindEquipStateData(Int32 ipage)
        {
            // Uses the same 36-per-page ID range as BindEquipIDData, but reads _equipAllOCList and
            // binds listEquip.
            List<equipModel> list = _equipAllOCList.Where(t => t.equipID <= ipage * 36 && t.equipID > (ipage - 1) * 36).ToList();
            listEquip.DataContext = list;
            page.pageGo.Content = ipage.ToString();
        }

        /// <summary>
        /// Builds one equipModel for each row of the first table by copying each cell into the
        /// public property whose name matches the column name exactly, case included. Properties
        /// with no matching column keep their default value, and columns with no matching property
        /// are ignored. An empty table gives an empty list.
        /// </summary>
        private List<equipModel> DataEquipList(DataSet ds)
        {
            DataTable dt = ds.Tables[0];//获取要操作的第一个表
            List<equipModel> listOld = new List<equipModel>();
            for (int i = 0; i < dt.Rows.Count; i++)//循环添加行
            {
                equipModel _equipModel = new equipModel();
                // Properties are listed once per row; the result is the same for each row, since
                // the type does not change.
                PropertyInfo[] pros = _equipModel.GetType().GetProperties();//得到所有属性
                foreach (PropertyInfo Pro in pros)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)//外循环属性，内循环列名
                    {
                        // Name matching uses ordinal Equals, so a column "EquipID" does not fill a
                        // property named equipID.
                        if (Pro.Name.Equals(dt.Columns[j].ColumnName))//如果属性名称等于列名
                        {
                            //为类的属性动态赋值
                            if (dt.Rows[i][j] != DBNull.Value)//如果扫描到的值不是null
                            {
                                // The cell value is passed as is, with no conversion, so its type
                                // must be assignable to the property's type or SetValue throws.
                                Pro.SetValue(_equipModel, dt.Rows[i][j], null);//将值赋值给属性
                                // The break stops at the first matching column, so a duplicate
                                // column name later in the table is never read.
                                break;
                            }
                            else
                            {
                                // A DBNull cell is written as null.
                                Pro.SetValue(_equipModel, null, null);
                                break;
                            }
                        }
                    }
                }
                // A new object is created for each row, so no values leak from one row into the
                // next.
                listOld.Add(_equipModel);//循环添加
            }
            return listOld;
        }

        /// <summary>
        /// Generic form of DataEquipList with the same column-to-property matching. T must have a
        /// public parameterless constructor, because Activator.CreateInstance builds each row's
        /// object.
        /// </summary>
        private List<T> DataEquipList<T>(DataSet ds)
        {
            DataTable dt = ds.Tables[0];//获取要操作的第一个表
            List<T> listOld = new List<T>();
            for (int i = 0; i < dt.Rows.Count; i++)//循环添加行
            {
                // CreateInstance throws if T has no public parameterless constructor.
                T _equipModel = (T)Activator.CreateInstance(typeof(T));
                PropertyInfo[] pros = _equipModel.GetType().GetProperties();//得到所有属性
                foreach (PropertyInfo Pro in pros)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)//外循环属性，内循环列名
                    {
                        if (Pro.Name.Equals(dt.Columns[j].ColumnName))//如果属性名称等于列名
                        {
                            //为类的属性动态赋值
                            if (dt.Rows[i][j] != DBNull.Value)//如果扫描到的值不是null
                            {
                                Pro.SetValue(_equipModel, dt.Rows[i][j], null);//将值赋值给属性
                                break;
                            }
                            else
                            {
                                Pro.SetValue(_equipModel, null, null);
                                break;
                            }
                        }
                    }
                }
                listOld.Add(_equipModel);//循环添加
            }
            return listOld;
        }

        /// <summary>
        /// Same column-to-property mapping as DataEquipList, but it produces equipModelVoltage
        /// objects.
        /// </summary>
        private List<equipModelVoltage> DataEquipListVoltage(DataSet ds)
        {
            DataTable dt = ds.Tables[0];//获取要操作的第一个表
            List<equipModelVoltage> listOld = new List<equipModelVoltage>();
            for (int i = 0; i < dt.Rows.Count; i++)//循环添加行
            {
                equipModelVoltage _equipModel = new equipModelVoltage();
                PropertyInfo[] pros = _equipModel.GetType().GetProperties();//得到所有属性
                foreach (PropertyInfo Pro in pros)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)//外循环属性，内循环列名
                    {
                        if (Pro.Name.Equals(dt.Columns[j].ColumnName))//如果属性名称等于列名
                        {
                            //为类的属性动态赋值
                            if (dt.Rows[i][j] != DBNull.Value)//如果扫描到的值不是null
                            {
                                Pro.SetValue(_equipModel, dt.Rows[i][j], null);//将值赋值给属性
                                break;
                            }
                            else
                            {
                                Pro.SetValue(_equipModel, null, null);
                                break;
                            }
                        }
                    }
                }
                listOld.Add(_equipModel);//循环添加
            }
            return listOld;
        }
        #endregion
        #region 大按键

        /// <summary>
        /// 控制 Button 显示 语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Every button shares this handler and is told apart by its Tag text; a button whose
            // Tag is null throws here.
            strButtonTag = ((Button)e.Source).Tag.ToString();
            // The switch below has no "Exit" case, so after ClosePC returns only bisOpenAlarm is
            // changed.
            if (strButtonTag == "Exit")
            {
                ClosePC();
            }
            // Every click sets bisOpenAlarm; only the Stop branch sets it back to false.
            bisOpenAlarm = true;

            // Most branches clear _bOKClose first. Stop is the only branch that sets it to true
            // and enables Btn_Close. Branches that check SysSetting.isAdminUser show the "NoRight"
            // dialog to other users and do nothing else.
            switch (strButtonTag)
            {
                // Toggles the button language: when _CurrentLanuage is "C", BtnContent is called,
                // otherwise ChinaBtn.
                case "English":
                    _bOKClose = false;
                    if (_CurrentLanuage == "C")
                    {
                        BtnContent();
                    }
                    else
                    {
                        ChinaBtn();
                    }
                    break;
                // Clears _bClickStart, then runs AlarmCancel and StopEquip several times, with
                // ClearTrouble once, and each time resets the item counters to the first index of
                // the current page. Stop needs no admin rights.
                case "Stop":
                    #region Stop
                    //停止的时候 需要设置一个标志位 让通信停止
                    _bClickStart = false;
                    AlarmCancel();
                    StopEquip();
                    //复位关闭大按钮
                    iItem = (_pageCurrent - 1) * 36;
                    iItemCount = 0;
                    AlarmCancel();//清除报警

                    ClearTrouble();
                    StopEquip();
                    //复位关闭大按钮
                    iItem = (_pageCurrent - 1) * 36;
                    iItemCount = 0;
                    AlarmCancel();//清除报警

                    // This is where the Close button becomes enabled again.
                    _bOKClose = true;
                    Btn_Close.IsEnabled = true;
                    StopEquip();
                    CloseCancelAlarm();

                    // The Stop branch leaves alarms off even though the line before the switch set
                    // bisOpenAlarm to true.
                    bisOpenAlarm = false;
                    // Example: on page 3 the counter restarts at (3-1)*36 = 72.
                    iItem = (_pageCurrent - 1) * 36;
                    iItemCount = 0;
                    // The Japan-only TempLinageOff call and the stop dialog come after this, and
                    // the dialog blocks until the user closes it.
                    ShowStarCTS("Off");
                    //日本专用
                    if (_IsJapanPro)
                        TempLinageOff();
                    //添加 提示框 等待确定后 关闭
                    PopStopMessageBox();
                    //停止 复位 取消注塑待机的参数设置修改（有如果待机修改了时间，再设置停止清空）
                    if (SysSetting._IsChangeStop == true)
                    {
                        // Only when _IsChangeStop is set does Stop turn leak detection off; the
                        // change is also written to the console with strSetWaitTime.
                        SysSetting.IsLeakDetect = false;
                        Console.WriteLine(string.Format("漏胶检测开关改变：停止时：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect, strSetWaitTime));
                    }
                    break;
                #endregion
                // Sets _bClickStart and clears isStartTime before starting, and needs no admin
                // rights.
                case "Start":
                    #region Start

                    //开启的时候 需要设置一个标志位 让通信开启
                    _bClickStart = true;
                    _bOKClose = false;//取消下载状态
                    //开关机 用于未来事件 状态值
                    isStartTime = false; //每次进启动流程都取消下次计算的状态 标志
                    // Trouble records and alarms are cleared before StartEquip runs, and the
                    // counters then restart at the first item of the current page.
                    ClearTrouble();
                    AlarmCancel();
                    StartEquip();
                    //复位关闭大按钮
                    iItem = (_pageCurrent - 1) * 36;
                    iItemCount = 0;
                    break;
                #endregion
                // Admin only. WaitEquip runs first, and leak detection is turned off afterwards
                // only if _IsChangeWait is set.
                case "Wait":
                    #region wait

                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        WaitEquip();
                        //待机 继续温控 用于参数设置，停止温控用
                        if (SysSetting._IsChangeWait == true)
                        {
                            SysSetting.IsLeakDetect = false;
                            Console.WriteLine(string.Format("漏胶检测开关改变：待机时：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect, strSetWaitTime));
                        }
                    }
                    else
                    {
                        // Each of the permission dialogs is modal, so the handler waits here until
                        // it is closed.
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only; opens the parameter settings through ParamSet.
                case "ParamSet":
                    #region 设置
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        ParamSet();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Open to all users. Shows the alarm information and then cancels the active
                // alarm.
                case "Alarm":
                    #region 报警

                    _bOKClose = false;//取消下载状态
                    ShowAlarmInfo();
                    AlarmCancel();
                    break;
                #endregion
                // Admin only. If _IsShowCureMonitor is false, the break leaves the switch and no
                // curve is shown.
                case "Curve":
                    #region Curve
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        if (SysSetting._IsShowCureMonitor == false)
                            break;
                        ShowCurve();
                        TempCurve();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only. Shows the sequence view, records strCurrentPage and starts
                // CTSControlTimer.
                case "Sequence":
                    #region 顺序
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        Sequence();
                        strCurrentPage = "SequencePage";
                        // The handler is removed before it is added, so repeated clicks still
                        // leave exactly one subscription and CTSControlTimerEvent does not fire
                        // more than once per tick.
                        CTSControlTimer.Tick -= new EventHandler(CTSControlTimerEvent);
                        CTSControlTimer.Tick += new EventHandler(CTSControlTimerEvent);
                        // The TimeSpan arguments are days, hours, minutes, seconds and
                        // milliseconds, so this is a 30-second interval.
                        CTSControlTimer.Interval = new TimeSpan(0, 0, 0, 30, 0);
                        CTSControlTimer.Start();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only; calls ShutdownEquip.
                case "shutdown":
                    #region
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        ShutdownEquip();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only. Leak detection is turned off first when _IsChangeAuto is set, and
                // EquipAuto runs after that.
                case "auto":
                    #region auto
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        if (SysSetting._IsChangeAuto == true)
                        {
                            SysSetting.IsLeakDetect = false;
                            Console.WriteLine(string.Format("漏胶检测开关改变：自动时：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect, strSetWaitTime));
                        }
                        EquipAuto();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Same pattern as auto: _IsChangeManual decides whether leak detection is turned
                // off before EquipManual runs.
                case "Manual":
                    #region
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        if (SysSetting._IsChangeManual == true)
                        {
                            SysSetting.IsLeakDetect = false;
                            Console.WriteLine(string.Format("漏胶检测开关改变：手动时：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect, strSetWaitTime));
                        }
                        EquipManual();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }

                    break;
                #endregion
                // Admin only; EquipSet is called with "Temp" here and with "Percent" in the next
                // case.
                case "SetTemp":
                    #region
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        EquipSet("Temp");
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                case "SetPercent":
                    #region
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        EquipSet("Percent");
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Open to all users; runs CheckAllEquip.
                case "CheckAll":
                    #region
                    _bOKClose = false;//取消下载状态
                    CheckAllEquip();
                    break;
                #endregion
                // Group and StopMonitor only clear _bOKClose and do nothing else.
                case "Group":
                    _bOKClose = false;//取消下载状态
                    break;
                // Back, BackTrouble and btnComSetBack all go to BackMonitor.
                case "Back":
                    _bOKClose = false;//取消下载状态
                    BackMonitor();
                    break;
                case "CurveBack":
                    _bOKClose = false;//取消下载状态
                    CurveBackMonitor();
                    break;
                case "ScanNew":
                    _bOKClose = false;//取消下载状态
                    ScanNew();
                    break;
                // Unlike the other cases, close leaves _bOKClose as it is.
                case "close":
                    #region
                    ClosePC();
                    break;
                #endregion
                case "StopMonitor":
                    _bOKClose = false;//取消下载状态
                    break;
                case "ClearTrouble":
                    _bOKClose = false;//取消下载状态
                    ClearTrouble();
                    break;
                case "BackTrouble":
                    _bOKClose = false;//取消下载状态
                    BackMonitor();
                    break;
                // SaveGroupNum and BtnComState need no admin rights.
                case "SaveGroupNum":
                    _bOKClose = false;//取消下载状态                    
                    SaveGroupNum();
                    break;
                case "BtnComState":
                    _bOKClose = false;//取消下载状态
                    ComSet();
                    break;
                case "btnComSetBack":
                    _bOKClose = false;//取消下载状态
                    BackMonitor();
                    break;
                // Admin only; shows the model selection through ShowModelCheck.
                case "ModelCheck":
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        //显示模具，选择模具 需要有管理权限
                        ShowModelCheck();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                // Admin only; calls OpenEquip.
                case "OpenEquip":
                    //导入数据，需要有管理权限
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        OpenEquip();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                // Admin only. If a saved model already exists under strModelCheckID, the SaveModel
                // dialog is shown, and SaveModel runs only when _bOK is true after the dialog
                // closes. Otherwise SaveModel runs at once.
                case "SaveModel":
                    #region SaveModel
                    //保存模具，需要有管理权限
                    if (SysSetting.isAdminUser)
                    {
                        _bOKClose = false;//取消下载状态
                        // strModelCheckID is read right after this call to decide between
                        // overwriting and saving fresh.
                        GetCheckMoldID("");//选定的模具类型                        
                        //判断选中模具，选中模具开启事件进行保存，否则提示未选中模具               

                        // 存在 弹出对话框，是否覆盖
                        if (EquipOperator.ExistsModelTypeEquip(strModelCheckID) == true)
                        {
                            TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("SaveModel", "");
                            TCSMessageBox_Run.ShowDialog();
                            // _bOK is read only after the modal dialog has returned.
                            if (_bOK == true)//选定覆盖
                            {
                                SaveModel();
                            }
                            else
                            {
                                // This break leaves the switch without saving anything.
                                break;
                            }
                        }
                        else
                        {
                            SaveModel();
                        }
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only. An existing model is exported on a separate thread; otherwise the
                // ImportModel dialog is shown.
                case "ExportModel":
                    #region ExportModel
                    //导出模具，需要有管理权限
                    if (SysSetting.isAdminUser)
                    {
                        //判断选中模具，选中模具开启事件导出文件，否则提示未选中模具
                        GetCheckMoldID("");//选定的模具类型
                        _bOKClose = false;//取消下载状态
                        if (EquipOperator.ExistsModelTypeEquip(strModelCheckID) == true)
                        {
                            // ExportModel runs off the UI thread, so the window keeps responding
                            // while it works.
                            ThreadExportEquipModel = new Thread(new ThreadStart(ExportModel));
                            // As a background thread it does not keep the process alive once the
                            // window's foreground threads have ended.
                            ThreadExportEquipModel.IsBackground = true;
                            ThreadExportEquipModel.Start();
                        }
                        else
                        {
                            // Reached when ExistsModelTypeEquip is false for the selected ID, so
                            // nothing is exported.
                            TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("ImportModel", "");
                            TCSMessageBox_Run.ShowDialog();
                            break;
                        }
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                #endregion
                // Admin only; PrintTrouble prints the trouble grid.
                case "PrintTrouble":
                    if (SysSetting.isAdminUser)
                    {
                        PrintTrouble();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
                // Admin only. Runs the Excel export and then the CSV export on a new thread, which
                // is a foreground thread by default, so the process waits for it to finish.
                case "DataExport":
                    if (SysSetting.isAdminUser)
                    {
                        //导出 Excel 表格
                        new Thread(() =>
                                   {
                                       // The file path and HTML text returned by ExportExcel are
                                       // not used afterwards.
                                       string strDataFile;//out
                                       string strTable;//out
                                       ExportExcel(out strDataFile, out strTable);
                                       // The CSV copy goes into the DataFault folder that ExportExcel creates.
                                       ExportCsv();
                                   }).Start();
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;

                // Admin only. Opens the DataFault folder under the current directory; when the
                // folder does not exist, nothing happens.
                case "OpenTrouble":

                    if (SysSetting.isAdminUser)
                    {

                        // The path depends on Environment.CurrentDirectory, so it follows any
                        // change to the working directory.
                        String filePath = Environment.CurrentDirectory + "\\DataFault";
                        if (Directory.Exists(filePath))
                        {
                            // Process.Start with a folder path hands it to the shell, which opens
                            // the folder.
                            System.Diagnostics.Process.Start(filePath); //打开文件夹
                        }
                    }
                    else
                    {
                        TCSMessageBox TCSMessageBox_Run = new TCSMessageBox("NoRight", "");
                        TCSMessageBox_Run.ShowDialog();
                    }
                    break;
            }
        }

        /// <summary>
        /// 停止 提示框
        /// </summary>
        private void PopStopMessageBox()
        {
            // ShowDialog is modal, so the Stop branch that calls this waits until the box is
            // closed.
            TCSStopMsgBox stopmsg = new TCSStopMsgBox();
            stopmsg.ShowDialog();

        }

        /// <summary>
        /// 打印故障
        /// </summary>
        private void PrintTrouble()
        {
            // GridTrouble is printed only when the user confirms the dialog; "Print Test" is the
            // description given to the print job.
            System.Windows.Controls.PrintDialog pd = new System.Windows.Controls.PrintDialog();
            if (pd.ShowDialog() == true)
            {
                // PrintVisual prints the grid as it is currently laid out, so only the part that
                // is rendered is printed.
                pd.PrintVisual(this.GridTrouble, "Print Test");
            }
        }
        #endregion

        #region 组模保存
        //从模具库中扫描点击的分组下拉菜单
        private void MoldCheckedEvent(object sender, RoutedEventArgs e)
        {
            // Runs when a model radio button is checked: it unchecks the others and puts the
            // model's name into txtModelName. Any exception, such as a lookup that returns no
            // rows, is logged, and the text box keeps its old value.
            try
            {
                // The radio button's Tag holds the model type ID, as text.
                String IDInfo = ((RadioButton)e.Source).Tag.ToString();
                // 清除除了当前选中项的所有项的选中值；
                ClearCheckMold(IDInfo);
                // The name is taken from the first row, second column, of the first table; an
                // empty result throws IndexOutOfRangeException, which the catch below handles.
                DataTable dt = EquipOperator.GetModelType(IDInfo).Tables[0];
                //通过ID查询分组名称
                txtModelName.Text = dt.Rows[0][1].ToString();
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the selection change still stands.
                _log.Error("设置分组出错--" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 清除除了当前选中项的所有项的选中值；
        /// </summary>
        /// <param name="strKey"></param>
        public void ClearCheckMold(string strKey)
        {
            // 刷新界面执行操作           
            System.Windows.Application.Current.Dispatcher.Invoke(DispatcherPriority.Send, new Action(
                () =>
                {
                    // Invoke with Send priority runs this on the UI thread and waits for it to
                    // finish, so callers on other threads can use it too.
                    List<RadioButton> listModel = FindVisualChildren<RadioButton>(listModelSave, "ModelID");
                    foreach (RadioButton rb in listModel)
                    {
                        // Tags are compared as text: every button whose Tag equals strKey is
                        // checked and all others are unchecked, so a key with no match leaves none
                        // checked.
                        if (rb.Tag.ToString() == strKey)
                        {
                            rb.IsChecked = true;
                        }
                        else
                        {
                            rb.IsChecked = false;
                        }
                    }
                }
                ));
        }
        /// <summary>
        /// 提取组模型号
        /// </summary>
        private void GetModelAllList(Int32 ipage)
        {
            // Reloads all saved models and refills _equipAllModelSaveOCList, then binds the page
            // slice. The slice is picked by ModelTypeID in the same 36-per-page ranges as the
            // equipment pages, so page 1 shows IDs 1 to 36.
            DataSet ds = _ts.GetEquipModelData();
            _equipAllModelSave = this.DataEquipList<equipModelSave>(ds);
            // The list is cleared and then filled item by item, so the same collection object
            // stays in use with new contents.
            _equipAllModelSaveOCList.Clear();
            _equipAllModelSave.ForEach(p =>
            {
                _equipAllModelSaveOCList.Add(p);
            });
            // The slice is taken from _equipAllModelSave, not from the refilled collection; both
            // hold the same items here.
            List<equipModelSave> list = _equipAllModelSave.Where(t => t.ModelTypeID <= ipage * 36 && t.ModelTypeID > (ipage - 1) * 36).ToList();
            listModelSave.DataContext = list;
            // The page number is stored as an int here, while the equipment pages store a string.
            datapageModel.pageGo.Content = ipage;
        }
        #endregion

        #region 导出Excel
        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="dt"></param>
        public void ExportExcel(DataTable dt, out string strDataFile, out string strTable)
        {
            // Writes dt to a hidden Excel workbook, with the column names in a styled first row
            // and the data below. It saves a copy as Data plus a yyyy-MM-dd-HH-mm-ss timestamp
            // plus .xlsx in the current directory, and builds the same rows as HTML <tr>/<td>
            // text. On success strDataFile is the saved path and strTable the HTML; a null table
            // or a failure gives empty strings for both.
            if (dt != null)
            {
                Microsoft.Office.Interop.Excel.Range oRng;
                StringBuilder sb = new StringBuilder();
                var xlApp = new Microsoft.Office.Interop.Excel.Application();

                if (xlApp == null)
                {
                    strDataFile = "";
                    strTable = string.Empty;
                    return;
                }

                // Excel stays hidden for the whole export.
                xlApp.Visible = false;

                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                // xlWBATWorksheet creates a workbook with one worksheet, which is then taken as
                // index 1.
                Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
                // Excel collections are 1-based, so Worksheets[1] is the first sheet.
                Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];//取得sheet1 
                //写入DataTable的列名
                worksheet.Name = dt.TableName; //设置表名
                // The HTML header row is built in step with the Excel header, so both outputs have
                // the same columns in the same order.
                sb.Append("<tr>\r\n");//生成html表头

                try
                {
                    //写入第一行数据，第一行为属性名
                    int xlRow = 1;
                    int xlCol = 1;
                    // Header cells go in row 1, from column 1 to Columns.Count, each with bold
                    // black Arial 14 centred text on colour index 33.
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // Cells indexes are (row, column), both 1-based; column i of the table
                        // goes into Excel column i+1.
                        worksheet.Cells[xlRow, xlCol + i] = dt.Columns[i].ColumnName;

                        //从Excel单元格中获取样式
                        oRng = worksheet.Cells[xlRow, xlCol + i];

                        //设置表头样式
                        oRng.Interior.ColorIndex = 33;
                        oRng.Font.Bold = true;
                        oRng.Font.Color = 0x000000; //黑色
                        oRng.Font.Name = "Arial";
                        oRng.Font.Size = 14;
                        oRng.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                        oRng.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;

                        //生成html表头 在Word上显示的背景色
                        sb.Append("<td bgcolor=\"#6ab3f0\">" + dt.Columns[i].ColumnName + "</td>\r\n");
                    }
                    sb.Append("</tr>\r\n");//生成html表头完毕
                    // Data starts in row 2, so table row i goes to Excel row i+2; for example, row
                    // 0, column 0 lands in cell A2.
                    xlRow++;
                    // Every cell is written as its ToString text, so numbers and dates are stored
                    // in the sheet as text.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        sb.Append("<tr>\r\n");//生成html第一行
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // One cell is written per COM call, so the time taken grows with rows
                            // times columns.
                            worksheet.Cells[xlRow + i, xlCol + j] = dt.Rows[i][j].ToString();
                            sb.Append("<td >" + dt.Rows[i][j].ToString() + "</td>\r\n");//生成html每行的其它行
                        }
                        sb.Append("</tr>\r\n");
                    }
                    // Column widths are fitted only after all values are written, so they cover
                    // the longest entry in each column.
                    worksheet.Cells.Columns.AutoFit();
                    // With alerts off, Excel shows no prompts during the save and close that
                    // follow.
                    xlApp.DisplayAlerts = false;

                    // Marking the workbook as saved means closing it later does not ask about
                    // unsaved changes.
                    workbook.Saved = true;

                    // The timestamp is accurate to the second, so two exports in the same second
                    // get the same file name.
                    var sFileName = System.Environment.CurrentDirectory + "\\" + "Data" + DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".xlsx";
                    // Both out values are set before the save, so if the save throws, the catch
                    // replaces them with empty strings.
                    strDataFile = sFileName;
                    strTable = sb.ToString();
                    // CreateNew throws IOException if the file already exists, which sends this
                    // export to the catch and returns empty strings.
                    FileStream fs1 = new FileStream(sFileName, FileMode.CreateNew);

                    fs1.Close();
                    fs1.Dispose();

                    // SaveCopyAs writes to the empty file just created and leaves the open
                    // workbook unchanged.
                    workbook.SaveCopyAs(sFileName);
                    return;
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown; the caller only sees the empty out
                    // values.
                    _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                    strDataFile = string.Empty;
                    strTable = string.Empty;
                    return;
                }
                finally
                {
                    // The finally block runs on both the success and the error path. It closes
                    // without saving, since the copy is already on disk, then quits Excel.
                    workbook.Close(false, System.Type.Missing, System.Type.Missing);
                    workbooks.Close();
                    xlApp.Quit();
                    // COM objects are released from the sheet up to the application, and the
                    // references are cleared, so the Excel process can exit.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbooks);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(xlApp);

                    worksheet = null;
                    workbook = null;
                    workbooks = null;
                    xlApp = null;
                    // Forcing a collection finalizes any leftover runtime wrappers that still hold
                    // Excel objects.
                    GC.Collect();
                }

            }
            // Reached only when dt is null, because every path through the non-null branch returns
            // from the try or the catch.
            strDataFile = string.Empty;
            strTable = string.Empty;
        }

        #endregion
    }
}
