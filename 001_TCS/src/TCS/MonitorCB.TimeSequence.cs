/*
 * Handles the CTS side of the MonitorCB window: it builds the per-channel list bound to two list
 * controls, collects which channel checkboxes are ticked, and turns button and keyboard input into
 * hex command frames for the serial device. Most commands are text such as "FE 06 <channel>
 * <register> <hi> <lo>" passed through CRC.DataCRC. The result is either appended twice to the
 * shared SysSetting.strSendBufferListAllOrder queue or, in the overloads that take an address,
 * written straight to _serialPortCtrl after a short sleep. Ticked channels reach the commands
 * through GetCheckCTSEquip, which refills the shared strCheckCTSKey list, so that list must be
 * filled before SetT1–SetT4 run. ReadT1Value and ReadT2Value send a read frame, read the reply
 * synchronously and parse it into _equipTempSequenceAllOCList, where a channel's position is its
 * 1-based equipID minus one.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Threading;

using System.Collections.Generic;
using System.ComponentModel;

using log4net;

using TCS.Common;
using TCS.DataOperate;


namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region CTS界面操作
        /// <summary>
        /// This overload converts the time itself through DataX10X2 and StrToByte, so strTime is
        /// decimal text: "12.5" becomes "00 7D" and the frame "FE 06 &lt;straddr&gt; 05 00 7D". It
        /// goes to one address only. It is sent directly after a 20 ms pause rather than queued,
        /// and there is no port-open check. Any exception, including one from number text that
        /// won't parse, is swallowed and nothing is sent.
        /// </summary>
        private void SetT3(string straddr, string strTime)
        {
            try
            {
                string strCRC = "";
                string strTemp = "";

                strTemp = DataX10X2(strTime);
                strTemp = StrToByte(strTemp);
                strCRC = TCS.Common.CRC.DataCRC("FE 06 " + straddr + " 05 " + strTemp).ToUpper();

                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as the two-argument SetT3 but writes register byte 06, e.g. "FE 06 &lt;straddr&gt;
        /// 06 00 7D" for "12.5".
        /// </summary>
        private void SetT4(string straddr, string strTime)
        {
            try
            {
                string strCRC = "";
                string strTemp = "";

                strTemp = DataX10X2(strTime);
                strTemp = StrToByte(strTemp);
                strCRC = TCS.Common.CRC.DataCRC("FE 06 " + straddr + " 06 " + strTemp).ToUpper();

                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }

        }
        /// <summary>
        /// 屏幕输入问题
        /// </summary>
        private void txtModelName_KeyUp(object sender, KeyEventArgs e)
        {
            // "0" opens the touch keyboard, while "1", any other value and null all fall through
            // to the OSK keyboard.
            switch (TCS.Common.SysSetting._IsOpenOSK)
            {
                case "0":
                    TCS.Common.Common.OpenTouchKeyBoard();
                    break;
                case "1":
                    TCS.Common.Common.OpenOSKKeyBoard();
                    break;
                default:
                    TCS.Common.Common.OpenOSKKeyBoard();
                    break;

            }

        }
        /// <summary>
        /// Converts whole-number text to uppercase hex of at least two digits: "26" gives "1A" and
        /// "300" gives "12C", since X2 pads but never truncates. Blank or whitespace-only text
        /// gives an empty string. Null throws on Trim, and text such as "1.5" throws from
        /// Convert.ToInt32.
        /// </summary>
        public string DataX2(string strData)
        {
            string strTemp = string.Empty;
            if (!string.IsNullOrEmpty(strData.Trim()))
            {
                strTemp = Convert.ToInt32(strData.ToString()).ToString("X2");
            }
            return strTemp;
        }
        /// <summary>
        /// Scales decimal text by 10 and rounds with Convert.ToInt32 (to nearest, halves to even)
        /// before writing hex. For example "12.5" gives 125 and "7D", "99.9" gives 999 and "3E7",
        /// and "0.25" gives 2.5, rounded to 2, giving "02". Null or empty input returns an empty
        /// string. Whitespace-only text throws in Convert.ToDecimal, which parses with the current
        /// culture.
        /// </summary>
        public string DataX10X2(string strData)
        {
            string strByteTemp = string.Empty;
            if (!string.IsNullOrEmpty(strData))
            {
                strByteTemp = Convert.ToInt32((Convert.ToDecimal(strData) * 10)).ToString("X2");
            }
            else
            {
                strByteTemp = string.Empty;
            }
            return strByteTemp;
        }
        /// <summary>
        /// Splits hex text into a "hi lo" byte pair. Two or fewer characters get "00 " in front
        /// ("7D" gives "00 7D"), three are left-padded ("3E7" gives "03 E7"), and four are split in
        /// the middle ("1F40" gives "1F 40"). With five or more only the first four are kept
        /// ("186A0" gives "18 6A"). Empty input gives "00 " with a trailing space, and null throws.
        /// </summary>
        public string StrToByte(string strTemp)
        {
            string strTempLength = string.Empty;
            if (strTemp.Length <= 2)
            {
                strTemp = "00 " + strTemp;
            }
            else if (strTemp.Length == 3)
            {
                strTemp = "0" + strTemp;
                strTemp = strTemp.Substring(0, 2) + " " + strTemp.Substring(2, 2);
            }
            else
            {
                strTemp = strTemp.Substring(0, 2) + " " + strTemp.Substring(2, 2);
            }
            return strTemp;
        }

        #endregion

        #region CTS页面设置功能
        /// <summary>
        /// 设置功能
        /// </summary>
        private void btnHighTemAlarm_Click(object sender, RoutedEventArgs e)
        {

            // Each click creates and shows a new non-modal window, so repeated clicks open several
            // copies side by side.
            MonitorCBEquipParam monitorCBEquipParam = new MonitorCBEquipParam();
            monitorCBEquipParam.Show();

        }
        private void btnLowTemAlarm_Click(object sender, RoutedEventArgs e)
        {
            // Opens a new non-modal MonitorCBEquipParamTempLow window on every click.
            MonitorCBEquipParamTempLow monitorCBEquipParam = new MonitorCBEquipParamTempLow();
            monitorCBEquipParam.Show();
        }
        private void btnPIDSet_Click(object sender, RoutedEventArgs e)
        {

            // Opens a new non-modal MonitorCBEquipParamPIDF window on every click.
            MonitorCBEquipParamPIDF monitorCBEquipParam = new MonitorCBEquipParamPIDF();
            monitorCBEquipParam.Show();
        }

        private void btnTempCheck_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the password window closes, and bReset is read only after
            // that, so whatever the field holds at that moment decides whether the rest runs.
            EnterPwd enterpwd = new EnterPwd();
            enterpwd.ShowDialog();
            if (bReset)
            {
                //复位的时候，停止定时器，发送复位命令
                StopEquip();

                // StopEquip has already run at this point. The read loop is then stopped before
                // the modal check window opens and restarted only after it closes, so polling
                // stays paused for the whole dialog.
                stopReadEquipLoop();
                MonitorCBEquipParamTempCheck monitorCBEquipParamTempCheck = new MonitorCBEquipParamTempCheck();
                monitorCBEquipParamTempCheck.ShowDialog();
                startReadEquipLoop();
            }
        }

        private void RBSensorTypeJ_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The choice is saved through UpdateEquipSet first and applied with SetSensorType
            // second. PreviewMouseDown fires before the radio button changes state and also fires
            // when it is already checked, so clicking again saves and applies the value again.
            EquipOperator.UpdateEquipSet(SysSetting.strSetSensorType, "J");
            SetSensorType("J");
        }

        private void RBSensorTypeK_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same save-then-apply order as the J handler, with "K".
            EquipOperator.UpdateEquipSet(SysSetting.strSetSensorType, "K");
            SetSensorType("K");
        }

        private void RBTempUnitC_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Unlike the sensor-type handlers, this also updates the static
            // SysSetting.SysSetTempUnit, so other code reading it sees the new unit as soon as
            // this returns.
            EquipOperator.UpdateEquipSet(SysSetting.strSetTempUnit, "C");
            SetTempUnit("C");
            SysSetting.SysSetTempUnit = "C";
        }

        private void RBTempUnitF_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same three steps as the Celsius handler, with "F".
            EquipOperator.UpdateEquipSet(SysSetting.strSetTempUnit, "F");

            SetTempUnit("F");
            SysSetting.SysSetTempUnit = "F";
        }

        #endregion
        #region CTS通用

        private void InitialListEquipCtrlTimeSequence()
        {
            // _CTSNum "16" gives 16 entries and any other value gives 32. "CVS" fills the separate
            // voltage list with 32 entries, and any other _TimeSequence builds nothing. Entries
            // are appended without clearing, so a second call would add a further set after the
            // first. The same list object becomes the DataContext of both list controls, so both
            // show and edit the same items.
            switch (SysSetting._TimeSequence)
            {
                case "CTS":
                    if (SysSetting._CTSNum == "16")
                    {
                        for (int i = 1; i <= 16; i++)
                        {
                            TCS.Model.equipCtrlTempSequenceModel EquipInfo = new Model.equipCtrlTempSequenceModel();
                            // equipID is 1-based and entries are added in ID order, so ID n sits
                            // at index n-1. GetCheckCTSEquip and the Translate methods rely on
                            // that mapping.
                            EquipInfo.equipID = i;
                            // Only the 16-channel branch sets equipOnOFF to empty text, so these
                            // entries count as enabled in the disabled-channel checks until
                            // something else sets the field. The 32-channel branch leaves the
                            // model's own default.
                            EquipInfo.equipOnOFF = string.Empty;
                            _equipTempSequenceAllOCList.Add(EquipInfo);
                        }
                        listCtrlTempSequence.DataContext = _equipTempSequenceAllOCList;     //绑定数据
                        listCtrlTempSequenceID.DataContext = _equipTempSequenceAllOCList;   //绑定数据
                    }
                    else
                    {
                        for (int i = 1; i <= 32; i++)
                        {
                            TCS.Model.equipCtrlTempSequenceModel EquipInfo = new Model.equipCtrlTempSequenceModel();
                            EquipInfo.equipID = i;
                            _equipTempSequenceAllOCList.Add(EquipInfo);
                        }
                        listCtrlTempSequence.DataContext = _equipTempSequenceAllOCList;     //绑定数据
                        listCtrlTempSequenceID.DataContext = _equipTempSequenceAllOCList;   //绑定数据
                    }
                    break;
                case "CVS":
                    for (int i = 1; i <= 32; i++)
                    {
                        TCS.Model.equipCtrlVoltageSequenceModel EquipInfo = new Model.equipCtrlVoltageSequenceModel();
                        EquipInfo.equipID = i;
                        _equipVoltageSequenceAllOCList.Add(EquipInfo);
                    }
                    listCtrlVoltageSequence.DataContext = _equipVoltageSequenceAllOCList;     //绑定数据
                    listCtrlVoltageSequenceID.DataContext = _equipVoltageSequenceAllOCList;   //绑定数据
                    break;
            }
        }
        /// <summary>
        /// CTS界面设置模型TXT
        /// </summary>
        
        private void TextBoxCTS_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // e.Source is cast to TextBlock and its Name picks which of the four time fields is
            // edited. Any other name still opens the keyboard, but nothing is highlighted or sent.
            string strName = ((TextBlock)e.Source).Name.ToString();
            switch (strName)
            {
                case "tbT1Time":
                    this.tbT1Time.Background = Brushes.YellowGreen;
                    break;
                case "tbT2Time":
                    this.tbT2Time.Background = Brushes.YellowGreen;
                    break;
                case "tbT3Time":
                    this.tbT3Time.Background = Brushes.YellowGreen;
                    break;
                case "tbT4Time":
                    this.tbT4Time.Background = Brushes.YellowGreen;
                    break;
            }
            // The ticked channels are captured into strCheckCTSKey before the dialog opens. The
            // same list is handed to FrmKeyboardCTS and later read by SetT1–SetT4, so the targets
            // are the boxes ticked at click time.
            strCheckCTSKey.Clear();
            GetCheckCTSEquip("");        //获取选择的通道

            FrmKeyboardCTS frmKeyBoard = new FrmKeyboardCTS(strCheckCTSKey, strName);
            // The keyboard dialog blocks here. Backgrounds are reset afterward whether or not a
            // value came back.
            frmKeyBoard.ShowDialog();

            //获取返回的值
            ClearTextBoxBackGroundCTS();

            // If the dialog returns an empty value, nothing is sent and the ticked boxes stay
            // ticked.
            if (!string.IsNullOrEmpty(frmKeyBoard._strValue))
            {
                switch (strName)
                {
                    case "tbT1Time":
                        this.tbT1Time.Text = frmKeyBoard._strValue;
                        // The one-argument SetT1 receives already formatted bytes: "12.5" becomes
                        // "00 7D" and is queued once per key in strCheckCTSKey.
                        SetT1(StrToByte(DataX10X2(frmKeyBoard._strValue)));
                        break;
                    case "tbT2Time":
                        this.tbT2Time.Text = frmKeyBoard._strValue;
                        SetT2(StrToByte(DataX10X2(frmKeyBoard._strValue)));
                        break;
                    case "tbT3Time":
                        this.tbT3Time.Text = frmKeyBoard._strValue;
                        // This resolves to the one-argument SetT3, which queues for the ticked
                        // channels, not the two-argument overload that sends to a single address.
                        SetT3(StrToByte(DataX10X2(frmKeyBoard._strValue)));
                        break;
                    case "tbT4Time":
                        this.tbT4Time.Text = frmKeyBoard._strValue;
                        SetT4(StrToByte(DataX10X2(frmKeyBoard._strValue)));
                        break;
                }

                //清除CTS选中的
                try
                {
                    // Boxes are unticked only after a value was entered and its commands were
                    // queued. Failures here are logged, not rethrown.
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    _log.Error("CTS执行后取消选择 出错-" + ex.Message);
                }
            }
        }

        private void ClearTextBoxBackGroundCTS()
        {
            // All four fields are reset, whichever one was highlighted.
            this.tbT1Time.Background = Brushes.White;
            this.tbT2Time.Background = Brushes.White;
            this.tbT3Time.Background = Brushes.White;
            this.tbT4Time.Background = Brushes.White;
        }

        /// <summary>
        ///CTS
        /// </summary>
        private void btnTempCtrl_Click(object sender, RoutedEventArgs e)
        {
            // The grid is switched before strCurrentPage is set to "TempPage".
            ChangeTempCtrl();
            strCurrentPage = "TempPage";
        }
        private void ChangeTempCtrl()
        {
            // Both cases show GridTemp. CTS hides GridSquence and CVS hides GridVoltageSquence,
            // while any other value leaves visibility unchanged.
            switch (SysSetting._TimeSequence)
            {
                case "CTS":
                    GridTemp.Visibility = Visibility.Visible;
                    GridSquence.Visibility = Visibility.Hidden;
                    break;
                case "CVS":
                    GridTemp.Visibility = Visibility.Visible;
                    GridVoltageSquence.Visibility = Visibility.Hidden;
                    break;
            }
        }
        /// <summary>
        /// 是否全选C
        /// </summary>
        private void CheckAllEquipTS()
        {
            // The toggle follows _boolSelectTSAll, not the boxes' real state. If every box was
            // ticked by hand, the flag is still false, so the next click ticks all again instead
            // of clearing them.
            if (!_boolSelectTSAll)
            {
                //全部选中
                _boolSelectTSAll = true;
               
                foreach (CheckBox theCheckBox in FindVisualChildren<CheckBox>(listCtrlTempSequenceID, "CBID"))
                {
                    theCheckBox.IsChecked = true;
                }

            }
            else
            {
                _boolSelectTSAll = false;
                foreach (CheckBox theCheckBox in FindVisualChildren<CheckBox>(listCtrlTempSequenceID, "CBID"))
                {
                    theCheckBox.IsChecked = false;
                }
                // Only the clearing branch also drops the list control's row selection.
                listCtrlTempSequenceID.UnselectAll();
            }
        }
        private void btnCheckAllTS_Click(object sender, RoutedEventArgs e)
        {
            CheckAllEquipTS();
        }
        /// <summary>
        /// 清除CTS选中
        /// </summary>
        public void ClearCheckCTS()
        {
            // Dispatcher.Invoke with Send priority runs the unticking synchronously on the UI
            // thread, so this may be called from a worker thread and returns only after the boxes
            // are cleared.
            System.Windows.Application.Current.Dispatcher.Invoke(
               System.Windows.Threading.DispatcherPriority.Send,
               new System.Action(delegate()
               {

                   foreach (CheckBox theCheckBox in FindVisualChildren<CheckBox>(listCtrlTempSequenceID, "CBID"))
                   {
                       theCheckBox.IsChecked = false;
                   }
               }));
            // The flag is reset so the next select-all click ticks every box rather than clearing
            // them.
            _boolSelectTSAll = false;
        }
        /// <summary>
        /// 获取CTS选中
        /// </summary>
        private string GetCheckCTSEquip(string strSetTag="")
        {
            // The returned string is only the last key added, or empty if none. The real result is
            // strCheckCTSKey, which this method clears and refills itself.
            string strData = string.Empty;
            int iRow;
            List<CheckBox> CBTSAllList = FindVisualChildren<CheckBox>(listCtrlTempSequenceID, "CBID");
            // Any exception stops the scan silently and keeps the keys gathered so far. Examples
            // are a box whose IsChecked is null (.Value throws), a Tag that isn't a number, or a
            // row past the end of the list.
            try
            {
                strCheckCTSKey.Clear();
                foreach (CheckBox theCheckBox in CBTSAllList)
                {
                    if (theCheckBox.IsChecked.Value)
                    {
                        // Tag holds the 1-based row, and the key is the zero-based index as two
                        // hex digits: Tag "12" gives 11 and "0B".
                        iRow = Convert.ToInt32(theCheckBox.Tag.ToString());
                        // With "Temp" or "Percent", channels whose equipOnOFF is one of the three
                        // disabled markers are left out. Any other tag, including the default "",
                        // keeps every ticked channel.
                        if (strSetTag == "Temp" || strSetTag=="Percent")
                        {
                            if (_equipTempSequenceAllOCList[iRow - 1].equipOnOFF != "屏蔽"
                                &&_equipTempSequenceAllOCList[iRow - 1].equipOnOFF != "Disable" 
                                && _equipTempSequenceAllOCList[iRow - 1].equipOnOFF.ToUpper() != "INHABILITAR")
                            {
                                strData = (iRow - 1).ToString("X2");
                                strCheckCTSKey.Add(strData);
                            }
                        }
                        else
                        {
                            strData = (iRow - 1).ToString("X2");
                            strCheckCTSKey.Add(strData);
                        }

                    }
                }
            }
            catch { }
            return strData;
        }
        /// <summary>
        /// 读取CTS
        /// </summary>
        private void ReadCTSData()
        {
            //读取四个时间
            strSendData = "FE 06 00 FF 00 00";
            // The frame is only stored in the shared strSendData field; nothing in this method
            // sends it.
            strSendData = TCS.Common.CRC.DataCRC(strSendData).ToUpper();
        }
        /// <summary>
        /// 控制CTS
        /// </summary>
        private void CTSOpen()
        {
            try
            {
                // When the port is closed, the method returns without queuing anything.
                if (!_serialPortCtrl._Com.IsOpen) return;

                string strOrderCRC = String.Empty;
                // Unlike the channel commands, this frame starts with 00 rather than FE. CTSOpen
                // writes 02 to this register and CTSOFF writes 01.
                strOrderCRC = "00 06 00 01 00 02";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    // Each command frame is added twice to the shared queue. The other queued
                    // commands in this file follow the same pattern, except ValveOpen and
                    // ValveOFF, which add each frame once.
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                }
            }
            catch { }
        }
        private void CTSOFF()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;

                string strOrderCRC = String.Empty;
                strOrderCRC = "00 06 00 01 00 01";     //关闭CTS
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                }

                //根据CTS改变现实
                if (SysSetting._CTSNum == "16")
                {
                    // After queuing, every entry's four time fields show "***.*" across 16 or 32
                    // entries, depending on _CTSNum. Each entry has its own try, so a missing
                    // index is logged and the loop moves on.
                    for (int iCount = 0; iCount < 16; iCount++)
                    {
                        try
                        {
                            _equipTempSequenceAllOCList[iCount].equipTimeS1 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS2 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS3 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS4 = "***.*";

                        }
                        catch (Exception ex)
                        {
                            _log.Debug("TranslateT1Value_16-Error-" + ex.Message);
                        }
                    }
                }
                else
                {
                    for (int iCount = 0; iCount < 32; iCount++)
                    {
                        try
                        {
                            _equipTempSequenceAllOCList[iCount].equipTimeS1 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS2 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS3 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS4 = "***.*";

                        }
                        catch (Exception ex)
                        {
                            _log.Debug("TranslateT1Value_16-Error-" + ex.Message);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// This acts only when _CTSNum is "16"; otherwise nothing changes. Exactly "Off" shows
        /// "***.*", and any other text blanks all four fields.
        /// </summary>
        private void ShowStarCTS(string str)
        {
            //根据CTS改变现实
            if (SysSetting._CTSNum == "16")
            {
                for (int iCount = 0; iCount < 16; iCount++)
                {
                    try
                    {
                        if (str == "Off")
                        {
                            _equipTempSequenceAllOCList[iCount].equipTimeS1 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS2 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS3 = "***.*";
                            _equipTempSequenceAllOCList[iCount].equipTimeS4 = "***.*";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[iCount].equipTimeS1 = string.Empty;
                            _equipTempSequenceAllOCList[iCount].equipTimeS2 = string.Empty;
                            _equipTempSequenceAllOCList[iCount].equipTimeS3 = string.Empty;
                            _equipTempSequenceAllOCList[iCount].equipTimeS4 = string.Empty;
                        }
                    }
                    catch (Exception ex)
                    {
                        _log.Debug("TranslateT1Value_16-Error-" + ex.Message);
                    }
                }
            }
        }

        private void ValveOpen()
        {
            try
            {
                // When the port is closed, the method returns before reading or clearing the
                // ticks, so the boxes stay ticked.
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strCheckCTSKey.Clear();
                GetCheckCTSEquip("");        //获取选择的通道

                foreach (var theValue in strCheckCTSKey)
                {
                    // The value byte is 02, so key "0B" gives "FE 06 0B 02 00 02". Each frame is
                    // queued once, unlike ValveAuto, which queues twice.
                    strOrderCRC = "FE 06 " + theValue + " 02 00 02";   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }


                try
                {
                    // Ticks are cleared after queuing, so the next command starts with no channels
                    // selected.
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    _log.Error("CTS执行后取消选择 出错-" + ex.Message);
                }

            }
            catch { }
        }
        /// <summary>
        /// Same flow as ValveOpen, but the value byte is 00, e.g. "FE 06 0B 02 00 00". Each frame
        /// is queued once.
        /// </summary>
        private void ValveOFF()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strCheckCTSKey.Clear();
                GetCheckCTSEquip("");        //获取选择的通道
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 02 00 00";   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }

                try
                {
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    _log.Error("CTS执行后取消选择 出错-" + ex.Message);
                }
            }
            catch { }
        }

        /// <summary>
        /// The address overloads skip the port-open check and the queue. They sleep 20 ms and call
        /// SendData on the calling thread, which blocks it for that time.
        /// </summary>
        private void ValveOpen(string straddr)
        {
            try
            {
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 " + straddr + " 02 00 02";   //开阀指令 FF-00 AF-01 OF-02
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Direct single-address send of value 00, with the same 20 ms pause.
        /// </summary>
        private void ValveOFF(string straddr)
        {
            try
            {
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 " + straddr + " 02 00 00";   //开阀指令 FF-00 AF-01 OF-02
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Direct single-address send of value 01.
        /// </summary>
        private void ValveAuto(string straddr)
        {
            try
            {
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 " + straddr + " 02 00 01";   //开阀指令 FF-00 AF-01 OF-02
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Queued form of value 01 for every ticked channel, adding each frame twice before the
        /// ticks are cleared.
        /// </summary>
        private void ValveAuto()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strCheckCTSKey.Clear();
                GetCheckCTSEquip("");        //获取选择的通道
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 02 00 01";   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }

                try
                {
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    _log.Error("CTS执行后取消选择 出错-" + ex.Message);
                }
            }
            catch { }

        }
        /// <summary>
        /// This doesn't read the checkboxes; it uses strCheckCTSKey as left by the last
        /// GetCheckCTSEquip call. strTime must already be "hi lo" byte text. Register byte 03 is
        /// used here, while SetT2, SetT3 and SetT4 use 04, 05 and 06. An empty key list queues
        /// nothing.
        /// </summary>
        private void SetT1(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 03 " + strTime;   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as SetT1 with register byte 04, e.g. key "00" and "00 7D" give "FE 06 00 04 00 7D".
        /// </summary>
        private void SetT2(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 04 " + strTime;   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as SetT1 with register byte 05. This is the overload TextBoxCTS_MouseDown calls.
        /// </summary>
        private void SetT3(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 05 " + strTime;   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as SetT1 with register byte 06.
        /// </summary>
        private void SetT4(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 06 " + strTime;   //开阀指令 FF-00 AF-01 OF-02
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// strTime is not used. The frame always targets byte 00 with register byte 07 and value
        /// 00; SetFourTimes sends value 01 instead.
        /// </summary>
        private void SetTwoTimes(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 00 07 00 00";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Same frame as SetTwoTimes except for value 01. It is queued twice.
        /// </summary>
        private void SetFourTimes(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 00 07 00 01";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    SysSetting.strSendBufferListAllOrder.Add(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Direct-send form of SetTwoTimes: a 15 ms pause, then SendData on the calling thread with
        /// no queue.
        /// </summary>
        private void SetTwoTimesSend(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 00 07 00 00";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(15);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }
        /// <summary>
        /// Direct-send form of SetFourTimes, with a 15 ms pause.
        /// </summary>
        private void SetFourTimesSend(string strTime)
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 00 07 00 01";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(15);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }

        /// <summary>
        /// This uses a fixed byte 00 with register byte 08 and value 01. The inner braces only form
        /// a block and don't change the flow.
        /// </summary>
        private void SetSignalMoldOn()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                {
                    strOrderCRC = "FE 06 00 08 00 01";
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as SetSignalMoldOn with value 00.
        /// </summary>
        private void SetSignalMoldOFF()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                {
                    strOrderCRC = "FE 06 00 08 00 00";
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// The key list is refilled from the ticked boxes, and each channel's frame is queued
        /// twice. Unlike the valve commands, the ticks are not cleared afterward.
        /// </summary>
        private void SetSignalMoldOnSelect()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;
                string strOrderCRC = String.Empty;
                //根据信号通道接收命令
                GetCheckCTSEquip("");
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 08 00 01";
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }

        }
        /// <summary>
        /// Same as the parameterless SetSignalMoldOnSelect with value 00. The boxes also stay
        /// ticked afterward.
        /// </summary>
        private void SetSignalMoldOFFSelect()
        {
            try
            {
                if (!_serialPortCtrl._Com.IsOpen) return;

                //根据信号通道接收命令
                GetCheckCTSEquip("");
                string strOrderCRC = String.Empty;
                foreach (var theValue in strCheckCTSKey)
                {
                    strOrderCRC = "FE 06 " + theValue + " 08 00 00";
                    string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                    if (!string.IsNullOrEmpty(strCRC))
                    {
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                        SysSetting.strSendBufferListAllOrder.Add(strCRC);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Direct send to one address after 20 ms, with no port-open check. The OFF overload waits
        /// 15 ms.
        /// </summary>
        private void SetSignalMoldOnSelect(string straddr)
        {
            try
            {
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 " + straddr + " 08 00 01";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(20);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }

        }
        /// <summary>
        /// Direct send of value 00 to one address after 15 ms.
        /// </summary>
        private void SetSignalMoldOFFSelect(string straddr)
        {
            try
            {
                string strOrderCRC = String.Empty;
                strOrderCRC = "FE 06 " + straddr + " 08 00 00";
                string strCRC = TCS.Common.CRC.DataCRC(strOrderCRC).ToUpper();
                if (!string.IsNullOrEmpty(strCRC))
                {
                    System.Threading.Thread.Sleep(15);
                    _serialPortCtrl.SendData(strCRC);
                }
            }
            catch { }
        }

        /// <summary>
        /// Every set raises PropertyChanged with the property's own name, even when the value is
        /// unchanged, so bound controls always refresh.
        /// </summary>
        public string strequipTimeS1Set
        {

            get { return _strequipTimeS1Set; }
            set
            {
                _strequipTimeS1Set = value;
                this.OnPropertyChanged("strequipTimeS1Set");
            }
        }
        public string strequipTimeS2Set
        {
            get { return _strequipTimeS2Set; }
            set
            {
                _strequipTimeS2Set = value;
                this.OnPropertyChanged("strequipTimeS2Set");
            }
        }
        public string strequipTimeS3Set
        {
            get { return _strequipTimeS3Set; }
            set
            {
                _strequipTimeS3Set = value;
                this.OnPropertyChanged("strequipTimeS3Set");
            }
        }
        public string strequipTimeS4Set
        {
            get { return _strequipTimeS4Set; }
            set
            {
                _strequipTimeS4Set = value;
                this.OnPropertyChanged("strequipTimeS4Set");
            }
        }

        /// <summary>
        /// The method sends the read frame, waits 20 ms and takes whatever ReceiveData returns into
        /// the shared strReceiveData field. It then parses that reply according to _CTSNum. A reply
        /// that fails the "00 00" check in the Translate methods leaves the list unchanged.
        /// </summary>
        private void ReadT1Value()
        {
            try
            {
                string strCRC = "";
                strCRC = "FE 03 00 01 00 20";
                strCRC = TCS.Common.CRC.DataCRC(strCRC).ToUpper();
                System.Threading.Thread.Sleep(15);
                _serialPortCtrl.SendData(strCRC);
                
                System.Threading.Thread.Sleep(20);
                strReceiveData = _serialPortCtrl.ReceiveData();

                if (SysSetting._CTSNum == "16")
                {
                    TranslateT1Value_16(strReceiveData);
                }
                else
                {
                    TranslateT1Value(strReceiveData);
                }
            }
            catch { }
        }
        private void TranslateT1Value(string strData)
        {
            if (string.IsNullOrEmpty(strData)) return;
            // The reply is accepted only when CRCCalc over the whole trimmed text returns "00 00";
            // otherwise nothing is updated.
            if (CRC.CRCCalc(strData.Trim()).Trim() != "00 00")
                return;

            // The reply is split on single spaces, and the first three words are skipped. Each
            // channel then takes four words: a set-time pair and an actual-time pair. Channel i
            // uses words 3+4i and 4+4i, then 5+4i and 6+4i, so channel 1 uses 7, 8 and 9, 10.
            string[] words = strData.Split(' ');
            for (int iCount = 0; iCount < 32; iCount++)
            {
                try
                {
                    // Channels marked by a disabled marker or "***" are skipped and keep their
                    // previous values.
                    if (_equipTempSequenceAllOCList[iCount].equipOnOFF == "屏蔽" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF == "Disable" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF.ToUpper() == "INHABILITAR" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF == "***")
                        continue;
                    // Each pair is joined, e.g. "01"+"F4" gives "01F4", and the GetHexToValue
                    // result is divided by 10. In "[#0.0]" the brackets are literal, so a result
                    // of 500 shows "[50.0]" and 7 shows "[0.7]".
                    _equipTempSequenceAllOCList[iCount].equipTimeS1Set = (TCS.Common.Common.GetHexToValue(words[3 + 4 * iCount] + words[4 + 4 * iCount]) / (double)10).ToString("[#0.0]");
                    _equipTempSequenceAllOCList[iCount].equipTimeS1 = (TCS.Common.Common.GetHexToValue(words[5 + 4 * iCount] + words[6 + 4 * iCount]) / (double)10).ToString("[#0.0]");
                }
                catch (Exception ex)
                {
                    // A reply too short for this channel throws an index error. It is logged and
                    // the next channel is still tried.
                    _log.Debug("TranslateT1Value-Error-" + ex.Message);
                }
            }
        }
        /// <summary>
        /// The 16-channel variant uses decimal division and "#0.0" without brackets, caps the
        /// actual time at "999.9" and swallows per-channel errors without logging.
        /// </summary>
        private void TranslateT1Value_16(string strData)
        {
            if (string.IsNullOrEmpty(strData)) return;
            if (CRC.CRCCalc(strData.Trim()).Trim() != "00 00")
                return;

            string[] words = strData.Split(' ');
            for (int iCount = 0; iCount < 16; iCount++)
            {
                try
                {
                    if (_equipTempSequenceAllOCList[iCount].equipOnOFF == "屏蔽" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF == "Disable" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF.ToUpper() == "INHABILITAR" ||
                        _equipTempSequenceAllOCList[iCount].equipOnOFF == "***")
                        continue;
                    _equipTempSequenceAllOCList[iCount].equipTimeS1Set = (Convert.ToDecimal(TCS.Common.Common.GetHexToValue(words[3 + 4 * iCount] + words[4 + 4 * iCount])) / 10.0m).ToString("#0.0");
                    // A raw 10000 gives 1000.0, which is at least 999.9 and shows "999.9". A raw
                    // 9999 gives exactly 999.9, which also takes this branch.
                    if (Convert.ToDecimal(TCS.Common.Common.GetHexToValue(words[5 + 4 * iCount] + words[6 + 4 * iCount])) / 10.0m >= Convert.ToDecimal(999.9))
                    {
                        _equipTempSequenceAllOCList[iCount].equipTimeS1 = "999.9";
                    }
                    else
                    {
                        _equipTempSequenceAllOCList[iCount].equipTimeS1 = (Convert.ToDecimal(TCS.Common.Common.GetHexToValue(words[5 + 4 * iCount] + words[6 + 4 * iCount])) / 10.0m).ToString("#0.0");
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same request, wait and parse sequence as ReadT1Value, but with 02 in place of 01 in the
        /// read frame. Its results fill the S2 fields.
        /// </summary>
        private void ReadT2Value()
        {
            try
            {
                string strCRC = "";
                strCRC = "FE 03 00 02 00 20";
                strCRC = TCS.Common.CRC.DataCRC(strCRC).ToUpper();
                System.Threading.Thread.Sleep(15);
                _serialPortCtrl.SendData(strCRC);
                System.Threading.Thread.Sleep(20);
                strReceiveData = _serialPortCtrl.ReceiveData();
                if (SysSetting._CTSNum == "16")
                {
                    TranslateT2Value_16(strReceiveData);
                }
                else
                {
                    TranslateT2Value(strReceiveData);
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// There is no per-channel try here, so the first exception ends the loop and is caught in
        /// ReadT2Value. Channels before it keep their new values. Values use plain ToString: 500
        /// shows "50" and 125 shows "12.5".
        /// </summary>
        private void TranslateT2Value(string strData)
        {
            if (string.IsNullOrEmpty(strData)) return;
            if (CRC.CRCCalc(strData.Trim()).Trim() != "00 00")
                return;

            string[] words = strData.Split(' ');
            for (int iCount = 0; iCount < 32; iCount++)
            {
                if (!(_equipTempSequenceAllOCList[iCount].equipOnOFF == "屏蔽" ||
                    _equipTempSequenceAllOCList[iCount].equipOnOFF.ToUpper() == "INHABILITAR" ||
                    _equipTempSequenceAllOCList[iCount].equipOnOFF == "Disable" ||
                    _equipTempSequenceAllOCList[iCount].equipOnOFF == "***"))
                {
                    // The word layout is the same as in TranslateT1Value, but the results go to
                    // equipTimeS2Set and equipTimeS2.
                    _equipTempSequenceAllOCList[iCount].equipTimeS2Set = (TCS.Common.Common.GetHexToValue(words[3 + 4 * iCount] + words[4 + 4 * iCount]) / (double)10).ToString();
                    _equipTempSequenceAllOCList[iCount].equipTimeS2 = (TCS.Common.Common.GetHexToValue(words[5 + 4 * iCount] + words[6 + 4 * iCount]) / (double)10).ToString();
                }
            }
        }
        
        #endregion
    }
}
