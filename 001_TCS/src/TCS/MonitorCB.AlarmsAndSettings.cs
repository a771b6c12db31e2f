/*
 * Turns device fault codes into localized alarm entries and drives the extruder's standby and
 * sensor settings. The alarm methods keep one entry per equipment ID in the shared
 * _equipTroubleAllOCList and rebind the fault grid and the fault button colour on the UI thread.
 * The standby methods read stored settings through EquipOperator, format them as two-digit hex and
 * queue CRC-processed frames on SysSetting.strSendBufferListAllOrder. ParamSetInial instead sends
 * its frames straight to the serial port at startup. The remaining methods load settings into the
 * radio buttons and text boxes, or switch the window between its six panels by setting exactly
 * which Grid is visible.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using log4net;
using TCS.Common;
using TCS.Model;
using TCS.DataOperate;
using TCS.BLL;
namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 报警信息
        /// <summary>
        /// Each call overwrites the class-level eTrouble field, and the LINQ lambdas below read
        /// that field when they run. The strTroubleContent argument is not read; the text always
        /// comes from the language tables. Any exception, such as a non-numeric strEquipID, is
        /// caught and logged, so callers never see a failure.
        /// </summary>
        public void AddEquipTroubleNew(string strEquipID, string strTroubleKind, string strTroubleContent = "")
        {
            try
            {

                eTrouble = new TCS.Model.equipTrouble();

                // Convert.ToInt32 throws FormatException on text like "A3", which lands in the
                // catch below. A null string converts to 0.
                eTrouble.EquipID =Convert.ToInt32(strEquipID);
                eTrouble.TroubleKind = strTroubleKind;
                //存在的报警方式变更的更新进来
                if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind != eTrouble.TroubleKind).ToList().Count>0)
                {
                    // Only the first entry for this equipment with a different kind is removed.
                    // For example, if equipment 3 is listed with "0006" and "0007" now arrives,
                    // the "0006" entry goes and the new one is added below, so a changed fault
                    // replaces the old one.
                    _equipTroubleAllOCList.Remove(_equipTroubleAllOCList.First(query => query.EquipID == eTrouble.EquipID && query.TroubleKind != eTrouble.TroubleKind));
                    eTrouble.TroubleKind = strTroubleKind;
                }



                // The language code picks the table: "C" is Chinese, "S" Spanish, "G" German, and
                // any other value uses English. Unknown kinds and "0000" get empty text, but the
                // entry is still stored.
                if (SysSetting._SysLanuage == "C")
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "加热器开路";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "感温线开路";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "感温线短路";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "可控硅损坏";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "保险管开路";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "超低温";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "超高温";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "感温线位置接错";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "感温线接反";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;
                    }
                }
                else if (SysSetting._SysLanuage == "S")
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "Resistencias Abierta";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "Termopar abierto";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "TC corto";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "Triac abierto";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "Fusible abierto";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "Temperatura Baja";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "Temperatura Alta";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "Error en conexion Termopar";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "Termopar Rev";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;
                    }
                }
                else if (SysSetting._SysLanuage == "G")
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "Heizung offen";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "Thermoelement offen";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "TC Short";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "Triac gebrochen";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "Sicherung geöffnet";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "Niedrige Temperatur";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "Hohe Temperatur";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "Fehler bei der Verdrahtung von Thermoelementen";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "Thermoelement Rev";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;
                    }
                }
                else
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "Heater Open";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "Thermocouple Open";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "TC Short";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "Triac Broken";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "Fuse Open";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "Low Temperature";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "High Temperature";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "Thermocouple Wiring Error";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "Thermocouple Rev";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;

                    }
                }
                // The time is stored as text in the current culture's format, not as a DateTime.
                eTrouble.TroubleTime = DateTime.Now.ToString();

                // A repeat of the same equipment and kind leaves the list unchanged and only
                // resets the fault button to light grey (ARGB 255,220,220,220). OpenAlarm is not
                // called again for it.
                if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind == eTrouble.TroubleKind).ToList().Count > 0)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // FaultBtnColor is set through the Dispatcher because these methods may
                        // run off the UI thread, and WPF brushes bound to the UI must be set on
                        // the dispatcher thread.
                        FaultBtnColor = new SolidColorBrush(Color.FromArgb(255, 220, 220, 220));
                    }));
                }
                else
                {
                    if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind == eTrouble.TroubleKind).ToList().Count > 0)
                    {
                        eTrouble.TroubleKind = strTroubleKind;
                    }
                    else
                    {
                        // A new equipment/kind pair is the only path that appends to the list and
                        // calls OpenAlarm. Tracing the example: equipment 3 with "0007" after the
                        // "0006" removal reaches here and turns the button red.
                        _equipTroubleAllOCList.Add(eTrouble);
                        OpenAlarm();
                    }



                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        FaultBtnColor = Brushes.Red;
                    }));



                }

                // The grid is rebound on every call, even for repeats, so the view reflects any
                // removal done above.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // OrderBy is deferred, so the grid gets a query over the live list sorted by
                    // EquipID rather than a snapshot. Reassigning ItemsSource is what makes the
                    // grid re-enumerate it.
                    var ss = _equipTroubleAllOCList.OrderBy((TCS.Model.equipTrouble m) => m.EquipID);
                   
                    EquipTroubleList.ItemsSource = ss;
                }));
            }
            catch (Exception ex)
            {
                // Both log lines are written for any failure in the whole method, including the
                // parse and the dispatcher calls.
                _log.Debug("Trouble Num--Error");
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Works like AddEquipTroubleNew but adds kind "0010". Its language tables cover only "C",
        /// "S" and English, so with "G" set, German falls through to the English texts. It shares
        /// the same list, field and button, so an "0010" entry replaces any other fault for that
        /// equipment.
        /// </summary>
        public void AddEquipTrouble_GlueLeakDetect(string strEquipID, string strTroubleKind, string strTroubleContent = "")
        {
            try
            {

                // The same shared eTrouble field is reused here, so interleaved calls to either
                // alarm method overwrite each other's object.
                eTrouble = new TCS.Model.equipTrouble();

                eTrouble.EquipID = Convert.ToInt32(strEquipID);
                eTrouble.TroubleKind = strTroubleKind;
                //存在的报警方式变更的更新进来
                if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind != eTrouble.TroubleKind).ToList().Count > 0)
                {
                    _equipTroubleAllOCList.Remove(_equipTroubleAllOCList.First(query => query.EquipID == eTrouble.EquipID && query.TroubleKind != eTrouble.TroubleKind));
                    eTrouble.TroubleKind = strTroubleKind;
                }



                if (SysSetting._SysLanuage == "C")
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "加热器开路";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "感温线开路";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "感温线短路";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "可控硅损坏";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "保险管开路";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "超低温";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "超高温";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "感温线位置接错";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "感温线接反";
                            break;
                        // "0010" is the extra kind this method handles; AddEquipTroubleNew maps it
                        // to empty text through its default case.
                        case "0010":
                            eTrouble.TroubleContent = "疑似漏胶";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;
                    }
                }
                else if (SysSetting._SysLanuage == "S")
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "Resistencias Abierta";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "Termopar abierto";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "TC corto";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "Triac abierto";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "Fusible abierto";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "Temperatura Baja";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "Temperatura Alta";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "Error en conexion Termopar";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "Termopar Rev";
                            break;
                        case "0010":
                            // The Spanish table uses the English text for "0010".
                            eTrouble.TroubleContent = "Glue Leak";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;
                    }
                }
                else
                {
                    switch (strTroubleKind)
                    {
                        case "0000":
                            eTrouble.TroubleContent = "";
                            break;
                        case "0001":
                            eTrouble.TroubleContent = "Heater Open";
                            break;
                        case "0002":
                            eTrouble.TroubleContent = "Thermocouple Open";
                            break;
                        case "0003":
                            eTrouble.TroubleContent = "TC Short";
                            break;
                        case "0004":
                            eTrouble.TroubleContent = "Triac Broken";
                            break;
                        case "0005":
                            eTrouble.TroubleContent = "Fuse Open";
                            break;
                        case "0006":
                            eTrouble.TroubleContent = "Low Temperature";
                            break;
                        case "0007":
                            eTrouble.TroubleContent = "High Temperature";
                            break;
                        case "0008":
                            eTrouble.TroubleContent = "Thermocouple Wiring Error";
                            break;
                        case "0009":
                            eTrouble.TroubleContent = "Thermocouple Rev";
                            break;
                        case "0010":
                            eTrouble.TroubleContent = "Glue Leak";
                            break;
                        default:
                            eTrouble.TroubleContent = "";
                            break;

                    }
                }
                eTrouble.TroubleTime = DateTime.Now.ToString();

                // Same repeat rule as in AddEquipTroubleNew: a matching equipment and kind only
                // greys the button.
                if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind == eTrouble.TroubleKind).ToList().Count > 0)
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        FaultBtnColor = new SolidColorBrush(Color.FromArgb(255, 220, 220, 220));
                    }));
                }
                else
                {
                    if (_equipTroubleAllOCList.Where(query => query.EquipID == eTrouble.EquipID && query.TroubleKind == eTrouble.TroubleKind).ToList().Count > 0)
                    {
                        eTrouble.TroubleKind = strTroubleKind;
                    }
                    else
                    {
                        _equipTroubleAllOCList.Add(eTrouble);
                        OpenAlarm();
                    }



                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        FaultBtnColor = Brushes.Red;
                    }));



                }

                // The grid is rebound on every call so it always shows the list sorted by EquipID.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    var ss = _equipTroubleAllOCList.OrderBy((TCS.Model.equipTrouble m) => m.EquipID);

                    EquipTroubleList.ItemsSource = ss;
                }));
            }
            catch (Exception ex)
            {
                _log.Debug("Trouble Num--Error");
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 保存挤出机的当前组号
        /// </summary>
        private void SaveGroupNum()
        {
            // The EquipConfig object only carries the string; the value saved is the label's
            // Content as text. A null Content throws NullReferenceException, which is caught and
            // logged, and nothing is saved.
            TCS.Model.EquipConfig tempInfo = new TCS.Model.EquipConfig();
            try
            {
                // The Content is saved as displayed, with no check that it is numeric.
                tempInfo.EquipConfigValue = this.txtGroupNum.Content.ToString();
                TCS.DataOperate.EquipOperator.UpdateEquipGroupNum(tempInfo.EquipConfigValue);
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 待机参数设置
        /// <summary>
        /// 设置待机参数
        /// </summary>
        private void WaitEquip()
        {
            // The order is fixed: percent frames first, then time frames, then the command frames.
            // Each value goes through ToString("X2") before StrToByte. For example, a stored
            // percent of 30 gives "1E", and a wait time of 10 gives "0A". Values above 255 yield
            // three or more hex digits, such as 300 giving "12C".
            try
            {
                int rate02 = 0;
                rate02 =Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent));
                // On _IsFlankPro setups the percent read on the line above is discarded and
                // replaced by the strSetStandbyPercent02 value. A non-numeric stored value throws
                // and skips everything after it.
                if (SysSetting._IsFlankPro)
                {
                    //new ry2
                    rate02 = Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent02));
                    
                }
                SetStandbyPercentFun(StrToByte(rate02.ToString("X2")));

                //time
                int timeValue = 0;
                // Convert.ToInt32 on an empty string throws FormatException, which ends the method
                // through the catch with only the percent frames queued.
                timeValue =Convert.ToInt32(TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetWaitTime));
                SetStandbyTime(StrToByte(timeValue.ToString("X2")));
                //发送的数据
                string strTemp = string.Empty;
                string strSendData = string.Empty;

                // The percent and time frames above have already been queued when this check runs.
                // A closed port only stops the two command frames that follow.
                if (_serialPortCtrl._Com.IsOpen == false)
                {
                    return;
                }

                //先发送待机指令
                strSendData = "FE 06 FF 02 00 00";
                // The fixed frame text goes through CRC.DataCRC and is upper-cased before queuing,
                // so the queue holds the processed strings.
                strSendData = CRC.DataCRC(strSendData).ToUpper();
                // The existing comment says this frame goes first; it is added once, ahead of the
                // next frame, so queue order carries that sequence.
                SysSetting.strSendBufferListAllOrder.Add(strSendData);

                //发送 

                strSendData = "00 06 00 01 00 03";
                strSendData = CRC.DataCRC(strSendData).ToUpper();
                // The second frame is queued twice in a row, the same double-send pattern the
                // setter methods use.
                if (!string.IsNullOrEmpty(strSendData))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                }
            }
            catch (Exception ex)//待机参数独立 方法错误也只报统计
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }

        }
        /// <summary>
        /// 设置待机百分比
        /// </summary>
        public void SetStandbyPercentFun(string strTemp)
        {
            // strTemp is appended unchanged after the fixed prefix, so the caller must supply it
            // already formatted, as WaitEquip does through StrToByte. A non-empty result is queued
            // twice.
            try
            {
                //发送的数据
                string strSendData = string.Empty;

                //发送 
                strSendData = "00 06 00 0B "+ strTemp;
                strSendData = CRC.DataCRC(strSendData).ToUpper();
                if (!string.IsNullOrEmpty(strSendData))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetStandbyPercent"+ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// Same as SetStandbyPercentFun except that the frame's leading byte is "01" instead of
        /// "00". It logs under the same "SetStandbyPercent" prefix, so log lines do not show which
        /// of the two failed.
        /// </summary>
        public void SetStandbyPercentFunOne(string strTemp)
        {
            try
            {
                //发送的数据
                string strSendData = string.Empty;

                //发送 
                strSendData = "01 06 00 0B " + strTemp;
                strSendData = CRC.DataCRC(strSendData).ToUpper();
                if (!string.IsNullOrEmpty(strSendData))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetStandbyPercent" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置待机时间
        /// </summary>
        public void SetStandbyTime(string strTemp)
        {
            // Builds "00 06 00 0A " plus the caller's formatted value, runs it through CRC.DataCRC
            // and queues it twice. WaitEquip and ParamValueBind both call it with the wait time
            // converted by X2 and StrToByte.
            try
            {
                ////待机等待时间

                ////发送的数据
                string strSendData = string.Empty;

                ////发送 
                strSendData = "00 06 00 0A "+strTemp;
                strSendData = CRC.DataCRC(strSendData).ToUpper();
                if (!string.IsNullOrEmpty(strSendData))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                    SysSetting.strSendBufferListAllOrder.Add(strSendData);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetWaitTime" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region 右侧参数按钮设置
        /// <summary>
        /// 设置 打开参数设置界面
        /// </summary>
        private void ParamSet()
        {
            // Shows GridParamSet and collapses the other five panels; the panel methods below all
            // follow this pattern with a different visible Grid.
            try
            {
                GridContent.Visibility = System.Windows.Visibility.Collapsed;
                GridParamSet.Visibility = System.Windows.Visibility.Visible;
                GridGroup.Visibility = System.Windows.Visibility.Collapsed;
                GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
                GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;
                GridCurve.Visibility = System.Windows.Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                _log.Error("打开参数设置 出错-" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 设置参数值绑定 并选中
        /// </summary>
        private void ParamValueBind()
        {
            // Each setting has its own try with an empty catch, so a bad or missing value for one
            // skips only that setting. The outer catch swallows anything else silently. Unlike
            // ParamSetInial, most sections here only update the UI and SysSetting, but the
            // sensor-enable and wait-time sections also produce device output.
            try
            {
                string strEquipConfigValue = string.Empty;
                #region 设置传感器类型

                // Any non-empty value other than "J" selects K; an empty value leaves both radio
                // buttons as they are.
                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetSensorType);
                    if (!string.IsNullOrEmpty(strEquipConfigValue))
                    {
                        if (strEquipConfigValue == "J")
                        {
                            this.RBSensorTypeJ.IsChecked = true;
                        }
                        else
                        {
                            this.RBSensorTypeK.IsChecked = true;
                        }
                    }
                }
                catch { }
                #endregion

                #region 设置感温线温度单位

                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetTempUnit);
                    if (!string.IsNullOrEmpty(strEquipConfigValue))
                    {
                        // "C" selects Celsius and any other non-empty value selects Fahrenheit.
                        // SysSetting.SysSetTempUnit is updated too, so later code sees the same
                        // unit as the radio buttons.
                        if (strEquipConfigValue == "C")
                        {
                            this.RBTempUnitC.IsChecked = true;
                            SysSetting.SysSetTempUnit = "C";
                        }
                        else
                        {
                            this.RBTempUnitF.IsChecked = true;
                            SysSetting.SysSetTempUnit = "F";
                        }
                    }
                }
                catch { }
                #endregion

                #region 传感器断点检测设置
                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetSensorEnable);
                    if (!string.IsNullOrEmpty(strEquipConfigValue))
                    {
                        // Besides checking the radio button, this calls SetSensorEnable, so
                        // binding the settings also pushes the sensor-enable state out.
                        if (strEquipConfigValue == "ON")
                        {
                            this.RBSensorEnableO.IsChecked = true;
                            SetSensorEnable("ON");
                        }
                        else
                        {
                            this.RBSensorEnableF.IsChecked = true;
                            SetSensorEnable("OFF");
                        }
                    }
                }
                catch { }

                #endregion

                #region 待机设备使能 待机时间
                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetEquipEnable);
                    if (!string.IsNullOrEmpty(strEquipConfigValue))
                    {
                        // bSetEquipEnable mirrors the stored "ON"/other value. Empty leaves both
                        // the flag and the buttons unchanged.
                        if (strEquipConfigValue == "ON")
                        {
                            this.RBEquipEnableO.IsChecked = true;
                            SysSetting.bSetEquipEnable = true;
                        }
                        else
                        {
                            this.RBEquipEnableF.IsChecked = true;
                            SysSetting.bSetEquipEnable = false;
                        }
                    }
                }
                catch { }
                #endregion

                #region 徽雀保存 时间序列

                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetTimeSequence);
                    if (!string.IsNullOrEmpty(strEquipConfigValue))
                    {
                        // Only the radio buttons change here; no SysSetting flag is set for the
                        // time sequence.
                        if (strEquipConfigValue == "ON")
                        {

                            this.RBTimeSequenceO.IsChecked = true;
                        }
                        else
                        {
                            this.RBTimeSequenceF.IsChecked = true;
                        }
                    }

                }
                catch { }
                #endregion

                #region 待机时间
                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetWaitTime);
                    // The three text boxes below take the stored strings as-is, including empty or
                    // non-numeric text.
                    this.SetWaitTime.Text = strEquipConfigValue;
                }
                catch { }
                #endregion

                #region 待机百分比

                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent);
                    this.SetStandbyPercent.Text = strEquipConfigValue;
                }
                catch { }

                #endregion


                #region 软启动时间

                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetSoftStartTime);
                    SetSoftStartTime.Text = strEquipConfigValue;

                }
                catch { }
                #endregion

                #region 待机使能时间
                try
                {
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetEquipEnableTime);
                    // StandbyTimeEnable receives the raw stored string, with no numeric check.
                    StandbyTimeEnable = strEquipConfigValue;

                }
                catch { }
                #endregion

                #region 待机
                try
                {
                    // The wait time is read a second time so it can be sent. For example, "15"
                    // parses to 15, formats as "0F", and is queued through SetStandbyTime.
                    strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetWaitTime);
                    // Non-numeric or empty text throws here and skips both the send and the
                    // strSetWaitTime update. A null value converts to 0 and sends "00".
                    int dataInt = Convert.ToInt32(strEquipConfigValue);
                    SetStandbyTime(StrToByte(dataInt.ToString("X2")));
                    // strSetWaitTime keeps the parsed number in decimal, so "015" is stored as
                    // "15".
                    strSetWaitTime = dataInt.ToString();

                }
                catch { }
                #endregion
            }
            catch
            { }
        }

        /// <summary>
        /// Sends the stored settings straight through _serialPortCtrl.SendData, bypassing the
        /// queue. Each frame goes twice, with 20 ms sleeps that block the calling thread about 40
        /// ms per setting. One try covers the whole method, so an exception in an early section
        /// skips every later one.
        /// </summary>
        private void ParamSetInial()
        {
            try
            {
                //启动的时候，先发送设置配置值，然后显示的时候，再由OPC更新此值

                string strTempValue = string.Empty;
                string setOrder = string.Empty;
                


                #region 传感器类型
                // An empty stored value skips the section entirely, so nothing is sent for that
                // setting.
                strTempValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetSensorType);
                if (!string.IsNullOrEmpty(strTempValue))
                {
                    if (strTempValue == "J")
                    {
                        this.RBSensorTypeJ.IsChecked = true;
                        setOrder = SysSetting.orderLineTypeJ;
                    }
                    else
                    {
                        this.RBSensorTypeK.IsChecked = true;
                        setOrder = SysSetting.orderLineTypeK;
                    }
                    // The sensor-type and temperature-unit orders are sent as stored in
                    // SysSetting, without the CRC.DataCRC step used for sensor enable below.
                    Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder); Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder);
                }
                #endregion
                #region 温度单位
                // This section sets SysSetting.SysSetTempUnit but not the Celsius/Fahrenheit radio
                // buttons; ParamValueBind handles those.
                strTempValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetTempUnit);
                if (!string.IsNullOrEmpty(strTempValue))
                {
                    if (strTempValue == "C")
                    {
                        setOrder = SysSetting.orderTempUnitC;
                        SysSetting.SysSetTempUnit = "C";
                    }
                    else
                    {
                        setOrder = SysSetting.orderTempUnitF;
                        SysSetting.SysSetTempUnit = "F";
                    }
                    Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder); Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder);
                }
               #endregion

               #region 断线检测
                strTempValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetSensorEnable);
                if (!string.IsNullOrEmpty(strTempValue))
                {
                    if (strTempValue == "ON")
                    {
                        this.RBSensorEnableO.IsChecked = true;
                        setOrder = SysSetting.orderSensorEnableON;
                    }
                    else
                    {
                        this.RBSensorEnableF.IsChecked = true;
                        setOrder = SysSetting.orderSensorEnableOFF;
                    }
                    // Unlike the two orders above, the sensor-enable order gets "00" prepended and
                    // goes through CRC.DataCRC before sending.
                    setOrder = CRC.DataCRC("00" + setOrder).ToUpper();
                    Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder); Thread.Sleep(20);
                    _serialPortCtrl.SendData(setOrder);
                }

                #endregion

                #region 待机
                strTempValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetEquipEnable);
                if (!string.IsNullOrEmpty(strTempValue))
                {
                    if (strTempValue == "ON")
                    {
                        this.RBEquipEnableO.IsChecked = true;
                        // _isMoldStandByEnable and SysSetting.bSetEquipEnable are set together so
                        // both stay in step with the radio buttons.
                        _isMoldStandByEnable = true;

                        SysSetting.bSetEquipEnable = true;


                    }
                    else
                    {
                        this.RBEquipEnableF.IsChecked = true;
                        _isMoldStandByEnable = false;

                        SysSetting.bSetEquipEnable = false;
                    }
                    _MoldStandByEnableTime = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetEquipEnableTime);


                    this.SetEquipEnableTime.Text = _MoldStandByEnableTime;//当选中项变化,更新文本框中显示的待机时间，重启的时候用

                    // DataX2 and StrToByte turn the stored enable time into the form
                    // SetEquipEnableTimeFunc expects.
                    string timeEnable = DataX2(_MoldStandByEnableTime);
                    // An empty conversion ends the method here; since this is the last section,
                    // nothing else is skipped.
                    if (string.IsNullOrEmpty(timeEnable)) return;
                    timeEnable = StrToByte(timeEnable);
                    SetEquipEnableTimeFunc(timeEnable);

                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged; no retry is made, so any setting
                // after the failing one is never sent.
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only the exact value "ON" turns the one-decimal temperature display on. Null, empty or
        /// any other text turns it off and checks RBPointF.
        /// </summary>
        private void GetTempPoint()
        {
            //温度一位小数设置
            string strEquipConfigValue = string.Empty;
            strEquipConfigValue = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetTempPoint);
            if (strEquipConfigValue == "ON")
            {
                SysSetting._SetTempPoint = true;
                this.RBPointO.IsChecked = true;
            }
            else
            {
                SysSetting._SetTempPoint = false;
                this.RBPointF.IsChecked = true;
            }
        }

        /// <summary>
        /// Each value is stored in its SysSetting static field before being shown, so other code
        /// reads the same strings as the boxes. The mapping is strSetWaitTime01 to SetWaitTime02,
        /// strSetStandbyPercent01 to SetRate02, and strSetStandbyPercent02 to SetStandbyPercent02.
        /// </summary>
        private void GetStandby02()
        {
            //new add standby 
            SysSetting.strSetWaitTime01Value = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetWaitTime01);
            SetWaitTime02.Text = SysSetting.strSetWaitTime01Value;

            SysSetting.strSetStandbyPercent01Value = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent01);
            SetRate02.Text = SysSetting.strSetStandbyPercent01Value;


            //new ry2的待机百分比
            SysSetting.strSetStandbyPercent02Value = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent02);
            // The strSetStandbyPercent02 value stored here is the same setting WaitEquip reads on
            // _IsFlankPro setups.
            SetStandbyPercent02.Text = SysSetting.strSetStandbyPercent02Value;
        }

        /// <summary>
        /// The glue-detect threshold falls back to 0 when the stored value is empty or not an
        /// integer. For example, "12" gives 12 and "abc" gives 0. The text box is filled after the
        /// try, so it always shows the value actually in use.
        /// </summary>
        private void GetGlueDetectValue()
        {
            try
            {
                string tempInfo = string.Empty;
                tempInfo = TCS.DataOperate.EquipOperator.GetEquipSet(SysSetting.strSetGlueDetectAlarmData);
                if (string.IsNullOrEmpty(tempInfo))
                {
                    SysSetting.ISetGlueDetectAlarmData = 0;
                }
                else {
                    SysSetting.ISetGlueDetectAlarmData =Convert.ToInt32(tempInfo);
                }
            }
            catch
            {
                // Convert.ToInt32 throws FormatException for text like "abc" and OverflowException
                // for values beyond Int32 range; both reset the threshold to 0.
                SysSetting.ISetGlueDetectAlarmData = 0;
            }
            SetGlueDetectAlarmData.Text = SysSetting.ISetGlueDetectAlarmData.ToString();
        }


        /// <summary>
        /// 设置通讯参数
        /// </summary>
        private void ComSet()
        {
            // All six panels are collapsed here, so no Grid is left visible. The port name and
            // baud rate are read into locals.
            this.GridContent.Visibility = System.Windows.Visibility.Collapsed;
            this.GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
            this.GridGroup.Visibility = System.Windows.Visibility.Collapsed;
            this.GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
          
            this.GridCurve.Visibility = System.Windows.Visibility.Collapsed;
            this.GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;
            string port_str = string.Empty;
            int baudRate;
            TCS.DataOperate.EquipOperator.GetComPort(out port_str,out baudRate);
        }
   
        /// <summary>
        /// 显示主监控
        /// </summary>
        private void BackMonitor()
        {
            // Returns to the main monitor by making GridContent the only visible panel.
            this.GridContent.Visibility = System.Windows.Visibility.Visible;
            this.GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
            this.GridGroup.Visibility = System.Windows.Visibility.Collapsed;
            this.GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
            this.GridCurve.Visibility = System.Windows.Visibility.Collapsed;
            this.GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// When SysSetting._IsPwdTempMoldSet is set, the panel switch waits for the password
        /// dialog. Otherwise it switches directly.
        /// </summary>
        private void ShowModelCheck()
        {
            //在页面右侧 点击 查模 按钮后，进行密码验证，通过则：

            if (SysSetting._IsPwdTempMoldSet)
            {
                // ShowDialog blocks until the dialog closes, so bReset is read only after it
                // closes.
                EnterPwd pwd = new EnterPwd();
                pwd.ShowDialog();

                // The class field bReset decides the outcome. If it is false when the dialog
                // closes, the current panel stays as it was.
                if (bReset)
                {
                    this.GridContent.Visibility = System.Windows.Visibility.Collapsed;
                    this.GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
                    this.GridGroup.Visibility = System.Windows.Visibility.Collapsed;
                    this.GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
                    this.GridCurve.Visibility = System.Windows.Visibility.Collapsed;
                    this.GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else
            {

                // With no password required, the same six visibility settings are applied
                // directly.
                this.GridContent.Visibility = System.Windows.Visibility.Collapsed;
                this.GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
                this.GridGroup.Visibility = System.Windows.Visibility.Collapsed;
                this.GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
                this.GridCurve.Visibility = System.Windows.Visibility.Collapsed;
                this.GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Visible;
            }

        }
        /// <summary>
        /// Makes GridCurve the only visible panel, using the same pattern as ParamSet and
        /// BackMonitor.
        /// </summary>
        private void ShowCurve()
        {
            this.GridContent.Visibility = System.Windows.Visibility.Collapsed;
            this.GridParamSet.Visibility = System.Windows.Visibility.Collapsed;
            this.GridGroup.Visibility = System.Windows.Visibility.Collapsed;
            this.GridTrouble.Visibility = System.Windows.Visibility.Collapsed;
            this.GridCurve.Visibility = System.Windows.Visibility.Visible;
            this.GridModelSaveOrCheck.Visibility = System.Windows.Visibility.Collapsed;

        }
        #endregion
    }
}
