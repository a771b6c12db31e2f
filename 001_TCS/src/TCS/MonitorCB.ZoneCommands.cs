/*
 * Handles the monitor window's equipment commands and settings. GetCheckEquip gathers the ticked
 * "CBID" checkboxes into the shared strCheckKey list as two-digit hex addresses, so it must run
 * before any loop over that list. Each command is a hex string built from an address (or from
 * "00", or from every row index) plus fixed bytes and passed through CRC.DataCRC. The result is
 * queued on SysSetting.strSendBufferList or strSendBufferListAllOrder, and many commands are
 * queued twice in a row. Settings entered through radio buttons and keypad dialogs are stored with
 * EquipOperator.UpdateEquipSet, and the sensor, unit and break settings are also sent as commands.
 * Helpers then untick the boxes, and name-based visual-tree searches locate the checkboxes, radio
 * buttons and list cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using TCS.Common;
using System.Diagnostics;
using log4net;
using System.Security.AccessControl;
using System.Runtime.Remoting.Messaging;
using System.Windows.Threading;
using System.Windows.Markup;
using TCS.DataAccess;
using TCS.Model;
using TCS.DataOperate;
using TCS.BLL;
using System.ComponentModel;
using LiveCharts;
using System.Windows.Media.TextFormatting;

namespace TCS
{
    /// <summary>
    /// Interaction logic for MonitorCB.xaml
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 功能事件处理模块

        #region 开关机操作 OpenEquip
        /// <summary>
        /// Only acts on ticked addresses that also appear in strHideEquipKey. For each one it
        /// queues a command twice and blanks that equipment's row in _equipAllOCList, showing the
        /// "PowerOff" resource text. The inner handlers log their own failures so that unticking
        /// and the page reload still run.
        /// </summary>
        private void OpenEquip()
        {
            try
            {
                try
                {
                    string strReturn = string.Empty;
                    // With no tag, GetCheckEquip adds every ticked box, including disabled ones.
                    GetCheckEquip();
                    #region 屏蔽开关机

                    GetEquipHide();
                    List<string> strHideCheckKey = new List<string>();
                    // This is exact string equality, so keys must match the upper-case X2 form
                    // GetCheckEquip produces. strCheckKey's order is kept. With nothing ticked, or
                    // no overlap, the loop below does nothing.
                    strHideCheckKey = strCheckKey.Where(x => strHideEquipKey.Any(y => y == x)).ToList();

                    foreach (string key in strHideCheckKey)
                    {
                        // The address, such as "0A", is placed in front of fixed bytes. The
                        // CRC.DataCRC result is upper-cased and queued only when it is not empty.
                        strReturn = CRC.DataCRC(key + " 06 00 0D 00 00").ToUpper();
                        if (!string.IsNullOrEmpty(strReturn))
                        {                       
                            // Added twice to the all-order buffer, so the same frame goes out two
                            // times.
                            SysSetting.strSendBufferListAllOrder.Add(strReturn);
                            SysSetting.strSendBufferListAllOrder.Add(strReturn);
                            // Addresses are 1-based hex: "0A" gives 10 minus 1, so row index 9. An
                            // address past the end of _equipAllOCList throws, and the inner
                            // handler catches it after earlier rows were already changed.
                            iequipNo = Common.Common.GetHexToValue(key) - 1;
                            _equipAllOCList[iequipNo].equipStateOnOFF = Application.Current.Resources["PowerOff"].ToString();
                            _equipAllOCList[iequipNo].equipAlarmTempHigh = string.Empty;
                            _equipAllOCList[iequipNo].equipAlarmTempLow = string.Empty;
                            _equipAllOCList[iequipNo].equipElec = string.Empty;
                            _equipAllOCList[iequipNo].equipElecUnit = string.Empty;
                            _equipAllOCList[iequipNo].EquipErrorCode = string.Empty;
                            // The group is the only field taken from em rather than cleared. The
                            // two temperatures become "0", and every other text field becomes
                            // empty.
                            _equipAllOCList[iequipNo].equipGroup = em.equipGroup;
                            _equipAllOCList[iequipNo].equipMode = string.Empty;
                            _equipAllOCList[iequipNo].equipName = string.Empty;
                            _equipAllOCList[iequipNo].equipNote = string.Empty;
                            _equipAllOCList[iequipNo].equipPercent = string.Empty;
                            _equipAllOCList[iequipNo].equipSensorLocation = string.Empty;
                            _equipAllOCList[iequipNo].equipSoftStartTime = string.Empty;
                            _equipAllOCList[iequipNo].equipStandbyTime = string.Empty;
                            _equipAllOCList[iequipNo].equipState = string.Empty;
                            _equipAllOCList[iequipNo].equipTempCurrent = "0";
                            _equipAllOCList[iequipNo].equipTempLineType =string.Empty;
                            _equipAllOCList[iequipNo].equipTempSet = "0";
                            _equipAllOCList[iequipNo].equipTempUnit =string.Empty;
                            _equipAllOCList[iequipNo].equipTrouble = string.Empty;
                            _equipAllOCList[iequipNo].equipValve = string.Empty;
                            _equipAllOCList[iequipNo].equipValveUnit = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitPercent = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitTime = string.Empty;
                            _equipAllOCList[iequipNo].equpPIDF = string.Empty;
                            _equipAllOCList[iequipNo].equipPercentRemind = string.Empty;
                            _equipAllOCList[iequipNo].equipModeRemind = string.Empty;
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    _log.Error("OpenEquip" + ex.Message + "\r\n" + ex.StackTrace);
                }
                //执行后取消选择
                try
                {
                    // Runs even when building commands failed, so the selection is cleared either
                    // way.
                    ClearCheck();//执行委托
                }
                catch (Exception ex)
                {
                    _log.Error("执行后取消选择 出错-" + ex.Message);
                }

                // Reloads the current page's equipment into equipList after the commands are
                // queued.
                DataSet ds = _ts.GetEquipData(_pageCurrent);
                equipList = DataEquipList(ds);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 浏览运行参数更新
        /// <summary>
        /// Zeroes iReadNum and each row's NoReponseNum. An exception in the loop is ignored and
        /// leaves the rows after it unchanged.
        /// </summary>
        private void ScanNew()
        {
            iReadNum = 0;
            try
            {
                for (int i = 0; i < _equipAllOCList.Count; i++)
                {
                    _equipAllOCList[i].NoReponseNum = 0;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region 自动模式
        /// <summary>
        /// Queues the command once per ticked address whose state is not disabled, on
        /// strSendBufferList. Unlike EquipManual, each frame is added only once.
        /// </summary>
        private void EquipAuto()
        {
            try
            {
                string strAuto = string.Empty;
                string strReturn = string.Empty;
                GetCheckEquip();
                foreach (string key in strCheckKey)
                {
                    // An exception from isDisableState, such as an out-of-range address, ends the
                    // whole loop, so later addresses are not queued.
                    if (!isDisableState(key))
                    {
                        strAuto = CRC.DataCRC(key + " 06 00 0E 00 01").ToUpper();
                        if (!string.IsNullOrEmpty(strAuto))
                        {
                            SysSetting.strSendBufferList.Add(strAuto);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Ignores the selection and disabled states and sends the command to addresses 1 through
        /// the row count, on the all-order buffer. It then clears isStandby01. X2 formatting turns
        /// 10 into "0A" and 255 into "FF"; counts above 255 give three digits.
        /// </summary>
        private void EquipAutoAll()
        {
            try
            {
                string strAuto = string.Empty;
                string strReturn = string.Empty;
                for (int i = 1; i <= _equipAllOCList.Count; i++) 
                {
                    strAuto = CRC.DataCRC(i.ToString("X2") + " 06 00 0E 00 01").ToUpper();
                    SysSetting.strSendBufferListAllOrder.Add(strAuto);
                }
                isStandby01 = false;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #region 判断是否停机
        /// <summary>
        /// True when the row's state text is exactly "屏蔽", or "DISABLE" or "INHABILITAR" after
        /// upper-casing. A null state text, or an address outside _equipAllOCList, throws instead
        /// of returning.
        /// </summary>
        private bool isDisableState(string strAddr)
        {
            bool b = false;
            int index = Common.Common.GetHexToValue(strAddr) - 1;
            if (_equipAllOCList[index].equipStateOnOFF == "屏蔽" || _equipAllOCList[index].equipStateOnOFF.ToUpper() == "DISABLE" || _equipAllOCList[index].equipStateOnOFF.ToUpper() == "INHABILITAR")
            {
                b = true;
            }
            return b;
        }


        #endregion

        #region 手动模式
        /// <summary>
        /// 手动模式
        /// </summary>
        private void EquipManual()
        {
            // For each ticked, non-disabled address, queues two different commands, each twice:
            // the mode frame first and then the frame ending "00 01 00 00". This keeps them in
            // that order for every address.
            try
            {
                string strReturn = string.Empty;
                string strManual = string.Empty;
                GetCheckEquip();
                foreach (string key in strCheckKey)
                {
                    if (!isDisableState(key))
                    {
                        strManual = CRC.DataCRC(key + " 06 00 0E 00 02").ToUpper();
                        if (!string.IsNullOrEmpty(strManual))
                        {
                            SysSetting.strSendBufferList.Add(strManual);
                            SysSetting.strSendBufferList.Add(strManual); //手动模式 发送两次	
                        }
                        //手动模式开机
                        strManual = CRC.DataCRC(key + " 06 00 01 00 00").ToUpper();
                        // Only queued after the mode frame, so the buffer always holds mode, mode,
                        // second, second for one address before moving to the next.
                        if (!string.IsNullOrEmpty(strManual))
                        {
                            SysSetting.strSendBufferList.Add(strManual);
                            SysSetting.strSendBufferList.Add(strManual);//手动模式 发送两次	
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion


        #region 参数设置模块

        #region 参数下发系统及指令设置
        /// <summary>
        /// 参数下发系统及指令设置 EquipSet
        /// </summary>
        /// <param name="strSetTag"></param>
        private void EquipSet(string strSetTag)
        {
            // Only the "Temp" tag can require a password. When SysSetting._IsPwdTemp is set, the
            // keypad opens only if bReset is true once the EnterPwd dialog has closed; bReset is
            // read here, not set. Every other tag opens the keypad directly.
            if (strSetTag == "Temp")
            {
                if (SysSetting._IsPwdTemp)
                {
                    EnterPwd fpwd = new EnterPwd();
                    fpwd.ShowDialog();
                    if (bReset)
                    {
                        // The "Temp" tag makes GetCheckEquip leave disabled equipment out of
                        // strCheckKey, so the keypad receives only addresses it may change.
                        GetCheckEquip(strSetTag);
                        FrmKeyboard fk = new FrmKeyboard(strCheckKey, strSetTag);
                        fk.ShowDialog();
                        // Unticks the boxes once the modal keypad closes, whether or not a value
                        // was entered.
                        ClearCheck();
                    }
                }
                else
                {
                    GetCheckEquip(strSetTag);
                    FrmKeyboard fk = new FrmKeyboard(strCheckKey, strSetTag);
                    fk.ShowDialog();
                    ClearCheck();
                }
            }
            else
            {
                GetCheckEquip(strSetTag);
                FrmKeyboard fk = new FrmKeyboard(strCheckKey, strSetTag);
                fk.ShowDialog();
                ClearCheck();
            }
        }
        #endregion

        #region 获取设置的机台

        /// <summary>
        /// Appends the first column of each row of the group's first table to strCheckKey without
        /// clearing it first. Earlier entries and duplicates stay, and the values are added as
        /// stored, not reformatted to X2.
        /// </summary>
        private void GetGroupEquipID(string strGroupNum)
        {
            DataSet ds = EquipOperator.GetGroupEquip(strGroupNum);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                strCheckKey.Add(row[0].ToString());
            }
        }
        #endregion

        #endregion

        #endregion

        #region 全选、取消机台、数控标签页二级标签选择等

        #region 全选机台操作
        /// <summary>
        /// _boolSelectAll decides the direction: false ticks every "CBID" box, true unticks them.
        /// Only the untick path also clears the list selection. The flag records the last toggle,
        /// not the boxes' real state, so boxes changed by hand do not affect which branch runs.
        /// </summary>
        private void CheckAllEquip()
        {
            if (_boolSelectAll == false)
            {
                _boolSelectAll = true;
                List<CheckBox> lstCB = FindVisualChildren<CheckBox>(listEquipID, "CBID");
                foreach (CheckBox cb1 in lstCB)
                {
                    cb1.IsChecked = true;
                }
            }
            else
            {
                _boolSelectAll = false;
                List<CheckBox> lstCB = FindVisualChildren<CheckBox>(listEquipID, "CBID");
                foreach (CheckBox cb1 in lstCB)
                {
                    cb1.IsChecked = false;
                }

                listEquipID.UnselectAll();
            }
        }
        #endregion


        #region 取消机台
        /// <summary>
        /// Unticks every box, clears the selection and returns keyboard focus to listEquipID.
        /// Failures are logged, not thrown.
        /// </summary>
        public void unCheckAll()
        {
            try
            {
                List<CheckBox> lstCB = FindVisualChildren<CheckBox>(listEquipID, "CBID");
                foreach (CheckBox cb1 in lstCB)
                {
                    cb1.IsChecked = false;
                }
                listEquipID.UnselectAll();
                listEquipID.Focus();
            }
            catch (Exception ex)
            {
                _log.Error("执行后取消选择 出错-" + ex.Message);
            }
        }
        #endregion
        #endregion

        #region 音频报警关闭
        /// <summary>
        /// Uses the preview (tunnelling) mouse-down, so AlarmCancel runs before the button handles
        /// the press itself.
        /// </summary>
        private void btn_Alarm_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            AlarmCancel();
        }
        #endregion

        #region 参数下发方法
        /// <summary>
        /// PE传感器一拖一
        /// </summary>
        public void SetSensorTypeOneTwoOne(string strType)
        {
            // Sends the sensor type to each equipment in _equipAllList separately instead of to
            // address "00". "J" selects value 05, and any other string selects 0A. Each frame is
            // queued twice on strSendBufferList.
            try
            {
                string addr = string.Empty; 
                string strData = string.Empty;
                string strReturn = string.Empty;
                if (strType == "J")
                {
                    foreach (equipModel eq in _equipAllList)
                    {
                        // equipID is parsed as decimal and written as two hex digits, so "12"
                        // becomes "0C". Text that is not a number throws, and the catch below
                        // stops the loop.
                        strData = CRC.DataCRC(Convert.ToInt32(eq.equipID).ToString("X2") + " 06 00 06 00 05").ToUpper();
                        if (!string.IsNullOrEmpty(strData))
                        {
                            SysSetting.strSendBufferList.Add(strData);
                            SysSetting.strSendBufferList.Add(strData);
                        }
                    }
                }
                else
                {
                    foreach (equipModel eq in _equipAllList)
                    {
                        strData = CRC.DataCRC(Convert.ToInt32(eq.equipID).ToString("X2") + " 06 00 06 00 0A").ToUpper();
                        if (!string.IsNullOrEmpty(strData))
                        {
                            SysSetting.strSendBufferList.Add(strData);
                            SysSetting.strSendBufferList.Add(strData);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 统一传感器默认J/K
        /// </summary>
        /// <param name="strType"></param>
        public void SetSensorType(string strType)
        {
            try
            {
                // Builds a single frame for address "00" rather than one per equipment, and queues
                // it twice on the all-order buffer. Any type other than "J" sends the 0A value.
                string strData = string.Empty;
                string strReturn = string.Empty;
                if (strType == "J")
                {
                    strData = "00 06 00 06 00 05";
                }
                else
                {
                    strData = "00 06 00 06 00 0A";
                }
                strReturn = CRC.DataCRC(strData).ToUpper();
                if (!string.IsNullOrEmpty(strReturn))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                }

                // Re-sends the stored temperature unit so its frames follow the sensor frames in
                // the queue. When no unit is stored, nothing further is sent.
                string strCF = EquipOperator.GetEquipSet(Common.SysSetting.strSetTempUnit);
                if (!string.IsNullOrEmpty(strCF))
                {
                    SetTempUnit(strCF);
                }

            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }

        }

        /// <summary>
        /// F/C 温度单位
        /// </summary>
        /// <param name="strCF"></param>
        public void SetTempUnit(string strCF)
        {
            try
            {
                string strData = string.Empty;
                string strReturn = string.Empty;
                // Only "F" selects 70. "C", empty text or anything else sends 80. Exceptions are
                // swallowed without logging.
                if (strCF == "F")
                {
                    strData = "00 06 00 05 00 70";
                }
                else
                {
                    strData = "00 06 00 05 00 80";
                }
                strReturn = CRC.DataCRC(strData).ToUpper();
                if (!string.IsNullOrEmpty(strReturn))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                }


            }
            catch (Exception)
            {
                
            }

        }

        /// <summary>
        /// 断偶处理 ON/OFF
        /// </summary>
        /// <param name="strEnable"></param>
        public void SetSensorEnable(string strEnable)
        {
            try
            {
                string strData = string.Empty;
                string strReturn = string.Empty;
                // Only "ON" sends 01, and any other text sends 00. Like SetSensorType, it then
                // re-sends the stored temperature unit after its own two frames.
                if (strEnable == "ON")
                {
                    strData = "00 06 00 0C 00 01";
                }
                else
                {
                    strData = "00 06 00 0C 00 00";
                }
                strReturn = CRC.DataCRC(strData).ToUpper();
                if (!string.IsNullOrEmpty(strReturn))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                    SysSetting.strSendBufferListAllOrder.Add(strReturn);
                }

                string strCF = EquipOperator.GetEquipSet(Common.SysSetting.strSetTempUnit);
                if (!string.IsNullOrEmpty(strCF))
                {
                    SetTempUnit(strCF);
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// The body is empty, so calling it queues nothing.
        /// </summary>
        public void SetEquipTimeSequence(string strEnable)
        {
        }

        #endregion

        #region TextBox 鼠标点击处理
        /// <summary>
        /// Handles clicks on the numeric setting boxes: highlights the box, opens a keypad, writes
        /// the value back and, for some boxes, stores it with EquipOperator.UpdateEquipSet and in
        /// SysSetting. "SetTempPatch" first needs confirmation and uses FrmKeyboardNegative, while
        /// every other box uses FrmKeyboard with the current strCheckKey.
        /// </summary>
        private void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // e.Source is cast straight to TextBox, so this handler must only be attached to
            // TextBox elements.
            string strBoxName = ((TextBox)e.Source).Name.ToString();
            if (strBoxName == "SetTempPatch")
            {
                TCSMessageBox fm = new TCSMessageBox("SetTempPatchSetConfirm", "");
                fm.ShowDialog();

                // _bOK is read after the confirmation dialog closes. When it is false, nothing is
                // highlighted or changed.
                if (!_bOK)
                {
                    return;
                }
            }
            // Highlights the clicked box while its keypad is open. "txtGroup" highlights
            // txtGroupNum and fills it from SysSetting._strNumSet, but it gets no value assignment
            // in the switch below.
            switch (strBoxName)
            {
                case "SetWaitTime":
                    SetWaitTime.Background = Brushes.YellowGreen;
                    break;
                case "SetStandbyPercent":
                    SetStandbyPercent.Background = Brushes.YellowGreen;
                    break;
                case "SetSoftStartTime":
                    SetSoftStartTime.Background = Brushes.YellowGreen;
                    break;
                case "txtGroup":
                    txtGroupNum.Background = Brushes.YellowGreen;
                    txtGroupNum.Content = SysSetting._strNumSet;
                    break;
                case "SetEquipEnableTime":
                    SetEquipEnableTime.Background = Brushes.YellowGreen;
                    break;
                case "SetTempPatch":
                    SetTempPatch.Background = Brushes.YellowGreen;
                    break;

                case "txtCurrentNo":
                    txtCurrentNo.Background = Brushes.YellowGreen;
                    break;
                case "txtMax":
                    txtMax.Background = Brushes.YellowGreen;
                    break;
                case "txtMin":
                    txtMin.Background = Brushes.YellowGreen;
                    break;
                case "SetGlueDetectAlarmData":
                    SetGlueDetectAlarmData.Background = Brushes.YellowGreen;
                    break;
                case "SetWaitTime02":
                    SetWaitTime02.Background = Brushes.YellowGreen;
                    break;
                case "SetRate02":
                    SetRate02.Background = Brushes.YellowGreen;
                    break;
                case "SetStandbyPercent02":
                    SetStandbyPercent02.Background = Brushes.YellowGreen;
                    break;
            }
            if (strBoxName == "SetTempPatch")
            {
                FrmKeyboardNegative fkn = new FrmKeyboardNegative();
                fkn.ShowDialog();
                // An empty result keeps the old value and leaves the box highlighted, because this
                // branch resets the background only after a value is stored.
                if (string.IsNullOrEmpty(fkn._strValue))
                {
                    return;
                }
                SetTempPatch.Text = fkn._strValue;
                // The value is saved to the database first and then converted, so "-3" is stored
                // as text and becomes -3 in iTempPatch.
                EquipOperator.UpdateEquipSet(SysSetting.strSetTempPatch, SetTempPatch.Text);
                iTempPatch = Convert.ToInt32(SetTempPatch.Text);
                SetTempPatch.Background = Brushes.White;
            }
            else
            {
                // 数字输入
                FrmKeyboard fk = new FrmKeyboard(strCheckKey, strBoxName);
              
                fk.ShowDialog();

                // Backgrounds are reset before the value is checked, so cancelling the keypad
                // still removes the highlight.
                ClearTextBoxBackGround();
                if (string.IsNullOrEmpty(fk._strValue))
                {
                    return;
                }
                switch (strBoxName)
                {
                    case "SetWaitTime":
                        SetWaitTime.Text = fk._strValue;
                        strSetWaitTime = SetWaitTime.Text.Trim();
                        break;
                    case "SetStandbyPercent":
                        SetStandbyPercent.Text = fk._strValue;
                        break;
                    case "SetSoftStartTime":
                        SetSoftStartTime.Text = fk._strValue;
                        break;
                    case "SetEquipEnableTime":
                        // This stores into the StandbyTimeEnable member; unlike the cases before
                        // it, the box's Text is not assigned.
                        StandbyTimeEnable = fk._strValue;
                        break;
                    case "txtCurrentNo":
                        txtCurrentNo.Text = fk._strValue;
                        // Convert.ToInt16 accepts only -32768 to 32767. A new curve number empties
                        // both point collections so the chart starts over.
                        CurveNo = Convert.ToInt16(txtCurrentNo.Text.Trim());
                        lblCurveNo.Content = fk._strValue;
                        if (tempPointCollectionCurrent != null)
                        {
                            tempPointCollectionCurrent.Clear();
                            tempPointCollectionSet.Clear();
                        }
                        break;
                    case "txtMax":
                        txtMax.Text = fk._strValue;
                        // iTempMaxValue and iTempMinValue hold these bounds as integers; text that
                        // is not an integer throws here.
                        iTempMaxValue = Convert.ToInt32(txtMax.Text);
                        break;
                    case "txtMin":
                        txtMin.Text = fk._strValue;
                        iTempMinValue = Convert.ToInt32(txtMin.Text);
                        break;
                    case "SetGlueDetectAlarmData":
                        // Values are clamped to the range 0 to 99, and the value shown, such as 99
                        // for 150, is the one saved to the database.
                        if (!string.IsNullOrEmpty(fk._strValue))
                        {
                            if (Convert.ToInt32(fk._strValue) < 0)
                            {
                                SetGlueDetectAlarmData.Text = "0";
                            }
                            else if (Convert.ToInt32(fk._strValue) > 99)
                            {
                                SetGlueDetectAlarmData.Text = "99";
                            }
                            else
                            {
                                SetGlueDetectAlarmData.Text = fk._strValue;
                            }
                            EquipOperator.UpdateEquipSet(SysSetting.strSetGlueDetectAlarmData, SetGlueDetectAlarmData.Text);
                        }
                        SysSetting.ISetGlueDetectAlarmData = Convert.ToInt32(SetGlueDetectAlarmData.Text);
                        break;
                    case "SetWaitTime02":
                        SetWaitTime02.Text = fk._strValue;
                        // The SetWaitTime02 box feeds the ...01 wait-time keys, and SetRate02
                        // feeds strSetStandbyPercent01. Only SetStandbyPercent02 uses the ...02
                        // keys.
                        SysSetting.strSetWaitTime01Value = SetWaitTime02.Text;
                        EquipOperator.UpdateEquipSet(SysSetting.strSetWaitTime01, SetWaitTime02.Text);
                        break;
                    case "SetRate02":
                        SetRate02.Text = fk._strValue;
                        SysSetting.strSetStandbyPercent01Value = SetRate02.Text;
                        EquipOperator.UpdateEquipSet(SysSetting.strSetStandbyPercent01, SetRate02.Text);
                        break;
                    case "SetStandbyPercent02":
                        SetStandbyPercent02.Text = fk._strValue;
                        SysSetting.strSetStandbyPercent02Value = SetStandbyPercent02.Text;
                        EquipOperator.UpdateEquipSet(SysSetting.strSetStandbyPercent02, SetStandbyPercent02.Text);
                        break;
                }
            }
            
        }
        #endregion

        #region 清除输入框颜色
        /// <summary>
        /// Sets the twelve numeric setting boxes back to white; txtGroupNum is not among them.
        /// </summary>
        private void ClearTextBoxBackGround()
        {
            SetWaitTime.Background = Brushes.White;
            SetStandbyPercent.Background = Brushes.White;
            SetSoftStartTime.Background = Brushes.White;
            SetEquipEnableTime.Background = Brushes.White;
            SetTempPatch.Background = Brushes.White;
            txtCurrentNo.Background = Brushes.White;
            txtMax.Background = Brushes.White;
            txtMin.Background = Brushes.White;
            SetGlueDetectAlarmData.Background = Brushes.White;
            SetWaitTime02.Background = Brushes.White;
            SetRate02.Background = Brushes.White;
            SetStandbyPercent02.Background = Brushes.White;

        }
        #endregion


        #region 分组、分组设置面板导航
        /// <summary>
        /// Shows the first group panel, hides the second panel and the current-group view, and
        /// marks GridHFZB as the active tab.
        /// </summary>
        private void lblGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridGroup1.Visibility = Visibility.Visible;
            GridGroup2.Visibility = Visibility.Collapsed;
            GridCurrentGroup.Visibility = Visibility.Collapsed;
            GridHFZB.Background = Brushes.DeepSkyBlue;
            GridSBFZ.Background = Brushes.White;
        }
        /// <summary>
        /// Mirror of the handler above: shows the second panel and the current-group view, and
        /// marks GridSBFZ as active.
        /// </summary>
        private void lblGroupEquip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridGroup1.Visibility = Visibility.Collapsed;
            GridGroup2.Visibility = Visibility.Visible;
            GridCurrentGroup.Visibility = Visibility.Visible;
            GridSBFZ.Background = Brushes.DeepSkyBlue;
            GridHFZB.Background = Brushes.White; 
        }
        /// <summary>
        /// Leaves the group screen for the main content and also hides the parameter panel.
        /// </summary>
        private void BtnBackGroup_Click(object sender, RoutedEventArgs e)
        {
            GridGroup.Visibility = Visibility.Collapsed;
            GridContent.Visibility = Visibility.Visible;
            GridParamSet.Visibility = Visibility.Collapsed;
        }
        #endregion

        #region 分组 参数设置
        /// <summary>
        /// These click handlers have empty bodies, so clicking does nothing.
        /// </summary>
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

        }
        private void btnJian_Click(object sender, RoutedEventArgs e)
        {

        }


        #endregion

        #region 方法集
        /// <summary>
        /// Depth-first search below obj for elements of type T whose Name equals childName,
        /// returned in visual-tree order. A matching element is not searched further, so a match
        /// nested inside another match is not returned. Only elements already in the visual tree
        /// are found.
        /// </summary>
        public List<T> FindVisualChildren<T>(DependencyObject obj,string childName) where T : DependencyObject
        {
            List<T> lstFnd = new List<T>();
            for (int index = 0; index < VisualTreeHelper.GetChildrenCount(obj); index++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, index);
                // When a child is a T but has another name, or is not a T, its subtree is still
                // searched.
                if (child != null && child is T && child.GetValue(NameProperty).ToString() == childName)
                {
                    lstFnd.Add((T)child);
                }
                else
                {
                    List<T> childOfChild = FindVisualChildren<T>(child, childName);
                    if (childOfChild != null && childOfChild.Count > 0)
                    {
                        foreach (var rc in childOfChild)
                        {
                            lstFnd.Add(rc);
                        }
                    }
                }
            }
            return lstFnd;
        }

        #region 获取已经选择的CheckBox
        /// <summary>
        /// Clears strCheckKey and refills it with the Tag of each ticked "CBID" box, parsed as
        /// decimal and written as two upper-case hex digits: Tag "26" gives "1A". Returns the last
        /// address added, or the empty string when nothing is added.
        /// </summary>
        private string GetCheckEquip(string strSetTag = "")
        {
            string equipid = string.Empty;
            List<CheckBox> _lstCheckbox = FindVisualChildren<CheckBox>(listEquipID, "CBID");
            int equipID=0;
            try
            {                
                strCheckKey.Clear();
                foreach (CheckBox c in _lstCheckbox)
                {
                    // IsChecked.Value throws for an indeterminate box. The catch below then ends
                    // the scan silently and keeps the keys gathered so far.
                    if (c.IsChecked.Value)
                    {
                        equipID = Convert.ToInt32(c.Tag.ToString());
                        // For "Temp" and "Percent", rows whose state is "屏蔽", exactly "Disable",
                        // or "INHABILITAR" in any case are skipped. Here "Disable" is compared
                        // case-sensitively.
                        if (strSetTag == "Temp" || strSetTag == "Percent")
                        {
                            if (_equipAllOCList[equipID - 1].equipStateOnOFF == "屏蔽" || _equipAllOCList[equipID - 1].equipStateOnOFF == "Disable" || _equipAllOCList[equipID - 1].equipStateOnOFF.ToUpper() == "INHABILITAR")
                            {
                                // 关机的机台，无法设置
                            }
                            else
                            {
                                equipid = equipID.ToString("X2");
                                strCheckKey.Add(equipid);
                            }
                        }
                        else
                        {
                            equipid = equipID.ToString("X2");
                            strCheckKey.Add(equipid);
                        }
                    }
                }
            }
            catch
            {
            }
            return equipid;
        }

        /// <summary>
        /// Gets the generated container for rowIndex and follows first children down to the
        /// GridViewRowPresenter. It then returns the first child of its cellIndex-th child, which
        /// is the control inside that cell. Returns null when the row is not generated or the chain
        /// ends; an out-of-range index is logged and also returns null.
        /// </summary>
        private UIElement GetListViewCellControl(int rowIndex, int cellIndex, ListView ltv)
        {
            try
            {
                UIElement elementByIndex = ltv.ItemContainerGenerator.ContainerFromIndex(rowIndex) as UIElement;

                if (elementByIndex == null)
                {
                    return null;
                }
                while (!(elementByIndex is GridViewRowPresenter))
                {
                    elementByIndex = VisualTreeHelper.GetChild(elementByIndex, 0) as UIElement;
                    if (elementByIndex == null)
                    {
                        return null;
                    }
                }
                UIElement elementCell = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(elementByIndex, cellIndex), 0) as UIElement;
                return elementCell;
            }
            catch (Exception ex)
            {
                _log.Error("GetListViewCellControl 出错--" + ex.Message + "\r\n" + ex.StackTrace);
                return null;
            }
        }

        /// <summary>
        /// Sets strModelCheckID from the Tag of a checked "ModelID" radio button. If several are
        /// checked, the last in tree order wins; if none is checked, the previous value stays.
        /// </summary>
        private void GetCheckMoldID(string strSetTag = "")
        {
            List<RadioButton> _lstRadio = FindVisualChildren<RadioButton>(listModelSave, "ModelID");
            try
            {
                foreach (RadioButton c in _lstRadio)
                {
                    if (c.IsChecked.Value)
                    {
                        strModelCheckID = c.Tag.ToString();
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        #endregion


        #region 其他方法模块
        /// <summary>
        /// Loads equipment data with no page argument and binds listIDCheckBox to it. equipList is
        /// replaced, so it no longer holds the single page OpenEquip loaded.
        /// </summary>
        public void CheckGroupEquip()
        {
            DataSet ds = _ts.GetEquipData();
            equipList = DataEquipList(ds);
            listIDCheckBox.DataContext = equipList;
        }

        #region 勾选CheckBox 机台
        private void CBSetGroup_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assigns the box's equipment to the group shown in txtGroupNumC. The Tag is
                // parsed and re-written, which drops leading zeros: "007" becomes "7".
                EquipOperator.UpdateEquipGroup(Convert.ToInt32(((CheckBox)e.Source).Tag.ToString()).ToString(), txtGroupNumC.Content.ToString());
            }
            catch (Exception ex)
            {
                _log.Error("设置分组出错--" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 取消勾选CheckBox 机台
        private void CBSetGroup_Unchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unticking stores an empty group for that equipment, which removes it from its
                // group.
                EquipOperator.UpdateEquipGroup(Convert.ToInt32(((CheckBox)e.Source).Tag.ToString()).ToString(), "");
            }
            catch (Exception ex)
            {
                _log.Error("取消设置分组出错--" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion
      

        #region 获取版本号
        /// <summary>
        /// Returns the executing assembly's four-part version as text, or the empty string if
        /// reading it fails.
        /// </summary>
        public static string GetEdition()
        {
            try
            {
                string version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                return version;
            }
            catch
            {
                return "";
            }

        }
        #endregion

        private void btn_Group_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion


        #region 统一设置传感器J/K
        /// <summary>
        /// In WPF, Checked also fires when IsChecked is set from code, and in that case these
        /// handlers still store the setting and queue commands. Each stores the setting before
        /// sending it.
        /// </summary>
        private void RBSensorTypeJ_Checked(object sender, RoutedEventArgs e)
        {
            if (RBSensorTypeJ.IsChecked == true)
            {
                EquipOperator.UpdateEquipSet(SysSetting.strSetSensorType, "J");
                SetSensorType("J");
            }
        }

        private void RBSensorTypeK_Checked(object sender, RoutedEventArgs e)
        {
            if (RBSensorTypeK.IsChecked == true)
            {
                EquipOperator.UpdateEquipSet(SysSetting.strSetSensorType, "K");
                SetSensorType("K");
            }
        }
        #endregion

        #region 温度单位F /C
        /// <summary>
        /// Order: the setting is stored, the frames are queued, and then SysSetting.SysSetTempUnit
        /// is updated for the rest of the program.
        /// </summary>
        private void RBTempUnitC_Checked(object sender, RoutedEventArgs e)
        {
            if (RBTempUnitC.IsChecked == true)
            {
                EquipOperator.UpdateEquipSet(SysSetting.strSetTempUnit, "C");
                SetTempUnit("C");
                SysSetting.SysSetTempUnit = "C";
            }
        }

        private void RBTempUnitF_Checked(object sender, RoutedEventArgs e)
        {
            if (RBTempUnitF.IsChecked == true)
            {
                EquipOperator.UpdateEquipSet(SysSetting.strSetTempUnit, "F");
                SetTempUnit("F");
                SysSetting.SysSetTempUnit = "F";
            }
        }
        #endregion

        #region 断偶处理
        /// <summary>
        /// Unlike the unit handlers, this queues the command before storing the setting.
        /// SetSensorEnable re-sends the stored unit, which this handler does not change.
        /// </summary>
        private void RBSensorEnableO_Checked(object sender, RoutedEventArgs e)
        {
            if (RBSensorEnableO.IsChecked == true)
            {
                SetSensorEnable("ON");
                EquipOperator.UpdateEquipSet(SysSetting.strSetSensorEnable, "ON");
            }
        }

        private void RBSensorEnableF_Checked(object sender, RoutedEventArgs e)
        {
            if (RBSensorEnableF.IsChecked == true)
            {
                SetSensorEnable("OFF");
                EquipOperator.UpdateEquipSet(SysSetting.strSetSensorEnable, "OFF");
            }
        }
        #endregion

        #region 温度小数

        /// <summary>
        /// Only the ON choice is handled here: it sets SysSetting._SetTempPoint and stores "ON",
        /// but sends no command.
        /// </summary>
        private void RBPointO_Checked(object sender, RoutedEventArgs e)
        {
            if (RBPointO.IsChecked == true)
            {
                SysSetting._SetTempPoint = true;
                EquipOperator.UpdateEquipSet(SysSetting.strSetTempPoint, "ON");
            }
        }
        #endregion
    }
}
