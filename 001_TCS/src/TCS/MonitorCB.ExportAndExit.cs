/*
 * Exports the fault records held in _equipTroubleAllOCList in two ways: as an Excel workbook saved
 * under a DataFault folder, with the same rows returned as HTML table-row text, and as a UTF-8 CSV
 * file in that folder. It also ends the program or shuts Windows down. Both exit paths first write
 * the hidden-equipment and mold state to text files and stop the equipment. GetEquipHide fills
 * strHideEquipKey and appends to strPreviousHideEquip, and ClosePC and OffPC save whatever
 * strPreviousHideEquip holds when they run. BtnContent and ChinaBtn set control captions to
 * resource-keyed text or to fixed Chinese text, and record the choice in _CurrentLanuage.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Timers;
using System.Diagnostics;
using System.Windows.Media;
using System.Threading;
using TCS.BLL;
using TCS.Common;
using TCS.Model;
using System.ComponentModel;
using System.Text;
using System.Runtime.InteropServices;
using System.Linq;
using TCS.DataAccess;


namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的互動邏輯
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// 导出EXCEL
        /// </summary>
        /// <param name="strDataFile">文件路径</param>
        /// <param name="strTable">网页表格文本</param>
        public void ExportExcel(out string strDataFile, out string strTable)
        {
            // A null fault list skips all the Excel work and falls through to the end of the
            // method, where both outputs are set to empty strings.
            if (_equipTroubleAllOCList != null)
            {
                // Collects the HTML rows in step with the worksheet cells: one header row and then
                // one tr per fault, with no table element around them.
                StringBuilder sb = new StringBuilder();
                Microsoft.Office.Interop.Excel.Application xlApp =
                            new Microsoft.Office.Interop.Excel.Application();
               
                // On this path both outputs come back empty and no workbook is created, so the
                // finally block below never runs for it.
                if (xlApp == null)
                {
                    strDataFile = "";
                    strTable = string.Empty;
                    return;
                }
                xlApp.Visible = false;
                Microsoft.Office.Interop.Excel.Workbooks workbooks = xlApp.Workbooks;
                // The xlWBATWorksheet template creates a workbook with a single sheet, so
                // Worksheets[1] is that sheet (Excel collections count from 1).
                Microsoft.Office.Interop.Excel.Workbook workbook = workbooks.Add(Microsoft.Office.Interop.Excel.XlWBATemplate.xlWBATWorksheet);
                Microsoft.Office.Interop.Excel.Worksheet worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[1];//取得sheet1
                worksheet.Name = "设备故障"; //工作表标题名称
                sb.Append("<tr>\r\n");
                 try
                {
                    // Excel cells are 1-based, so row 1 and column 1 put the header in A1 to D1.
                    int xlsRow = 1; //要写入的行数
                    int xlsCol = 1;

                    // Each pass writes one title cell and then styles that same cell through a
                    // Range taken from the Cells indexer.
                    for (int i = 0; i < 4; i++) //列标题
                    {
                        switch (i)
                        {
                            case 0: worksheet.Cells[xlsRow, xlsCol + i] = "组 号";
                                break;
                            case 1: worksheet.Cells[xlsRow, xlsCol + i] = "故障编号";
                                break;
                            case 2: worksheet.Cells[xlsRow, xlsCol + i] = "故障内容";
                                break;
                            case 3: worksheet.Cells[xlsRow, xlsCol + i] = "故障时间";
                                break;
                        }
                        Microsoft.Office.Interop.Excel.Range range = worksheet.Cells[xlsRow, xlsCol + i] as Microsoft.Office.Interop.Excel.Range;
                        range.Interior.ColorIndex = 33;
                        range.Font.Bold = true;
                        range.Font.Color = 0;
                        range.Font.Name = "Arial";
                        range.Font.Size = 14;
                        range.HorizontalAlignment = Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignCenter;
                        range.VerticalAlignment = Microsoft.Office.Interop.Excel.XlVAlign.xlVAlignCenter;
                        // These labels must match the switch above in text and order, so the HTML
                        // header lines up with the worksheet columns; a changed title needs both
                        // edits.
                        sb.Append("<td bgcolor=\"#6ab3f0\">" + new string[] { "组 号", "故障编号", "故障内容", "故障时间" }[i] + "</td>\r\n");
                    }
                    sb.Append("</tr>\r\n");
                    // After this increment xlsRow is 2, so fault r lands in row 2 + r; for
                    // example, three faults fill rows 2, 3 and 4.
                    xlsRow++;
                    //写入数值
                    for (int r = 0; r < _equipTroubleAllOCList.Count; r++)
                    {
                        sb.Append("<tr>\r\n");
                        for (int i = 0; i < 4; i++)
                        {
                            switch (i)
                            {
                                // Column A gets the equipment number, B the fault kind, C the
                                // content and D the time, in the same order as the header.
                                case 0: worksheet.Cells[xlsRow + r, xlsCol + i] = _equipTroubleAllOCList[r].EquipID.ToString();                                    
                                    break;
                                case 1:
                                    worksheet.Cells[xlsRow + r, xlsCol + i] = _equipTroubleAllOCList[r].TroubleKind.ToString();                                    
                                    break;
                                case 2:
                                    worksheet.Cells[xlsRow + r, xlsCol + i] = _equipTroubleAllOCList[r].TroubleContent.ToString();                                    
                                    break;
                                case 3:
                                    worksheet.Cells[xlsRow + r, xlsCol + i] = _equipTroubleAllOCList[r].TroubleTime.ToString();                                    
                                    break;
                            }
                            // The array is rebuilt for every cell, and element i is taken from it.
                            // Because the initializer is a string array, TroubleKind,
                            // TroubleContent and TroubleTime are strings; the order must stay in
                            // step with the switch.
                            sb.Append("<td >" + new string[] { _equipTroubleAllOCList[r].EquipID.ToString(), _equipTroubleAllOCList[r].TroubleKind, _equipTroubleAllOCList[r].TroubleContent, _equipTroubleAllOCList[r].TroubleTime }[i] + "</td>\r\n");                            
                        }
                        sb.Append("</tr>\r\n");
                    }
                    // Runs once after all rows are written, so each width fits the longest text in
                    // its column, header included.
                    worksheet.Cells.Columns.AutoFit(); //自动调整列宽
                    //禁止弹出保存和覆盖的询问提示框   
                    xlApp.DisplayAlerts = false;
                    // Marking the workbook as saved, together with DisplayAlerts off, keeps Excel
                    // from asking about unsaved changes when the workbook is closed below.
                    workbook.Saved = true;
                   
                    // The name is "Data" plus a 14-digit yyyyMMddHHmmss stamp under DataFault in
                    // the current directory. The stamp has one-second resolution; the folder is
                    // created first if it does not exist yet.
                    string fileSaveUri = Environment.CurrentDirectory + @"\" + @"DataFault\" + @"Data" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx";
                    // CreateDirectory does nothing when DataFault already exists, so repeated
                    // exports can call it every time.
                    Directory.CreateDirectory(Environment.CurrentDirectory + @"\DataFault");

                    // Both outputs are set before the file is written; if a later step throws, the
                    // catch block overwrites them with empty strings.
                    strDataFile = fileSaveUri;
                    strTable = sb.ToString();
                    // FileMode.CreateNew throws an IOException when the file already exists. A
                    // second export within the same second produces the same name, which then ends
                    // in the catch with empty outputs.
                    FileStream strm = new FileStream(fileSaveUri, FileMode.CreateNew);
                    strm.Close();
                    strm.Dispose();
                     // SaveCopyAs writes the workbook's contents to the path; the open workbook
                     // itself stays unsaved and is discarded in the finally block.
                     workbook.SaveCopyAs(fileSaveUri);
                    // The finally block still runs after this return, so Excel is closed on
                    // success as well as on failure.
                    return;
                }
                catch (Exception ec)
                {
                    // The exception detail is dropped; callers can detect failure only from the
                    // empty path and table text.
                    strDataFile = string.Empty;
                    strTable = string.Empty;
                    return;
                }
                finally
                {
                    // Closing with SaveChanges false discards the in-memory workbook; the exported
                    // copy is already on disk.
                    workbook.Close(false, Type.Missing, Type.Missing); //关闭工作薄
                    workbooks.Close(); ;  //关闭此工作薄
                    xlApp.Quit(); //结束EXCEL进程
                    // ReleaseComObject throws an ArgumentException for an object that is not a COM
                    // object, which on this export thread would end the program.
                    if (Marshal.IsComObject(worksheet)) Marshal.ReleaseComObject(worksheet);
                    if (Marshal.IsComObject(workbook)) Marshal.ReleaseComObject(workbook);
                    if (Marshal.IsComObject(workbooks)) Marshal.ReleaseComObject(workbooks);
                    if (Marshal.IsComObject(xlApp)) Marshal.ReleaseComObject(xlApp);
                    // Nulling the locals before GC.Collect leaves the released wrappers
                    // unreachable, so the collection can reclaim them and Excel can exit.
                    worksheet = null;
                    workbook = null;
                    workbooks = null;
                    xlApp = null;
                    GC.Collect(); ; //垃圾收集
                }
            }
            // Reached only when the fault list is null, because the try and catch blocks both
            // return and the early exit above returns too.
            strDataFile = string.Empty;
            strTable = string.Empty;
        }
        /// <summary>
        /// 导出csv
        /// </summary>
        public void ExportCsv()
        {
             // A null fault list throws inside this block and ends in the same catch and message
             // box as a write failure.
             try
            {
                StringBuilder sb = new StringBuilder();
                sb.Clear();
                // Column titles of the header line; each record is added below it with four
                // comma-joined values.
                sb.Append("设备编号,故障类型,故障内容,故障时间");
               
                //写入数值
                for (int r = 0; r < _equipTroubleAllOCList.Count; r++)
                {
                    // Each record is preceded by a line break, which ends the line before it.
                    sb.Append("\r\n");
                    for (int i = 0; i < 4; i++)
                    {
                        switch (i)
                        {
                            // Values are appended as they stand, without quotes; the first three
                            // are followed by a comma, and the time value ends the record with
                            // none.
                            case 0: sb.Append(_equipTroubleAllOCList[r].EquipID.ToString() + ",");
                                break;
                            case 1: sb.Append(_equipTroubleAllOCList[r].TroubleKind.ToString() + ",");                               
                                break;
                            case 2:sb.Append(_equipTroubleAllOCList[r].TroubleContent.ToString() + ",");                                
                                break;
                            case 3: sb.Append(_equipTroubleAllOCList[r].TroubleTime.ToString());                                
                                break;
                        }
                    }
                }
                // Same DataFault folder and one-second stamp as the spreadsheet export.
                string fileSaveUri = Environment.CurrentDirectory + @"\" + @"DataFault\" + @"Data" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv"; ;
                // FileMode.Create overwrites a file with the same name, so two exports in the same
                // second leave only the later one.
                using (FileStream fs = new FileStream(fileSaveUri, FileMode.Create))
                {
                    string str = sb.ToString();
                    // UTF-8 with its byte-order mark, which spreadsheet and text tools recognise.
                    byte[] bufferUTF = System.Text.Encoding.UTF8.GetBytes(str);
                    // Encoding.UTF8.GetBytes does not emit the byte-order mark, so the 3-byte
                    // preamble is written first and then the content bytes.
                    fs.Write(System.Text.Encoding.UTF8.GetPreamble(), 0, 3);
                    fs.Write(bufferUTF, 0, bufferUTF.Length);
                }
            }
            catch 
            {
                // Every exception from building or writing the file shows this one message;
                // nothing is rethrown or logged.
                MessageBox.Show("出错！文件已打开，保存前需关闭文件");
            }            
        }
        /// <summary>
        /// 切换到温控界面
        /// </summary>
        private void CTSControlTimerEvent(object sender, System.EventArgs e)
        {
            // The page name is set after ChangeTempCtrl returns, so strCurrentPage reads
            // "TempPage" only once the switch has run.
            ChangeTempCtrl();
            strCurrentPage = "TempPage";
        }

        /// <summary>
        ///清除报警 
        /// </summary>
        private void CloseCancelAlarm()
        {
            // iCloseCancelAlarm is a field and is not reset here. Starting from 0 this runs 20
            // passes of about 20 ms each, roughly 400 ms of blocking; a later call finds the
            // counter at 20 and does nothing unless the counter is reset outside this method.
            while (iCloseCancelAlarm < 20)
            {
                AlarmCancel();
                ClearTrouble();
                Thread.Sleep(20);
                iCloseCancelAlarm++;
            }
        }

        /// <summary>
        /// 添加记录屏蔽的设备
        /// </summary>
        private void GetEquipHide()
        {
            //重置
            try
            {
                // Only strHideEquipKey is cleared; strPreviousHideEquip keeps its text, so a
                // second call appends the same disabled IDs again.
                strHideEquipKey.Clear();
                // Equipment counts as disabled when its state text equals the current language's
                // "Disable" resource, so the match depends on which resource dictionary is loaded.
                foreach (var t in _equipAllOCList.Where(t => t.equipStateOnOFF == Application.Current.Resources["Disable"].ToString()).ToList())
                {
                    // Keys are the ID as uppercase hex with at least two digits: 10 gives "0A",
                    // 255 gives "FF" and 256 gives "100".
                    strHideEquipKey.Add(Convert.ToInt32(t.equipID).ToString("X2"));
                    // Stores the ID minus one in decimal, followed by a bar; IDs 3 and 10 give
                    // "2|9|", and the trailing bar is trimmed when ClosePC or OffPC saves it.
                    strPreviousHideEquip.Append(((t.equipID) - 1).ToString() + "|");
                }
            }

            catch
            {
            }
        }
        /// <summary>
        /// 退出软件
        /// </summary>
        private void ClosePC()
        {
            // Until _bOKClose is set, the only effect is the "BeforeExit" dialog; nothing is saved
            // or stopped.
            if (!_bOKClose)
            {
                TCSMessageBox beforeExitBox = new TCSMessageBox("BeforeExit", "");
                beforeExitBox.ShowDialog();
                return;
            }
            // The setting "1" means exit shuts the computer down after confirmation; any other
            // value saves, stops and ends only this program, with no dialog.
            if (SysSetting._IsClosePC == "1")
            {
                TCSMessageBox exitBox = new TCSMessageBox("Exit", "");
                exitBox.ShowDialog();
                // _bOK is read after the modal "Exit" dialog closes; when it is false, nothing is
                // saved and nothing shuts down.
                if (_bOK)
                {
                    saveHideEquipToTxt(strPreviousHideEquip.ToString().TrimEnd(new char[] { '|' }));
                    saveHideEquipCTSToTxt();
                    saveMoldEquipCTSToTxt();
                    StopEquip();
                    //关机前先关掉scantable循环
                    bisOpenAlarm = false;
                    breadloop = false;
                    AlarmCancel();
                   
                    Thread.Sleep(1000);
                    Process pc = new Process();
                    try
                    {
                        pc.StartInfo.FileName = "cmd.exe";
                        pc.StartInfo.UseShellExecute = false;
                        pc.StartInfo.RedirectStandardInput = true;
                        pc.StartInfo.RedirectStandardOutput = true;
                        pc.StartInfo.RedirectStandardError = true;
                        pc.StartInfo.CreateNoWindow = true;
                        pc.Start();
                        // The concatenation yields "shutdown -s -t 1", a Windows shutdown after
                        // one second; the following "exit" ends cmd so HasExited can become true.
                        string command = "shutdown -s -t " + 1;
                        pc.StandardInput.WriteLine(command);
                        pc.StandardInput.WriteLine("exit");
                        int k = 0;
                        // Waits at most three times for one second, about 3 seconds in all, before
                        // reading the error stream.
                        while (!pc.HasExited && k < 3)
                        {
                            k++;
                            pc.WaitForExit(1000);
                        }
                        // ReadToEnd blocks until cmd closes its error stream; the text read is not
                        // used afterwards.
                        string strRst = pc.StandardError.ReadToEnd();
                        pc.StandardError.Close();
                    }
                    catch
                    {
                    }
                    finally
                    {
                        pc.Close();
                        pc.Dispose();
                    }
                }
            }
            else
            {
                // This branch leaves bisOpenAlarm and breadloop unchanged and does not call
                // AlarmCancel, unlike the shutdown branch.
                saveHideEquipToTxt(strPreviousHideEquip.ToString().TrimEnd(new char[] { '|' }));
                saveHideEquipCTSToTxt();
                saveMoldEquipCTSToTxt();
                StopEquip();
                Thread.Sleep(1000);
                App.Current.Shutdown();
                // Environment.Exit(0) ends the process at once with exit code 0, without waiting
                // for the shutdown that the line above requests.
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 关闭电脑
        /// </summary>
        private void OffPC()
        {
            // The same save, stop, alarm-cancel and shutdown steps as the confirmed branch of
            // ClosePC, run without checking _bOKClose or asking for confirmation.
            saveHideEquipToTxt(strPreviousHideEquip.ToString().TrimEnd(new char[] { '|' }));
            saveHideEquipCTSToTxt();
            saveMoldEquipCTSToTxt();
            StopEquip();

            //关机前先关掉scantable循环
            bisOpenAlarm = false;
            breadloop = false;
            AlarmCancel();
         
            Thread.Sleep(1000);

            Process pc = new Process();
            try
            {
                pc.StartInfo.FileName = "cmd.exe";
                pc.StartInfo.UseShellExecute = false;
                pc.StartInfo.RedirectStandardInput = true;
                pc.StartInfo.RedirectStandardOutput = true;
                pc.StartInfo.RedirectStandardError = true;
                pc.StartInfo.CreateNoWindow = true;
                pc.Start();
                string command = "shutdown -s -t " + 1;
                pc.StandardInput.WriteLine(command);
                pc.StandardInput.WriteLine("exit");
                int k = 0;
                // At most three one-second waits, so cmd gets about 3 seconds to finish.
                while (!pc.HasExited && k < 3)
                {
                    k++;
                    pc.WaitForExit(1000);
                }
                string strRst = pc.StandardError.ReadToEnd();
                pc.StandardError.Close();
            }
            catch
            {
            }
            finally
            {
                pc.Close();
                pc.Dispose();
            }
        }

        /// <summary>
        /// 中英文模式切换
        /// </summary>
        private void BtnContent()
        {
            // Every caption is looked up in the application resources. A key missing from those
            // dictionaries yields null, and the ToString call then throws and stops the remaining
            // captions from being set.
            Btn_ModelCheck.Content = Application.Current.Resources["MoldSetup"].ToString();
            btn_Stop.Content = Application.Current.Resources["Stop"].ToString();
            btn_Start.Content = Application.Current.Resources["Start"].ToString();
            btn_Wait.Content = Application.Current.Resources["Standby"].ToString();
            btn_ParamSet.Content = Application.Current.Resources["Setting"].ToString();
            btn_Alarm.Content = Application.Current.Resources["Alarm"].ToString();
            // With the curve monitor off, the button keeps a single space as its caption instead
            // of the resource text.
            if (SysSetting._IsShowCureMonitor)
            {
                btn_Curve.Content = Application.Current.Resources["Curve"].ToString();
            }
            else
            {
                btn_Curve.Content = " ";
            }
            // The three checks are separate ifs, so a _TimeSequence value other than "CTS", "CVS"
            // or empty leaves btn_Sequence unchanged.
            if (SysSetting._TimeSequence == "CTS")
            {
                btn_Sequence.Content = Application.Current.Resources["Timer"].ToString();

            }
            if (SysSetting._TimeSequence == "CVS")
            {
                btn_Sequence.Content = Application.Current.Resources["ControlVoltage"].ToString();

            }
            if (SysSetting._TimeSequence == "")
            {
                btn_Sequence.Content = string.Empty;
            }

            btn_Shutdown.Content = Application.Current.Resources["Disable"].ToString();
            btn_startEquip.Content = Application.Current.Resources["Enable"].ToString();
            btn_Auto.Content = Application.Current.Resources["Auto"].ToString();
            btn_Manual.Content = Application.Current.Resources["Manual"].ToString();
            btn_Set.Content = Application.Current.Resources["Temp"].ToString();
            btn_CheckAll.Content = Application.Current.Resources["SelectAll"].ToString();
            btn_ScanNew.Content = Application.Current.Resources["Scan"].ToString();
            page.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            page.btnNext.Content = Application.Current.Resources["Next"].ToString();
            datapageModel.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            datapageModel.btnNext.Content = Application.Current.Resources["Next"].ToString();
            Btn_Close.Content = Application.Current.Resources["OFF"].ToString();
            btn_percent.Content = Application.Current.Resources["Percent"].ToString();
            // Marks English as the current language; ChinaBtn sets "C" instead.
            _CurrentLanuage = "E";
            
            btnMoldName.Content = Application.Current.Resources["MoldName"].ToString();
            btnExportModel.Content = Application.Current.Resources["LoadMold"].ToString();
            btnSaveModel.Content = Application.Current.Resources["SaveMold"].ToString();
            btnModelBack.Content = Application.Current.Resources["Return"].ToString();
            lblErrorTitle.Content = Application.Current.Resources["ErrorLog"].ToString();
            lblParamTitle.Content = Application.Current.Resources["ParameterSetting"].ToString();
            lblSensorType.Content = Application.Current.Resources["TCType"].ToString();
            lblSoftStartTime.Content = Application.Current.Resources["SoftStartTime"].ToString();
            lblMinute.Content = Application.Current.Resources["Minute"].ToString();
            lblMinute2.Content = Application.Current.Resources["Minute"].ToString();
            lblMinuteEquipEnableMinute.Content = Application.Current.Resources["Minute"].ToString();
            lblTempPatch.Content = Application.Current.Resources["Tempcompensationsetting"].ToString();
            lblTempUnit.Content = Application.Current.Resources["TempUnit"].ToString();
            lblEnable.Content = Application.Current.Resources["TCWiringDetection"].ToString();
            RBEquipEnableF.Content = Application.Current.Resources["ISOFF"].ToString();
            RBEquipEnableO.Content = Application.Current.Resources["ISON"].ToString();
            RBSensorEnableF.Content = Application.Current.Resources["ISOFF"].ToString();
            RBSensorEnableO.Content = Application.Current.Resources["ISON"].ToString();
            RBTimeSequenceF.Content = Application.Current.Resources["ISOFF"].ToString();
            RBTimeSequenceO.Content = Application.Current.Resources["ISON"].ToString();
            lblEquipEnable.Content = Application.Current.Resources["RemoteStandbyOption"].ToString();
            lblTimeSequence.Content = Application.Current.Resources["Timer"].ToString();
             
             btnHighTemAlarm.Content = Application.Current.Resources["OverTempSetting"].ToString();
            btnLowTemAlarm.Content = Application.Current.Resources["UnderTempSetting"].ToString();
            lblStandbyTime.Content = Application.Current.Resources["StandbyTime"].ToString();
            lblPercentSet.Content = Application.Current.Resources["StandbyOutputPercent"].ToString();            
            btnPIDSet.Content = Application.Current.Resources["PIDTuning"].ToString();
            btnReset.Content = Application.Current.Resources["AdminLogin"].ToString();
            // DataGrid columns are indexed from 0, so TroubleList needs at least three columns and
            // CurveList (set further down) at least five, or this indexing throws.
            TroubleList.Columns[0].Header = Application.Current.Resources["Zone"].ToString();
            TroubleList.Columns[1].Header = Application.Current.Resources["ErrorInformation"].ToString();
            TroubleList.Columns[2].Header = Application.Current.Resources["Time"].ToString();
            BtnTroubleClear.Content = Application.Current.Resources["ClearAlarm"].ToString();
            BtnBackTrouble.Content =Application.Current.Resources["Return"].ToString();

            btnBack.Content = Application.Current.Resources["Return"].ToString();
            

            lblTempEnviroment.Content = Application.Current.Resources["CurrentEnvironmentTemp"].ToString();
            lblPoint.Content = Application.Current.Resources["ShowDecimalPoint"].ToString();
            RBPointO.Content = Application.Current.Resources["YmeansYes"].ToString();
            RBPointF.Content = Application.Current.Resources["NmeansNo"].ToString();
            //---时序界面----
            btnCheckAllTS.Content = Application.Current.Resources["SelAll"].ToString();
            btnManualTSO.Content = Application.Current.Resources["GateOpen"].ToString();
            btnManualTSF.Content = Application.Current.Resources["GateClose"].ToString();
            btnAutoTS.Content = Application.Current.Resources["Auto"].ToString();
            btnModelTSA.Content = Application.Current.Resources["ModeA"].ToString();
            btnModelTSB.Content = Application.Current.Resources["ModeB"].ToString();
            btnTwoTimeTS.Content = Application.Current.Resources["TwoPhases"].ToString();
            btnFourTimeTS.Content = Application.Current.Resources["FourPhases"].ToString();
            btnHideTS.Content = Application.Current.Resources["Disable"].ToString();
            btnEnableTS.Content = Application.Current.Resources["Enable"].ToString();
            btnTempCtrl.Content = Application.Current.Resources["BackToTempControl"].ToString();
            tbTimeT1.Text = Application.Current.Resources["T1Time"].ToString();
            tbTimeT2.Text = Application.Current.Resources["T2Time"].ToString();
            tbTimeT3.Text = Application.Current.Resources["T3Time"].ToString();
            tbTimeT4.Text = Application.Current.Resources["T4Time"].ToString();
            tbInjectionSignal.Text = Application.Current.Resources["InjectionSignal"].ToString();

            //---CVS界面----
            btnClostCVS.Content = Application.Current.Resources["Close"].ToString();    //关机
            btnOpenCVS.Content = Application.Current.Resources["Open"].ToString();  //开机
            btnTempCtrlCVS.Content = Application.Current.Resources["BackToTempControl"].ToString(); //返回温控界面
            btnSettingCVS.Content = Application.Current.Resources["Setting"].ToString();    //设置
            btnCheckAllCVS.Content = Application.Current.Resources["SelectAll"].ToString();   //全选
            btnHideCVS.Content = Application.Current.Resources["Disable"].ToString();    //屏蔽
            btnEnableCVS.Content = Application.Current.Resources["Enable"].ToString();    //启用
            btnEnableScanNewCVS.Content = Application.Current.Resources["Scan"].ToString();   //新卡扫描
            //----End----
            //---上下页---
            pageVoltage.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            pageVoltage.btnNext.Content = Application.Current.Resources["Next"].ToString();
            btnVoltageCheck.Content = Application.Current.Resources["CheckVoltage"].ToString();  //检查调压阀

            //----曲线----
            btn_StopCurve.Content = Application.Current.Resources["StopCurve"].ToString();
            lblCurve_CurrentNo.Content = Application.Current.Resources["lblCurve_CurrentNo"].ToString();
            Btn_Pre.Content = Application.Current.Resources["Btn_Pre"].ToString();
            lblCurrentNo.Content = Application.Current.Resources["lblCurrentNo"].ToString();
            Btn_Next.Content = Application.Current.Resources["Btn_Next"].ToString();
            btn_startSave.Content = Application.Current.Resources["btn_startSave"].ToString();
            btn_stopSave.Content = Application.Current.Resources["btn_stopSave"].ToString();
            btnOpenFile.Content = Application.Current.Resources["btnOpenFile"].ToString();
            btnCurve_Back.Content = Application.Current.Resources["btnCurve_Back"].ToString();
            BtnDataExport.Content = Application.Current.Resources["BtnDataExport"].ToString();
            BtnOpenTrouble.Content =Application.Current.Resources["BtnOpenTrouble"].ToString();//添加错误
            

            CurveList.Columns[0].Header = Application.Current.Resources["Zone"].ToString();
            CurveList.Columns[1].Header = Application.Current.Resources["Table_SetTemp"].ToString();
            CurveList.Columns[2].Header = Application.Current.Resources["Table_CurTemp"].ToString();
            CurveList.Columns[3].Header = Application.Current.Resources["Table_FaultNo"].ToString();
            CurveList.Columns[4].Header = Application.Current.Resources["Table_SetTemp_Time"].ToString();
            ChartHeader.Content = Application.Current.Resources["Temperature Curve"].ToString();
            lblGlueDetection.Content = Application.Current.Resources["LeakDetect"].ToString();
            lblRefValue.Content = Application.Current.Resources["ReferenceValue"].ToString();
            lblIncrement.Content = Application.Current.Resources["Increment"].ToString();
            btnSecondFromMainFun.Content = Application.Current.Resources["ZoneSlave"].ToString();
            btnStartDetect.Content = Application.Current.Resources["StartCurve"].ToString();
            // Besides setting a caption, the branch with authority management off sets isAdminUser
            // to true and blanks the admin button.
            if (SysSetting._IsAuthorityManage)
            {
                btn_Admin.Content = Application.Current.Resources["NormalUser"].ToString();
            }
            else
            {
                SysSetting.isAdminUser = true;
                btn_Admin.Content = string.Empty;
            }
        }
        /// <summary>
        /// 中文
        /// </summary>
        private void ChinaBtn()
        {
            // Fixed Chinese text for a subset of the controls that BtnContent sets. Controls not
            // listed here, such as btn_startEquip, btn_percent, the parameter labels and the curve
            // buttons, keep whatever caption they had before.
            Btn_ModelCheck.Content = "模具型号选择";
            btn_Stop.Content = "停 止";
            btn_Start.Content = "启 动";
            btn_Wait.Content = "待 机";
            btn_ParamSet.Content = "参数设置";
            btn_Alarm.Content = "报 警";
            if (SysSetting._IsShowCureMonitor)
            {
                btn_Curve.Content = "曲 线";
            }
            else
            {
                btn_Curve.Content = " ";
            }

            // As in BtnContent, an unrecognised _TimeSequence value leaves the sequence button's
            // caption as it was.
            if (SysSetting._TimeSequence == "CTS")
            {
                btn_Sequence.Content = "时序界面";
            }
            if (SysSetting._TimeSequence == "CVS")
            {
                btn_Sequence.Content = "调压界面";
            }
            if (SysSetting._TimeSequence == "")
            {
                btn_Sequence.Content = string.Empty;
            }

            btn_Shutdown.Content = "屏蔽";
            btn_Auto.Content = "自 动";
            btn_Manual.Content = "手 动";
            btn_Set.Content = "温度设置";
            btn_CheckAll.Content = "全 选";
            btn_ScanNew.Content = "新卡扫描";
            Btn_Close.Content = "关闭电脑";
            page.btnPrev.Content = "上 页";
            page.btnNext.Content = "下 页";
            datapageModel.btnPrev.Content = "上 页";
            datapageModel.btnNext.Content = "下 页";
            // Marks Chinese as the current language; unlike BtnContent, this method leaves the
            // admin button and isAdminUser unchanged.
            _CurrentLanuage = "C";

            btnCheckAllTS.Content = "全 选";
            btnManualTSO.Content = "阀针开";
            btnManualTSF.Content = "阀针关";
            btnAutoTS.Content = "自 动";
            btnModelTSA.Content = "模式A";
            btnModelTSB.Content = "模式B";
            btnTwoTimeTS.Content = "两 段";
            btnFourTimeTS.Content = "四 段";
            btnHideTS.Content = "屏 蔽";
            btnEnableTS.Content = "启 用";
            btnTempCtrl.Content = "返回温控界面";

            tbTimeT1.Text = "T1 时间";
            tbTimeT2.Text = "T2 时间";
            tbTimeT3.Text = "T3 时间";
            tbTimeT4.Text = "T4 时间";

            //---CVS界面----
            btnClostCVS.Content = "关 机";    //关机
            btnOpenCVS.Content = "开 机";  //开机
            btnTempCtrlCVS.Content = "温控界面"; //返回温控界面
            btnSettingCVS.Content = "设置";    //设置
            btnCheckAllCVS.Content = "全 选";   //全选
            btnHideCVS.Content = "屏 蔽";    //屏蔽
            btnEnableCVS.Content = "启 用";    //启用
            btnEnableScanNewCVS.Content = "新卡扫描";   //新卡扫描
            
            //---上下页---
            pageVoltage.btnPrev.Content = "上一页";
            pageVoltage.btnNext.Content = "下一页";

        }
    }
}
