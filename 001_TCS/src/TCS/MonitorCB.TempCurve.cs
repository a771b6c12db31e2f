/*
 * Handles the fault list, the alarm commands, the live temperature curve and its saved history,
 * and the hidden channels of the MonitorCB window. Command frames get a CRC appended and go into
 * SysSetting.strSendBufferListAllOrder. SaveTempTimer_Tick samples every switched-on unit from
 * _equipAllOCList into _equipTemp2000OCurveList_All and writes that buffer out as one JSON file
 * per unit under DataSave. updateCollectionTimer_Tick feeds the four point collections that
 * TempCurve binds to plotter1, and btnOpenFile_Click can refill them from a saved file. The flags
 * bOpenData and bstop pause the live feed, and CurveNo selects the shown unit by its 1-based
 * position.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Threading;
using System.Data.SQLite;

using TCS.Common;
using log4net;
using TCS.BLL;
using TCS.Model;
using System.Drawing;

using log4net.Appender;
using log4net.Layout;
using log4net.Core;
using log4net.Repository.Hierarchy;
using LiveCharts;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.DataSources;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.ComponentModel;

namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 故障

        /// <summary>
        /// 故障
        /// </summary>
        private void ShowAlarmInfo()
        {
            try
            {
                // Only the fault grid stays visible; the other five panels are collapsed so the
                // fault list fills the view.
                GridContent.Visibility = System.Windows.Visibility.Collapsed;
                GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
                GridGroup.Visibility = System.Windows.Visibility.Collapsed;
                GridTrouble.Visibility = System.Windows.Visibility.Visible;
                GridCurve.Visibility = System.Windows.Visibility.Collapsed;
                GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;
                // The list is shown sorted by unit ID. A LINQ query sends no change notices, so
                // later edits to the collection appear only when ItemsSource is assigned again.
                var v = _equipTroubleAllOCList.OrderBy(m => m.EquipID);
                EquipTroubleList.ItemsSource = v;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 清空故障
        /// </summary>
        private void ClearTrouble()
        {
            try
            {
                // Clearing the collection does not refresh a list bound to a LINQ query, so the
                // sorted query is assigned again to show the empty list.
                _equipTroubleAllOCList.Clear();
                EquipTroubleList.ItemsSource = _equipTroubleAllOCList.OrderBy(m => m.EquipID);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 打开蜂鸣器
        /// </summary>
        private void OpenAlarm()
        {
            try
            {
                string strContent = string.Empty;
                // Nothing is queued while the serial port is closed, so the buzzer request is
                // dropped rather than held for later.
                if (!_serialPortCtrl._Com.IsOpen)
                {
                    return;
                }

                // The fixed frame gets its CRC appended and is upper-cased to match the other
                // queued frames.
                strContent = CRC.DataCRC("FF 05 00 00 FF 00").ToUpper();

                if (!string.IsNullOrEmpty(strContent))
                {
                    // The same frame is added to the queue twice in a row; the second Add is not a
                    // duplicate slip to remove without checking how the queue is drained.
                    SysSetting.strSendBufferListAllOrder.Add(strContent);
                    SysSetting.strSendBufferListAllOrder.Add(strContent);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 解除警报
        /// </summary>
        private void AlarmCancel()
        {
            try
            {
                string strContent = string.Empty;
                // As in OpenAlarm, a closed port ends the call before the button colour is reset.
                if (!_serialPortCtrl._Com.IsOpen)
                {
                    return;
                }
                // Same frame layout as OpenAlarm, with a different value in the data bytes.
                strContent = CRC.DataCRC("FF 05 00 00 00 00").ToUpper();

                if (!string.IsNullOrEmpty(strContent))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strContent);
                    SysSetting.strSendBufferListAllOrder.Add(strContent);
                }
                // Dispatcher.Invoke runs the brush change on the window's thread, so this method
                // can also be called from a worker thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    btn_Alarm.Background = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFC1C1C1"));
                }));
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 曲线代码块
        /// <summary>
        /// Each setter raises PropertyChanged, so XAML bindings on the voltage limits refresh when
        /// a new value is assigned.
        /// </summary>
        public int MaxVoltage
        {
            get { return _maxVoltage; }
            set
            {
                this._maxVoltage = value;
                OnPropertyChanged("MaxVoltage");
            }
        }
        public int MinVoltage
        {
            get { return _minVoltage; }
            set
            {
                this._minVoltage = value;
                OnPropertyChanged("MinVoltage");
            }
        }

        //画图表线
        private void TempCurve()
        {
            // The graph series are built only once, while bClickCurve is still false. Later calls
            // skip this block, so the collections already bound to plotter1 are kept.
            if (SysSetting._IsShowCureMonitor && !bClickCurve)
            {
                CurveFre = SysSetting._CurveFrequency;
                // The poll period has a floor of 1000 ms. For example, a configured 500 becomes
                // 1000 and a configured 2000 stays 2000.
                if (CurveFre < 1000)
                    CurveFre = 1000;
                // These collections are created here and nowhere else in this file, so the tick
                // handler, the navigation buttons and the file loader all depend on TempCurve
                // having run first.
                tempPointCollectionCurrent = new TempPointCollection();
                tempPointCollectionSet = new TempPointCollection();

                EnumerableDataSource<TempPoint> ds4current = new EnumerableDataSource<TempPoint>(tempPointCollectionCurrent);
                ds4current.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                // The Y mapping reads TempCurrent for every series. The set, Max and Min
                // collections store their own values in that same TempPoint field.
                ds4current.SetYMapping(y => y.TempCurrent);
                plotter1.AddLineGraph(ds4current, Colors.Red, 2, "Now");

                EnumerableDataSource<TempPoint> ds4set = new EnumerableDataSource<TempPoint>(tempPointCollectionSet);
                ds4set.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                ds4set.SetYMapping(y => y.TempCurrent);
                plotter1.AddLineGraph(ds4set, Colors.Green, 2, "Set");

                bClickCurve = true;

                // TempPointCollectionMax and TempPointCollectionMin are used without being created
                // here, so they must already exist before this point.
                EnumerableDataSource<TempPoint> ds4Max = new EnumerableDataSource<TempPoint>(TempPointCollectionMax);
                ds4Max.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                ds4Max.SetYMapping(y => y.TempCurrent);
                plotter1.AddLineGraph(ds4Max, Colors.Gray, 1, "Max");

                EnumerableDataSource<TempPoint> ds4Min = new EnumerableDataSource<TempPoint>(TempPointCollectionMin);
                ds4Min.SetXMapping(x => dateAxis1.ConvertToDouble(x.Date));
                ds4Min.SetYMapping(y => y.TempCurrent);
                plotter1.AddLineGraph(ds4Min, Colors.Gray, 1, "Min");

                // Removing the mouse and keyboard navigation children stops users from panning or
                // zooming the chart away from the live data.
                plotter1.Children.Remove(plotter1.MouseNavigation);
                plotter1.Children.Remove(plotter1.KeyboardNavigation);
            }

            if (SysSetting._IsShowCureMonitor)
            {
                // A new timer is created and started on each call made while monitoring is on,
                // whether or not the graph was built in this call.
                updateCollectionTimer = new DispatcherTimer();
                updateCollectionTimer.Interval = TimeSpan.FromMilliseconds(CurveFre);
                updateCollectionTimer.Tick += new EventHandler(updateCollectionTimer_Tick);
                updateCollectionTimer.Start();
            }
        }

        //上一台
        private void Btn_Pre_Click(object sender, RoutedEventArgs e)
        {           
            // Clearing bOpenData hands the chart back to live data after a saved file was shown.
            bOpenData = false;
            CurveNo = Convert.ToInt32(lblCurveNo.Content);
            // Stepping back stops at unit 1. The label holds the current number, and clearing the
            // four series starts the new unit's curve from empty.
            if (CurveNo != 1)
            {
                CurveNo -= 1;
                lblCurveNo.Content = CurveNo.ToString();
                txtCurrentNo.Text = CurveNo.ToString();
                tempPointCollectionCurrent.Clear();
                tempPointCollectionSet.Clear();
                this.TempPointCollectionMax.Clear();
                this.TempPointCollectionMin.Clear();
                bClickCurve = true;
            }
        }

        //下一台
        private void Btn_Next_Click(object sender, RoutedEventArgs e)
        {           
            bOpenData = false;
            CurveNo = Convert.ToInt32(lblCurveNo.Content);
            // Stepping forward stops at the last unit, that is, when CurveNo equals the equipment
            // count.
            if (CurveNo != _equipAllOCList.Count)
            {
                CurveNo += 1;
                lblCurveNo.Content = CurveNo.ToString();
                txtCurrentNo.Text = CurveNo.ToString();
                // The null check lets this button run before TempCurve has created the point
                // collections.
                if (tempPointCollectionCurrent != null)
                {
                    tempPointCollectionCurrent.Clear();
                    tempPointCollectionSet.Clear();
                    TempPointCollectionMax.Clear();
                    TempPointCollectionMin.Clear();
                }
                bClickCurve = true;
            }
        }

        private void CurveBackMonitor()
        {
            try
            {
                // Switches back to the main monitoring grid and hides the other panels, the curve
                // panel among them. Any failure is swallowed.
                GridContent.Visibility = System.Windows.Visibility.Visible;
                GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
                GridGroup.Visibility = System.Windows.Visibility.Collapsed;
                GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
                GridCurve.Visibility = System.Windows.Visibility.Collapsed;
                GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch
            {
            }
        }

        public List<string> Labels { get; set; }

        private void updateCollectionTimer_Tick(object sender, EventArgs e)
        {
            // A loaded file (bOpenData) or the stop button (bstop) suspends sampling. Each tick
            // then ends without adding points or refreshing the list.
            if (bOpenData||bstop)
                return;
            try
            {
                // CurveNo is 1-based, so the unit at list index CurveNo - 1 is sampled. Only a
                // unit whose state text matches the "Open" resource adds points.
                if (MonitorCB._equipAllOCList[CurveNo - 1].equipStateOnOFF == Application.Current.Resources["Open"].ToString())
                {
                    // The text "***" cannot be parsed, so it is swapped for 537 in Celsius mode or
                    // 997 otherwise. Any other text that is not numeric throws and is logged by
                    // the catch below.
                    if (MonitorCB._equipAllOCList[CurveNo - 1].equipTempCurrent == "***")
                    {
                        if (SysSetting.SysSetTempUnit == "C")
                            dCurrentTemp = 537;
                        else
                            dCurrentTemp = 997;
                    }
                    else dCurrentTemp = Convert.ToDouble(MonitorCB._equipAllOCList[CurveNo - 1].equipTempCurrent);
                    if (MonitorCB._equipAllOCList[CurveNo - 1].equipTempSet == "***")
                    {
                        if(SysSetting.SysSetTempUnit == "C")
                            dSetTemp = 537;
                        else
                            dSetTemp = 997;
                    }
                    else dSetTemp = Convert.ToDouble(MonitorCB._equipAllOCList[CurveNo - 1].equipTempSet);

                    // All four points carry the same timestamp. The band lines sit 11 degrees from
                    // the set value; for example, a set value of 200 plots Max at 211 and Min at
                    // 189.
                    tempPointCollectionSet.Add(new TempPoint(dSetTemp, DateTime.Now));
                    tempPointCollectionCurrent.Add(new TempPoint(dCurrentTemp, DateTime.Now));
                    TempPointCollectionMax.Add(new TempPoint(dSetTemp+11, DateTime.Now));
                    TempPointCollectionMin.Add(new TempPoint(dSetTemp-11, DateTime.Now));
                }
                else
                {
                    // A unit that is not switched on empties all four series, so its curve
                    // restarts from nothing when it comes back on.
                    tempPointCollectionSet.Clear();
                    tempPointCollectionCurrent.Clear();
                    TempPointCollectionMax.Clear();
                    TempPointCollectionMin.Clear();
                }
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The record list shows only the buffered samples for the current unit, newest
                    // first. The buffer empties after each flush to disk, so only records since
                    // the last flush appear.
                    var vtemp = _equipTemp2000OCurveList_All.Where(m => m.EquipID == CurveNo).OrderByDescending(m => m.RecordTime);
                    EquipCurveList.ItemsSource = vtemp;
                }));
            }
            catch (Exception ex)
            {
                _log.Error("updateCollectionTimer_Tick Error " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void SaveTempTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                int iEquipID = 0;
                // Each unit whose state matches the "Open" resource yields one equipTemperature
                // record per tick. Units in any other state are skipped.
                foreach (equipModel m in _equipAllOCList)
                {
                    if (m.equipStateOnOFF == Application.Current.Resources["Open"].ToString())
                    {
                        // The ID is also used as a list index (ID - 1), which assumes the unit
                        // with ID n sits at position n - 1 in _equipAllOCList.
                        iEquipID = Convert.ToInt16(m.equipID);
                        equipTemperature s=new equipTemperature();
                        s.EquipID = iEquipID;
                        // An empty current or valve string is stored as 0. Any other non-numeric
                        // text throws, and the catch ends the whole tick, including the flush and
                        // the purge.
                        s.EquipA = string.IsNullOrEmpty(MonitorCB._equipAllOCList[iEquipID - 1].equipElec) ? 0 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipElec);
                        if (SysSetting.SysSetTempUnit == "C")
                        {
                            // "***" becomes 537 in Celsius mode and 997 otherwise, the same
                            // substitutes the live curve uses.
                            s.EquipTempCurrent = MonitorCB._equipAllOCList[iEquipID - 1].equipTempCurrent == "***" ? 537 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipTempCurrent);
                            s.EquipTempSet = MonitorCB._equipAllOCList[iEquipID - 1].equipTempSet == "***" ? 537 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipTempSet);
                        }
                        else
                        {
                            s.EquipTempCurrent = MonitorCB._equipAllOCList[iEquipID - 1].equipTempCurrent == "***" ? 997 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipTempCurrent);
                            s.EquipTempSet = MonitorCB._equipAllOCList[iEquipID - 1].equipTempSet == "***" ? 997 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipTempSet);
                        }
                        s.EquipTroubleType = MonitorCB._equipAllOCList[iEquipID - 1].EquipErrorCode;
                        s.EquipV = string.IsNullOrEmpty(MonitorCB._equipAllOCList[iEquipID - 1].equipValve) ? 0 : Convert.ToDecimal(MonitorCB._equipAllOCList[iEquipID - 1].equipValve);
                        s.ID = Convert.ToInt32(MonitorCB._equipAllOCList[iEquipID - 1].equipID);
                        s.RecordTime = DateTime.Now;
                        if (s.EquipID > 0)
                        {
                            _equipTemp2000OCurveList_All.Add(s);
                        }
                    }
                }

                // The buffer is flushed once it holds at least 900 records per unit. For example,
                // with 10 units it flushes at 9000 records, no matter how they are spread across
                // units.
                if (_equipTemp2000OCurveList_All.Count >= _equipAllOCList.Count * 900)
                {
                    foreach (equipModel equip in _equipAllOCList)
                    {
                        iEquipID = Convert.ToInt32(equip.equipID);
                        // Each unit gets its own JSON array. A unit with no buffered records still
                        // gets a file containing an empty array.
                        string content = JsonConvert.SerializeObject(_equipTemp2000OCurveList_All.Where(m => m.EquipID == iEquipID));
                        // The folder name is the ID padded to three digits plus the 号 suffix, for
                        // example ID 7 gives DataSave\007号. The file name repeats that prefix and
                        // adds a yyyyMMddHHmmss timestamp.
                        string strPathDir = System.Environment.CurrentDirectory + "\\DataSave\\" + iEquipID.ToString().PadLeft(3, '0') + "号";
                        if (!Directory.Exists(strPathDir))
                        {
                            Directory.CreateDirectory(strPathDir);
                        }

                        string strFileName = strPathDir + "\\" + iEquipID.ToString().PadLeft(3, '0') + "号" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                        // Encoding.Default is the system code page. btnOpenFile_Click reads with
                        // the same encoding, so the 号 characters survive the round trip on the
                        // same machine.
                        byte[] byData = System.Text.Encoding.Default.GetBytes(content);
                        using (FileStream sw = new FileStream(strFileName, FileMode.Create))
                        {
                            sw.Write(byData, 0, byData.Length);
                            sw.Flush();
                            sw.Close();
                        }
                    }
                    // The buffer is cleared only after every unit's file is written. An exception
                    // partway through leaves the buffer intact and triggers a full rewrite on the
                    // next flush.
                    _equipTemp2000OCurveList_All.Clear();
                }

                // The purge is started on every save tick, not only after a flush.
                DeleteOldFiles("", 7);
            }
            catch (Exception ex)
            {
                _log.Error("SaveTempTimer_Tick Error " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void btn_startSave_Click(object sender, RoutedEventArgs e)
        { }

        private void DeleteOldFiles(string dir, int days)
        {
            try
            {
                // The purge runs on its own thread so file I/O does not block the timer. Any
                // exception inside ends that purge quietly.
                new Thread(() =>
                {
                    try
                    {
                        // The thread always scans the subfolders of DataSave and removes files
                        // whose creation time is more than 7 days old.
                        dir = System.Environment.CurrentDirectory + "\\DataSave\\";
                        days = 7;
                        string filename = string.Empty;
                        DirectoryInfo d = new DirectoryInfo(dir);
                        foreach (var item in d.GetDirectories())
                        {
                            string FolderName = item.FullName;
                            DateTime c1 = DateTime.Now;
                            // Only files directly inside each unit folder are checked; nested
                            // folders are not entered.
                            foreach (string s in Directory.GetFileSystemEntries(FolderName).Where(f => File.Exists(f)))
                            {
                                DateTime c2 = File.GetCreationTime(s);
                                long lc1 = c1.Ticks - c2.Ticks;
                                TimeSpan tsc1 = new TimeSpan(lc1);
                                // Age is measured from creation time, in fractional days. A file
                                // 7.5 days old is deleted, and one exactly 7 days old is kept.
                                if (tsc1.TotalDays > days)
                                {
                                    File.Delete(s);
                                }
                            }
                        }
                    }
                    catch
                    {
                       
                    }
                }).Start();
            }
            catch (Exception)
            { }
        }

        private void DeleteOldLog(string dir, int days)
        {
            try
            {
                new Thread(() =>
                {
                    // A missing log folder or a locked file ends this purge only; an exception
                    // left on this thread would end the program.
                    try
                    {
                        // The purge runs only while bIsDeleteLog is set. The flag is cleared after
                        // each attempt, whether it succeeded, failed or was skipped, so a second
                        // purge needs the flag to be set again.
                        if (bIsDeleteLog)
                        {
                            //指定我们要清理那个文件夹下面的文件
                            dir = System.Environment.CurrentDirectory + "\\log\\";
                            days = 3;
                            DateTime c1 = DateTime.Now;
                            foreach (string s in Directory.GetFileSystemEntries(dir).Where(f => File.Exists(f)))
                            {
                                // Only paths containing "xml." are considered, and those older
                                // than 3 days by creation time are deleted.
                                if (s.Contains("xml."))
                                {
                                    DateTime c2 = File.GetCreationTime(s);
                                    long lc1 = c1.Ticks - c2.Ticks;
                                    TimeSpan tsc1 = new TimeSpan(lc1);
                                    if (tsc1.TotalDays > days)
                                    {
                                        File.Delete(s);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                    }
                    bIsDeleteLog = false;
                }).Start();
            }
            catch (Exception) 
            { }
        }

        private void btn_stopSave_Click(object sender, RoutedEventArgs e)
        {
            // Writes every unit's buffered records to its own timestamped file now, then empties
            // the buffer.
            int iEquipID = 0;
            foreach (equipModel equip in _equipAllOCList)
            {
                iEquipID = Convert.ToInt32(equip.equipID);
                var v = _equipTemp2000OCurveList_All.Where(m => m.EquipID == iEquipID);
                // The count is never below zero, so a file is written for every unit, even one
                // with no records.
                if (v.Count() >= 0)
                {
                    string content = JsonConvert.SerializeObject(v);
                    string strPathDir = System.Environment.CurrentDirectory + "\\DataSave\\" + iEquipID.ToString().PadLeft(3, '0') + "号";
                    if (!Directory.Exists(strPathDir))
                    {
                        Directory.CreateDirectory(strPathDir);
                    }

                    string strFileName = strPathDir + "\\" + iEquipID.ToString().PadLeft(3, '0') + "号" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                    byte[] byData = System.Text.Encoding.Default.GetBytes(content);
                    using (FileStream sw = new FileStream(strFileName, FileMode.Create))
                    {
                        sw.Write(byData, 0, byData.Length);
                        sw.Flush();
                        sw.Close();
                    }
                }
            }
            _equipTemp2000OCurveList_All.Clear();
        }

        private void btnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            List<equipTemperature> savedList;
            decimal dmax;
            decimal dmin;
            try
            {
                System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
                // The dialog opens in the current unit's DataSave folder, using the same
                // three-digit 号 naming as the writers.
                fileDialog.InitialDirectory = System.Environment.CurrentDirectory + "\\DataSave\\" + CurveNo.ToString().PadLeft(3, '0') + "号";
                fileDialog.Title = "选择文件";
                fileDialog.Filter = "txt文件|*.txt";
                fileDialog.FileName = string.Empty;
                fileDialog.FilterIndex = 1;
                fileDialog.RestoreDirectory = true;
                fileDialog.DefaultExt = "txt";
                if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                {
                    return;
                }
                string path = fileDialog.FileName;
                _log.Debug("读取数据路径：" + path);
                StreamReader reader = new StreamReader(path, System.Text.Encoding.Default);
                // Only the first line is read. That works because the writers store each file as a
                // single JSON line with no line breaks.
                string content = reader.ReadLine();
                reader.Close();

                savedList = JsonConvert.DeserializeObject<List<equipTemperature>>(content);

                tempPointCollectionCurrent.Clear();
                tempPointCollectionSet.Clear();
                TempPointCollectionMax.Clear();
                TempPointCollectionMin.Clear();
                _log.Debug("读取数据-清空曲线数据：");
                btn_StopCurve.Content = Application.Current.Resources["StartCurve"].ToString();

                // bOpenData stops the live tick from adding points while the file's history is on
                // screen. The button text is switched so the next click resumes live plotting.
                bOpenData = true;
                // Sorting descending makes the first element the highest current temperature and
                // the last the lowest. An empty file gives a null element, and the resulting
                // exception is caught and logged.
                dmax = savedList.OrderByDescending(s => s.EquipTempCurrent).FirstOrDefault().EquipTempCurrent;
                dmin = savedList.OrderByDescending(s => s.EquipTempCurrent).LastOrDefault().EquipTempCurrent;
                EquipCurveList.ItemsSource = null;
                EquipCurveList.ItemsSource = savedList;

                // Points are added from a worker thread, but each Add runs through the plotter's
                // dispatcher, so the collections change only on the window's thread.
                new Thread(() =>
                {
                    foreach (var item in savedList)
                    {
                        plotter1.Dispatcher.Invoke(new Action(() =>
                        {
                            tempPointCollectionCurrent.Add(new TempPoint(Convert.ToDouble(item.EquipTempCurrent), Convert.ToDateTime(item.RecordTime)));
                            tempPointCollectionSet.Add(new TempPoint(Convert.ToDouble(item.EquipTempSet), Convert.ToDateTime(item.RecordTime)));
                            // Here the band lines sit 2 degrees outside the file's own extremes.
                            // For example, readings of 150, 180 and 170 plot Max at 182 and Min at
                            // 148.
                            TempPointCollectionMax.Add(new TempPoint(Convert.ToDouble(dmax + 2), Convert.ToDateTime(item.RecordTime)));
                            TempPointCollectionMin.Add(new TempPoint(Convert.ToDouble(dmin - 2), Convert.ToDateTime(item.RecordTime)));
                            Thread.Sleep(1);
                        }));
                    }
                }).Start();
            }
            catch (Exception er)
            {
                _log.Debug("读取数据：" + er.Message + "\r\n" + er.StackTrace);
            }
        }

        //开始停止曲线画图
        private void btn_StopCurve_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button's text decides the action. While it shows the "StopCurve" resource, a
                // click sets bstop so ticks add nothing; any other text clears both pause flags.
                if (btn_StopCurve.Content.ToString() == Application.Current.Resources["StopCurve"].ToString())
                {
                    // Without the point collections, stopping leaves both the flags and the button
                    // text unchanged.
                    if (tempPointCollectionCurrent != null)
                    {
                        btn_StopCurve.Content = Application.Current.Resources["StartCurve"].ToString();
                        bstop = true;
                        bOpenData = false;
                    }
                }
                else
                {
                    bOpenData = false;
                    bstop = false;
                    if (tempPointCollectionCurrent != null)
                    {
                        btn_StopCurve.Content = Application.Current.Resources["StopCurve"].ToString();
                        bstop = false;
                    }
                }
            }
            catch
            { }
        }
        #endregion

        #region 温度排序，
        private void Sequence()
        {
            // Only the values "CTS" and "CVS" swap the temperature grid for one of the two
            // sequence grids. Any other value leaves the layout as it is.
            switch (SysSetting._TimeSequence)
            {
                case "CTS":
                    GridTemp.Visibility = System.Windows.Visibility.Collapsed;
                    GridSquence.Visibility = System.Windows.Visibility.Visible;
                    break;
                case "CVS":
                    GridTemp.Visibility = System.Windows.Visibility.Collapsed;
                    GridVoltageSquence.Visibility = System.Windows.Visibility.Visible;
                    break;
            }
        }
        #endregion

        /// <summary>
        /// 取消选择
        /// </summary>
        private void ShutdownEquip()
        {
            try
            {
                try
                {
                    // strHideContent collects the list index of each shut-down unit followed by
                    // '|'. For example, indices 2 and 5 give "2|5|".
                    strHideContent.Clear();

                    string strContent = string.Empty;
                    string strsendcode = string.Empty;
                    string TempU = string.Empty;
                    int EquipIndex = 0;

                    GetCheckEquip("");
                    foreach (string key in strCheckKey)
                    {
                        EquipIndex = 0;
                        // The key's value minus one is used as the list index, so a key whose
                        // value is 0 gives -1 and throws.
                        EquipIndex = TCS.Common.Common.GetHexToValue(key) - 1;
                        // All selected units are marked "Disable" locally before any command is
                        // queued. A failure midway leaves earlier units marked but no frames
                        // queued.
                        _equipAllOCList[EquipIndex].equipStateOnOFF = Application.Current.Resources["Disable"].ToString();
                        strHideContent.Append(EquipIndex.ToString() + "|");
                    }
                    foreach (string key in strCheckKey)
                    {
                        // Each selected key is sent the same fixed suffix with a CRC appended, and
                        // every frame is queued twice, as the alarm frames are.
                        strContent = CRC.DataCRC(key + " 06 00 0D 00 00").ToUpper();
                        if (!string.IsNullOrEmpty(strContent))
                        {
                            SysSetting.strSendBufferListAllOrder.Add(strContent);
                            SysSetting.strSendBufferListAllOrder.Add(strContent);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                    MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                }

                // Clearing the send buffer and the selection sits in its own try block, so it
                // still runs when the shutdown step above failed and showed its message.
                try
                {
                    SysSetting.strSendBufferList.Clear();
                    ClearCheck();
                }
                catch (Exception ex)
                {
                    _log.Error("执行后取消选择 出错-" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 保存本次隐藏通道同时读取上次隐藏的通道信息
        /// </summary>
        void saveHideEquipToTxt(string strContent)
        {
            try
            {
                // The parameter only decides whether anything is written. The text saved to
                // hequip.txt is strPreviousHideEquip after GetEquipHide has run, with the trailing
                // '|' trimmed.
                strPreviousHideEquip.Clear();
                GetEquipHide();

                if (string.IsNullOrEmpty(strContent))
                {
                    return;
                }
                //删除最后一个 “|”
                strContent = strPreviousHideEquip.ToString().TrimEnd('|');

                string strPath = AppDomain.CurrentDomain.BaseDirectory + "hequip.txt";
                DirectoryInfo d = new DirectoryInfo(strPath);

                byte[] data = System.Text.Encoding.Default.GetBytes(strContent);
                // FileMode.Create replaces the whole file each time, so hequip.txt holds only the
                // latest list.
                using (FileStream sw = new FileStream(strPath, FileMode.Create))
                {
                    sw.Write(data, 0, data.Length);
                    sw.Flush();
                    sw.Close();
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 读取上次通道信息
        /// </summary>
        /// <returns></returns>
        string ReadHideEquipFromTxt()
        {
            string strContent = string.Empty;
            string strPath = AppDomain.CurrentDomain.BaseDirectory + "hequip.txt";
            try
            {
                // Only the first line of hequip.txt counts. A missing, empty or unreadable file
                // leaves strContent empty.
                if (File.Exists(strPath))
                {
                    using (StreamReader sr = new StreamReader(strPath, System.Text.Encoding.Default))
                    {
                        strContent = sr.ReadLine();
                    }
                }
                else
                    strContent = string.Empty;
                if (string.IsNullOrEmpty(strContent))
                {
                    strContent = string.Empty;
                }
                else
                    strContent = strContent.Trim();
            }
            catch
            { }
            // InitHideEquip runs on every read. With empty content it returns at once and changes
            // nothing.
            InitHideEquip(strContent);
            return strContent;
        }

        private void InitHideEquip(string strHideEquipContent)
        {
            try
            {
                if (string.IsNullOrEmpty(strHideEquipContent))
                {
                    return;
                }

                string[] info = (strHideEquipContent.Trim()).Split('|');
                int EquipIndex = 0;
                foreach (string s in info)
                {
                    // A piece containing a NUL character ends the parsing, and any indices after
                    // it are ignored.
                    if (s.Contains("\0"))
                    {
                        return;
                    }
                    if (!string.IsNullOrEmpty(s))
                    {
                        // Each piece is a 0-based list index, the same form ShutdownEquip writes.
                        // Text that is not numeric throws, and the empty catch drops the rest of
                        // the list.
                        EquipIndex = Convert.ToInt32(s);
                        // Indices beyond the end of the list are skipped, so a file saved with
                        // more units than are now configured loads without error.
                        if (EquipIndex <= _equipAllOCList.Count - 1)
                        {
                            MonitorCB._equipAllOCList[EquipIndex].equipStateOnOFF = Application.Current.Resources["Disable"].ToString();
                            // Temperatures are set to "0" rather than "***", so a hidden unit
                            // never triggers the 537/997 substitution.
                            MonitorCB._equipAllOCList[EquipIndex].equipTempCurrent = "0";
                            MonitorCB._equipAllOCList[EquipIndex].equipTempSet = "0";
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 启动后隐藏
        /// </summary>
        private void HideEquip()
        {
            try
            {
                GetEquipHide();

                string strContent = string.Empty;
                string strsendcode = string.Empty;
                string TempU = string.Empty;

                // Each key from GetEquipHide gets the same CRC-framed command as ShutdownEquip,
                // queued twice, so channels hidden last session are shut off again after start-up.
                foreach (string key in strHideEquipKey)
                {
                    strContent = CRC.DataCRC(key + " 06 00 0D 00 00").ToUpper();
                    if (!string.IsNullOrEmpty(strContent))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strContent);
                        SysSetting.strSendBufferListAllOrder.Add(strContent);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
