/*
 * Sends the settings stored for the template chosen by strModelCheckID to each controller unit
 * over the serial port, and mirrors each unit's power state into the in-memory list and the
 * database. ExportModel pauses the equipment read loop and locks the template buttons. It then
 * walks the GetModelTypeE rows, sending power or work-mode frames and then one frame for each
 * non-empty parameter, and saves the unit with UpdateEquip. Afterwards it rebinds the current page
 * and runs ExportMoldTimeS for the time-template rows, which uses SetT1 and SetT2 among other
 * helpers. Polling restarts last.
 */
using log4net;
using System;
using System.Data;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using TCS.Common;
using TCS.DataOperate;
using TCS.Model;

namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, System.ComponentModel.INotifyPropertyChanged
    {
        #region 模板检测和导入
        /// <summary>
        /// 编写模板后，导出到设备中
        /// </summary>
        private void ExportModel()
        {
            // Holds the unit address of the row being sent; it is 1-based, because the in-memory
            // list is indexed with iAddrID - 1 and the address is written as two hex digits, so
            // 1 becomes "01" and 26 becomes "1A". Rows whose address is 0 or larger than the list
            // make that index throw, and the outer catch then ends the rest of the batch.
            int iAddrID = 0;
            try
            {
                // Polling is halted before any frame is written and is resumed only by
                // startReadEquipLoop at the very end, after ExportMoldTimeS. The outer catch below
                // does not skip that restart, because the restart sits after the try/catch. An
                // exception thrown by ExportMoldTimeS before its own try does skip it.
                stopReadEquipLoop();
                // Button changes go through Dispatcher.Invoke, which runs the delegate on the
                // window's thread and waits for it to finish. All three template buttons stay
                // disabled until the Invoke after the loop, or the one in the outer catch, turns
                // them back on.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    btnModelBack.IsEnabled = false;
                    btnModelBack.Content = Application.Current.Resources["Loading"].ToString();
                    btnSaveModel.IsEnabled = false;
                    btnExportModel.IsEnabled = false;
                }));
                string strFn = string.Empty;
                // These locals carry one parameter at a time and are reused for every row. Each
                // section assigns its value before using it, so nothing from a previous row or
                // section ends up in a frame.
                int iTempSet = 0, iSoftStartTime = 0, iWaitTime = 0, iWaitPercent = 0, iAlarmTempHigh = 0, iAlarmTempLow = 0, iPIDF = 0, iOutputPercent = 0;
                string strTLine = string.Empty, strTempUnit = string.Empty;
                string strSEV = string.Empty;
                string order = string.Empty;
                // Only the first table of the returned set is read. An empty table skips the loop
                // entirely, and the method goes straight to rebinding the page, restoring the
                // buttons and running the time-template export.
                DataSet ds = EquipOperator.GetModelTypeE(strModelCheckID);
                DataTable dt = ds.Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    // An empty or non-numeric equipID makes Convert.ToInt32 throw FormatException.
                    // This line is outside every inner try, so the outer catch takes it and no
                    // later row is sent.
                    iAddrID = Convert.ToInt32(dr["equipID"].ToString());
                    // The delegate captures iAddrID, and because Invoke waits for it, the label
                    // shows this row's address. For example, unit 3 with language E reads
                    // "Loading3". Any language code other than E or S gets the Chinese text.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        if (SysSetting._SysLanuage == "E")
                        {
                            btnModelBack.Content = "Loading" + iAddrID.ToString();
                        }
                        else if (SysSetting._SysLanuage == "S")
                        {
                            btnModelBack.Content = "Cargando" + iAddrID.ToString();
                        }
                        else
                        {
                            btnModelBack.Content = "正在导入" + iAddrID.ToString();
                        }
                    })); 

                    #region 批量修改全部模板时，需要临时修改机械编号
                    #region 设置实际相关参数
                    // This try covers only the power and work-mode step. An exception here, such
                    // as an out-of-range index in the No Response branches, is logged by the catch
                    // below. The row then still goes on to the parameter sections.
                    try
                    {
                        // A row with an empty state string is skipped whole by the else branch: no
                        // frames are sent and UpdateEquip is not called for it.
                        if (!string.IsNullOrEmpty(dr["equipStateOnOFF"].ToString()))
                        {
                            string equipState = dr["equipStateOnOFF"].ToString();
                            // Each state is matched in its English, Spanish and Chinese spellings.
                            // A string that matches no case reaches default, sends nothing, and
                            // still goes on to the read and the parameter sections.
                            switch (equipState)
                            {
                                case "Open":
                                case "Abierto":
                                case "开机":
                                    {
                                        try
                                        {
                                            // Each frame is preceded by a 20 ms pause. For unit 26
                                            // the text starts "1A" followed by orderOnOFFStateON,
                                            // and the result of CRC.DataCRC is upper-cased before
                                            // it is sent. The on frame and the work-mode-on frame
                                            // have separate try blocks, so a failure in the first
                                            // does not stop the second.
                                            Thread.Sleep(20);
                                            // The list entry takes the localized "Open" text from
                                            // the application resources rather than the row's own
                                            // spelling, so a row saved as "Abierto" shows the
                                            // current language's word afterwards.
                                            _equipAllOCList[iAddrID - 1].equipStateOnOFF = Application.Current.Resources["Open"].ToString();
                                            order = iAddrID.ToString("X2") + SysSetting.orderOnOFFStateON;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderWorkModelON;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "PowerOff":
                                case "Apagado":
                                case "关机":
                                    {
                                        try
                                        {
                                            Thread.Sleep(20);
                                            _equipAllOCList[iAddrID - 1].equipStateOnOFF = Application.Current.Resources["PowerOff"].ToString();
                                            order = iAddrID.ToString("X2") + SysSetting.orderOnOFFStateOFF;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderWorkModelOFF;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                        // continue skips every later parameter and the
                                        // UpdateEquip call at the end of the loop, so the changed
                                        // power state is saved here. A unit that is switched off
                                        // only gets the off and work-mode-off frames.
                                        EquipOperator.UpdateEquip(_equipAllOCList[iAddrID - 1]);
                                        continue;
                                    }
                                // Auto, Manual and Standby send only a work-mode frame. Unlike
                                // Open and PowerOff, they leave equipStateOnOFF in the list
                                // unchanged before the parameter sections follow.
                                case "Auto":
                                case "自动":
                                    {
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderWorkModelAuto;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "Manual":
                                case "手动":
                                    {
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderWorkModelHand;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "Standby":
                                case "待机":
                                    {
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderWorkModelWait;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                    break;
                                // No Response blanks almost every field of the list entry and sets
                                // the current and set temperatures to "0". It then saves the entry
                                // and moves to the next row with continue, so no frame at all goes
                                // to this unit. The Chinese spelling has its own identical case
                                // below instead of sharing this one.
                                case "No Response":
                                case "Sin respuesta":
                                    {
                                        _equipAllOCList[iAddrID - 1].equipID = iAddrID;
                                        _equipAllOCList[iAddrID - 1].equipMode = "";
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempHigh = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempLow = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElec = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElecUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].EquipErrorCode = string.Empty;
                                        // equipGroup is the only field taken from em instead of
                                        // being cleared.
                                        _equipAllOCList[iAddrID - 1].equipGroup = em.equipGroup;
                                        _equipAllOCList[iAddrID - 1].equipMode = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipName = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipNote = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSensorLocation = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSoftStartTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStandbyTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipState = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempCurrent = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempLineType = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempSet = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTrouble = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValve = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValveUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equpPIDF = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercentRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipModeRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStateOnOFF = Application.Current.Resources["NoResponse"].ToString();
                                        EquipOperator.UpdateEquip(_equipAllOCList[iAddrID - 1]);
                                        continue;
                                    }
                                case "无响应":
                                    {
                                        _equipAllOCList[iAddrID - 1].equipID = iAddrID;
                                        _equipAllOCList[iAddrID - 1].equipMode = "";
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempHigh = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempLow = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElec = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElecUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].EquipErrorCode = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipGroup = em.equipGroup;
                                        _equipAllOCList[iAddrID - 1].equipMode = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipName = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipNote = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSensorLocation = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSoftStartTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStandbyTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipState = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempCurrent = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempLineType = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempSet = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTrouble = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValve = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValveUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equpPIDF = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercentRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipModeRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStateOnOFF = Application.Current.Resources["NoResponse"].ToString();
                                        EquipOperator.UpdateEquip(_equipAllOCList[iAddrID - 1]);
                                        continue;
                                    }
                                // Disable first sends the power-off frame, with a 20 ms pause on
                                // each side. It then clears the list entry field by field as the
                                // No Response cases do, saves it, and skips the rest of the row.
                                case "Disable":
                                case "屏蔽":
                                    {
                                        #region 关机指令
                                        try
                                        {
                                            Thread.Sleep(20);
                                            order = iAddrID.ToString("X2") + SysSetting.orderOnOFFStateOFF;
                                            order = CRC.DataCRC(order).ToUpper();
                                            _serialPortCtrl.SendData(order);
                                            Thread.Sleep(20);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            _log.Error("Error-" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                        #endregion
                                        _equipAllOCList[iAddrID - 1].equipID = iAddrID;
                                        _equipAllOCList[iAddrID - 1].equipMode = "";
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempHigh = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipAlarmTempLow = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElec = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipElecUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].EquipErrorCode = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipGroup = em.equipGroup;
                                        _equipAllOCList[iAddrID - 1].equipMode = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipName = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipNote = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSensorLocation = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipSoftStartTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStandbyTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipState = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempCurrent = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempLineType = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTempSet = "0";
                                        _equipAllOCList[iAddrID - 1].equipTempUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipTrouble = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValve = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipValveUnit = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitPercent = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipWaitTime = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equpPIDF = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipPercentRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipModeRemind = string.Empty;
                                        _equipAllOCList[iAddrID - 1].equipStateOnOFF = Application.Current.Resources["NoResponse"].ToString();
                                        EquipOperator.UpdateEquip(_equipAllOCList[iAddrID - 1]);
                                        continue;
                                    }
                                default:
                                    break;
                            }
                            // A 15 ms pause precedes ReceiveData after the state frames. The read
                            // result is not used by this method, so a missing reply does not
                            // change what is sent next.
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                        else
                        {
                            continue;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The log text starts "ExportModel error", unlike the outer catch's
                        // "ExportModel error End", so the two paths can be told apart in the log.
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 输出百分比
                    try
                    {
                        // Each parameter section follows the same steps: skip an empty column,
                        // parse it with Convert.ToInt32, encode it, frame it with the address and
                        // a SysSetting command, send it, then read. Text such as "12.5" throws
                        // FormatException. This section's catch logs it, and the later sections
                        // still run.
                        if (!string.IsNullOrEmpty(dr["equipPercent"].ToString()))
                        {
                            iOutputPercent = Convert.ToInt32(dr["equipPercent"].ToString());
                            Thread.Sleep(20);
                            // When DataX2 returns an empty string, continue leaves this row at
                            // once. The later parameters and the UpdateEquip at the end of the
                            // loop are then skipped for this unit. The same holds for the empty
                            // check in every section below.
                            strFn = DataX2(iOutputPercent.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            // StrToByte converts the encoded text before it is joined to the
                            // address and command. For example, unit 5 gives "05" plus
                            // orderOutputPercent plus the converted data, and CRC.DataCRC then
                            // closes the frame.
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderOutputPercent + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 温度设定值
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipTempSet"].ToString()))
                        {

                            iTempSet = Convert.ToInt32(dr["equipTempSet"].ToString());
                            Thread.Sleep(20);
                            // The set temperature and both alarm limits go through DataX10X2. The
                            // percentage, soft-start, PIDF and fixed-power sections use DataX2, so
                            // a change to one encoder affects only its own group.
                            strFn = DataX10X2(iTempSet.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderSetTemp + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }


                    #endregion

                    #region 软启动
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipSoftStartTime"].ToString()))
                        {
                            iSoftStartTime = Convert.ToInt32(dr["equipSoftStartTime"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX2(iSoftStartTime.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderSoftStart + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 温度单位
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipTempUnit"].ToString()))
                        {
                            // Temperature-unit frames are sent as the stored SysSetting constants,
                            // with no unit address and no CRC.DataCRC call, after only a 2 ms
                            // pause. Any value other than the two degree signs sends nothing but
                            // still triggers the read.
                            strTempUnit = dr["equipTempUnit"].ToString();
                            switch (strTempUnit)
                            {
                                case "℃":
                                    Thread.Sleep(2);
                                    order = SysSetting.orderTempUnitC;
                                    _serialPortCtrl.SendData(order);
                                    break;
                                case "℉":
                                    Thread.Sleep(2);
                                    order = SysSetting.orderTempUnitF;
                                    _serialPortCtrl.SendData(order);
                                    break;
                                default:
                                    break;
                            }
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 温度类型
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipTempLineType"].ToString()))
                        {
                            strTLine = dr["equipTempLineType"].ToString();
                            // Each sensor-type frame is sent twice, 20 ms apart. Like the
                            // temperature unit, it has no address prefix and no CRC call. Letters
                            // other than J and K send nothing.
                            switch (strTLine)
                            {
                                case "J":
                                    Thread.Sleep(2);
                                    order = SysSetting.orderLineTypeJ;
                                    _serialPortCtrl.SendData(order);
                                    Thread.Sleep(20);
                                    _serialPortCtrl.SendData(order);
                                    break;
                                case "K":
                                    Thread.Sleep(2);
                                    order = SysSetting.orderLineTypeK;
                                    _serialPortCtrl.SendData(order);
                                    Thread.Sleep(20);
                                    _serialPortCtrl.SendData(order);
                                    break;
                                default:
                                    break;
                            }
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 温度高警
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipAlarmTempHigh"].ToString()))
                        {

                            iAlarmTempHigh = Convert.ToInt32(dr["equipAlarmTempHigh"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX10X2(iAlarmTempHigh.ToString());
                            // An empty encoding here ends the row. The low alarm, PIDF,
                            // fixed-power and sensor frames are then not sent for this unit, and
                            // it is not saved.
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderAlarmTempH + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }


                    #endregion

                    #region 温度低警
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipAlarmTempLow"].ToString()))
                        {

                            iAlarmTempLow = Convert.ToInt32(dr["equipAlarmTempLow"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX10X2(iAlarmTempLow.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderAlarmTempL + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }


                    #endregion

                    #region PIDF
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equpPIDF"].ToString()))
                        {
                            iPIDF = Convert.ToInt32(dr["equpPIDF"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX2(iPIDF.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderPIDF + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 固定功率时间
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipWaitTime"].ToString()))
                        {
                            // Fixed-power time and fixed-power percentage are two separate frames
                            // with their own commands, and each is sent only when its own column
                            // is filled.
                            iWaitTime = Convert.ToInt32(dr["equipWaitTime"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX2(iWaitTime.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderWaitTime + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 固定功率
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipWaitPercent"].ToString()))
                        {

                            iWaitPercent = Convert.ToInt32(dr["equipWaitPercent"].ToString());
                            Thread.Sleep(20);
                            strFn = DataX2(iWaitPercent.ToString());
                            if (string.IsNullOrEmpty(strFn))
                            {
                                continue;
                            }
                            strFn = StrToByte(strFn);
                            order = iAddrID.ToString("X2") + SysSetting.orderWaitPercent + strFn;
                            order = CRC.DataCRC(order).ToUpper();
                            _serialPortCtrl.SendData(order);
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion

                    #region 感测器接线
                    try
                    {
                        if (!string.IsNullOrEmpty(dr["equipSensorLocation"].ToString()))
                        {
                            strSEV = dr["equipSensorLocation"].ToString();
                            // Sensor frames are addressed and CRC-closed like the numeric
                            // parameters, but are sent without the leading pause. Only exactly
                            // "ON" or "OFF" sends a frame, because the match is case-sensitive.
                            switch (strSEV)
                            {
                                case "ON":
                                    order = iAddrID.ToString("X2") + SysSetting.orderSensorEnableON;
                                    order = CRC.DataCRC(order).ToUpper();
                                    _serialPortCtrl.SendData(order);
                                    break;
                                case "OFF":
                                    order = iAddrID.ToString("X2") + SysSetting.orderSensorEnableOFF;
                                    order = CRC.DataCRC(order).ToUpper();
                                    _serialPortCtrl.SendData(order);
                                    break;
                                default:
                                    break;
                            }
                            Thread.Sleep(15);
                            _serialPortCtrl.ReceiveData();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _log.Error("ExportModel error " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                    #endregion
                    #endregion

                    // Open, Auto, Manual, Standby and unmatched states are saved here; PowerOff,
                    // No Response and Disable were saved earlier. The entry saved holds only the
                    // state step's changes. This method writes none of the sent parameter values
                    // into the list.
                    EquipOperator.UpdateEquip(_equipAllOCList[iAddrID - 1]);
                }
                // The page is rebound from _pageCurrent on the window's thread, so the saved
                // states are shown before the buttons come back.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    BindEquipStateData(_pageCurrent);

                }));
                
                // The buttons are re-enabled here before ExportMoldTimeS runs. That method
                // disables save and export again on each row and restores them when it ends.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    btnModelBack.Content = Application.Current.Resources["Return"].ToString();
                    btnModelBack.IsEnabled = true;
                    btnSaveModel.IsEnabled = true;
                    btnExportModel.IsEnabled = true;
                }));

            }
            catch (Exception ex)
            {
                // This catch is reached when an exception escapes the per-section blocks, for
                // example from a bad equipID, GetModelTypeE, or UpdateEquip at the end of the
                // loop. The remaining rows are not sent and the page is not rebound, but the
                // buttons are restored with a hard-coded label for each language.
                _log.Error("ExportModel error End" + ex.Message + "\r\n" + ex.StackTrace);
                this.Dispatcher.Invoke(new Action(delegate
                {
                    if (SysSetting._SysLanuage == "E")
                    {
                        btnModelBack.Content = "Return";
                    }
                    else if (SysSetting._SysLanuage == "S")
                    {
                        btnModelBack.Content = "Volver";
                    }
                    else
                    {
                        btnModelBack.Content = "返回";
                    }
                    btnModelBack.IsEnabled = true;
                    btnSaveModel.IsEnabled = true;
                    btnExportModel.IsEnabled = true;
                }));
            }

            #region 时间功率
            // The time-template export runs after both the success path and the failure path, and
            // before polling restarts.
            ExportMoldTimeS();
            #endregion
            startReadEquipLoop();
        }

        /// <summary>
        /// 批量设置时间模板
        /// </summary>
        private void ExportMoldTimeS()
        {
            // These two steps sit before the try, so a failure here leaves ExportMoldTimeS and
            // ExportModel by exception, and startReadEquipLoop is not reached.
            var ds = EquipOperator.GetMoldTypeTempS(strModelCheckID);
            var dt = ds.Tables[0];
            int ID = 0;
            string ID16 = string.Empty;
            try
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // A non-numeric equipID throws outside the per-row try, so the bare outer
                    // catch ends the loop for all remaining rows.
                    ID = Convert.ToInt32(dr["equipID"].ToString());
                    // ID16 is the zero-based index in two hex digits, unlike the one-based address
                    // ExportModel writes. ID 1 gives "00" and ID 27 gives "1A". It is the unit
                    // field of every frame built for this row.
                    ID16 = (ID - 1).ToString("X2");
                    // Save and export are disabled again on each row, while btnModelBack is only
                    // relabelled with a T suffix, for example "LoadingT4". German (G) has its own
                    // text here, while any other code outside E and S gets Chinese.
                    this.Dispatcher.Invoke(new Action(delegate
                    {
                        if (SysSetting._SysLanuage == "E")
                        {
                            btnModelBack.Content = "LoadingT" + ID.ToString();
                        }
                        else if (SysSetting._SysLanuage == "S")
                        {
                            btnModelBack.Content = "CargandoT" + ID.ToString();
                        }
                        else if (SysSetting._SysLanuage == "G")
                        {
                            btnModelBack.Content = "LadenT" + ID.ToString();
                        }
                        else
                        {
                            btnModelBack.Content = "正在导入T" + ID.ToString();
                        }
                        btnSaveModel.IsEnabled = false;
                        btnExportModel.IsEnabled = false;
                    }));
                    #region 修改模板中的T数据
                    try
                    {
                        // All nine columns are read as text. A column missing from the table makes
                        // the indexer throw, and the catch below logs it and moves on to the next
                        // row.
                        string modeTime = dr["equipTimeModel"].ToString();//时间功率
                        string strT1 = dr["equipTimeS1Set"].ToString();
                        string strT2 = dr["equipTimeS2Set"].ToString();
                        string strT3 = dr["equipTimeS3Set"].ToString();
                        string strT4 = dr["equipTimeS4Set"].ToString();
                        string OnOFF = dr["equipOnOFF"].ToString();
                        string strSegment = dr["equipSegment"].ToString();//两段，四段
                        string Auto = dr["equipAutoManual"].ToString();//自动，手动
                        string sig = dr["equipValveMold"].ToString();//信号
                        string order = string.Empty;

                        // Disable and power-off build the same frame and differ only in the label
                        // stored in the in-memory list. Disable uses the resource text. Power-off
                        // uses a literal picked by language code C or S, with English for any
                        // other code, including G.
                        switch (OnOFF)
                        {
                            case "屏蔽":
                            case "Disable":
                            case "Inhabilitar":
                                _equipTempSequenceAllOCList[ID - 1].equipOnOFF = Application.Current.Resources["Disable"].ToString();
                                // For ID 3 the text before the CRC is "FE 06 02 02 00 00".
                                // CRC.DataCRC closes it, and the upper-cased result is queued.
                                order = "FE 06 " + ID16 + " 02 00 00";
                                order = CRC.DataCRC(order).ToUpper();
                                if (!string.IsNullOrEmpty(order))
                                {
                                    Thread.Sleep(20);
                                    // The frame is added twice to SysSetting.strSendBufferList
                                    // rather than written to the port here. Nothing is queued when
                                    // CRC.DataCRC returns an empty string.
                                    SysSetting.strSendBufferList.Add(order);
                                    SysSetting.strSendBufferList.Add(order);
                                }
                               
                                break;
                            case "关机":
                            case "PowerOff":
                            case "Stop":
                            case "Apagado":
                                if(SysSetting._SysLanuage == "C")
                                {
                                    _equipTempSequenceAllOCList[ID - 1].equipOnOFF = "关机";
                                }
                                else if(SysSetting._SysLanuage == "S")
                                {
                                    _equipTempSequenceAllOCList[ID - 1].equipOnOFF = "Apagado";
                                }
                                else
                                {
                                    _equipTempSequenceAllOCList[ID - 1].equipOnOFF = "PowerOff";
                                }
                                order = "FE 06 " + ID16 + " 02 00 00";
                                order = CRC.DataCRC(order).ToUpper();
                                if (!string.IsNullOrEmpty(order))
                                {
                                    SysSetting.strSendBufferList.Add(order);
                                    SysSetting.strSendBufferList.Add(order);
                                }
                               
                                break;
                            default:
                                break;
                        }
                      
                        // Unlike in ExportModel, a disabled or powered-off row is not skipped: it
                        // still goes through the mode, segment, valve and T settings below. A
                        // modeTime of "A" or "B" selects the on or off signal mode, and any other
                        // value sends nothing.
                        switch (modeTime)
                        {
                            case "A":
                                SetSignalMoldOnSelect(ID16);
                                Thread.Sleep(20);
                                _serialPortCtrl.ReceiveData();
                                break;
                            case "B":
                                SetSignalMoldOFFSelect(ID16);
                                Thread.Sleep(20);
                                _serialPortCtrl.ReceiveData();
                                break;
                            default: break;
                        }
                        // The segment word is matched in Chinese, Spanish and English. Both
                        // helpers are called with an empty string, and a value matching no case
                        // sends nothing and skips the read.
                        switch (strSegment)
                        {
                            case "四段":
                            case "Cuatro":
                            case "Four":
                                SetFourTimesSend("");
                                Thread.Sleep(20);
                                _serialPortCtrl.ReceiveData();
                                break;
                            case "两段":
                            case "Dos":
                            case "Two":
                                SetTwoTimesSend("");
                                Thread.Sleep(20);
                                _serialPortCtrl.ReceiveData();
                                break;
                            default: break;
                        }
                        // Three words per action map the valve signal to ValveOFF, ValveAuto or
                        // ValveOpen with the zero-based address. The pause before the read is 20
                        // ms for stop and 15 ms for the other two.
                        switch (sig)
                        {
                            case "停止":
                            case "Parar":
                            case "Stop":
                                ValveOFF(ID16);
                                Thread.Sleep(20);
                                _serialPortCtrl.ReceiveData();
                                break;
                            case "自动":
                            case "Auto":
                                ValveAuto(ID16);
                                Thread.Sleep(15);
                                _serialPortCtrl.ReceiveData();
                                break;
                            case "测试":
                            case "Open":
                            case "Test":
                                ValveOpen(ID16);
                                Thread.Sleep(15);
                                _serialPortCtrl.ReceiveData();
                                break;
                            default: break;
                        }
                        // T1 to T4 are sent in order on every row that gets this far, whatever the
                        // earlier switches matched. Each is followed by a 15 ms pause and a read.
                        SetT1(ID16, strT1);
                        Thread.Sleep(15);
                        _serialPortCtrl.ReceiveData();
                        SetT2(ID16, strT2);
                        Thread.Sleep(15);
                        _serialPortCtrl.ReceiveData();
                        SetT3(ID16, strT3);
                        Thread.Sleep(15);
                        _serialPortCtrl.ReceiveData();
                        SetT4(ID16, strT4);
                        Thread.Sleep(15);
                        _serialPortCtrl.ReceiveData();
                    }
                    catch (System.Exception ex)
                    {
                        // A failure inside one row is logged, and the loop moves to the next ID.
                        // The buttons stay disabled until the loop ends.
                        _log.Error("ExportModel Temp error End" + ex.Message + "\r\n" + ex.StackTrace);
                    }

                    #endregion
                }
                this.Dispatcher.Invoke(new Action(delegate
                {
                    btnModelBack.Content = Application.Current.Resources["Return"].ToString();
                    btnModelBack.IsEnabled = true;
                    btnSaveModel.IsEnabled = true;
                    btnExportModel.IsEnabled = true;
                }));

            }
            catch
            {
                // This catch restores the buttons without logging, so a failure that ends the loop
                // leaves no log entry from this method.
                this.Dispatcher.Invoke(new Action(delegate
                {
                    btnModelBack.Content = Application.Current.Resources["Return"].ToString();
                    btnModelBack.IsEnabled = true;
                    btnSaveModel.IsEnabled = true;
                    btnExportModel.IsEnabled = true;
                }));
            }

        }

        /// <summary>
        /// 设置T1
        /// </summary>
        /// <param name="strTime"></param>
        private void SetT1(string straddr, string strTime)
        {
            // SetT1 builds "FE 06 " + straddr + " 03 " + the encoded time; for example, straddr
            // "00" gives "FE 06 00 03 " followed by the converted value. It sends the frame
            // straight to the port after 20 ms, not through strSendBufferList. The empty catch
            // swallows any error, so ExportMoldTimeS carries on with nothing logged.
            try
            {
                string data = string.Empty;
                // strTime is replaced by its DataX10X2 form and then by the StrToByte output. The
                // send is skipped only if CRC.DataCRC yields an empty string.
                strTime = DataX10X2(strTime);
                strTime = StrToByte(strTime);
                data = CRC.DataCRC("FE 06 " + straddr + " 03 " + strTime).ToUpper();
                if (!string.IsNullOrEmpty(data))
                {
                    Thread.Sleep(20);
                    _serialPortCtrl.SendData(data);
                }
            }
            catch { }
        }


        /// <summary>
        /// 设置T2
        /// </summary>
        /// <param name="strTime"></param>
        private void SetT2(string straddr, string strTime)
        {
            // This works the same way as SetT1, but writes " 04 " in the register field instead of
            // " 03 ". The caller pauses and reads the port after it returns, and any exception is
            // swallowed without a log entry.
            try
            {
                string data = string.Empty;
                strTime = DataX10X2(strTime);
                strTime = StrToByte(strTime);
                data = CRC.DataCRC("FE 06 " + straddr + " 04 " + strTime).ToUpper();
                if (!string.IsNullOrEmpty(data))
                {
                    Thread.Sleep(20);
                    _serialPortCtrl.SendData(data);
                }
            }
            catch { }
        }
        #endregion
    }
}
