/*
 * Decodes one space-separated hex reply frame from a controller channel into the matching entry of
 * _equipAllOCList, then acts on what it decoded. translateDataBindModel first checks that the
 * frame is not empty and passes the CRC check. It then picks the channel from the first token. For
 * a powered-off state it blanks the channel. For the open state it fills in mode, fault,
 * temperatures, percent and settings, and raises fault alarms, off-set-point reports and a
 * glue-leak alarm built from a per-channel percent history. Working values such as em, iequipNo
 * and the str* codes are class members, not locals, so each call overwrites them and they keep the
 * last frame's values. When the set-to-current gap has closed on every channel, TempLinageOn adds
 * a fixed command frame twice to SysSetting.strSendBufferList, and TempLinageOff adds the matching
 * off frame.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Odbc;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;


using System.Windows.Media.Animation;
using TCS.BLL;
using TCS.Common;
using TCS.DataAccess;
using TCS.Model;

namespace TCS
{
    public partial class MonitorCB : System.Windows.Window, INotifyPropertyChanged
    {



        #region 协议转换



        /// <summary>
        /// 协议转换
        /// </summary>
        /// <param name="strReceive">需要转换的数据</param>
        public int translateDataBindModel(String strReceive)
        {
            // Result codes: 90 for an empty frame, 9 for a CRC mismatch, 0 after a powered-off or
            // unknown on/off word, and 2 when an exception reaches the outer catch. A null
            // argument fails at Trim and so also gives 2. The code 4 is returned after a fully
            // decoded 37-token frame. It is also returned for a frame that passed the CRC check
            // but has a different token count.
            try
            {
                if (string.IsNullOrEmpty(strReceive.Trim()))
                {
                    return 90;//接收到的为空

                }
                else if (CRC.CRCCalc(strReceive.Trim()) != "00 00")
                {
                    // CRCCalc runs over the whole trimmed frame as received, and only a "00 00"
                    // result counts as valid. On this path nothing in the channel list is touched,
                    // not even NoReponseNum.
                    return 9;//isCRC ERROR
                }



                // The split is on single spaces, so two adjacent spaces create an empty token and
                // the count no longer matches 37. Decoding is then skipped, but the Japan-mode gap
                // check at the end still runs. The switches below compare tokens as exact
                // two-character text, so case matters.
                string[] strBuffer = strReceive.Trim().Split(' ');

                if (strBuffer.Length == 37)
                {

                    // The first token is the channel number in hex, and channel n lives at index
                    // n-1, so "01" maps to index 0. A first token of "00" gives index -1, which is
                    // out of range and throws, so the call returns 2.
                    em.equipID = Convert.ToDecimal(Common.Common.GetHexToValue(strBuffer[0].ToString()));

                     iequipNo = Convert.ToInt32(em.equipID) - 1;
                    // NoReponseNum and equipMsg are updated before the on/off word is examined, so
                    // a frame that reports power-off still counts as an answer and is stored raw.
                    _equipAllOCList[iequipNo].NoReponseNum = 0;
                    _equipAllOCList[iequipNo].equipMsg = strReceive.Trim();

                    // Tokens 29 and 30 are joined as text to form the on/off word; for example,
                    // "00" and "01" become "0001".
                    strOnState = strBuffer[29].ToString() + strBuffer[30].ToString();

                    switch (strOnState)
                    {
                        //onOFF 机台开关状态Case
                        case "0000":
                            // Powered-off path: every display field is blanked and both
                            // temperatures become "0", then the method returns 0. Mode, fault,
                            // leak detection, the field parsing and the Japan-mode gap check below
                            // therefore do not run for this frame. equipGroup is copied from em,
                            // which this method never sets.
                            _equipAllOCList[iequipNo].equipID = em.equipID;
                            // Without _IsValriVexPro, a channel already marked Disable keeps that
                            // label instead of being overwritten with PowerOff. The label
                            // comparison ignores case.
                            if (!Common.SysSetting._IsValriVexPro)
                            {
                                if (_equipAllOCList[iequipNo].equipStateOnOFF.ToUpper() == System.Windows.Application.Current.Resources["Disable"].ToString().ToUpper())
                                {
                                    _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["Disable"].ToString();
                                }
                                else
                                {
                                    _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["PowerOff"].ToString();
                                }
                            }
                            else
                            {
                                _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["PowerOff"].ToString();
                            }
                            _equipAllOCList[iequipNo].equipAlarmTempHigh = string.Empty;
                            _equipAllOCList[iequipNo].equipAlarmTempLow = string.Empty;
                            _equipAllOCList[iequipNo].equipElec = string.Empty;
                            _equipAllOCList[iequipNo].equipElecUnit = string.Empty;
                            _equipAllOCList[iequipNo].EquipErrorCode = string.Empty;
                            _equipAllOCList[iequipNo].equipGroup = em.equipGroup;
                            _equipAllOCList[iequipNo].equipMode = string.Empty;
                            _equipAllOCList[iequipNo].equipName = string.Empty;
                            _equipAllOCList[iequipNo].equipNote = string.Empty;
                            _equipAllOCList[iequipNo].equipPercent = string.Empty;
                            _equipAllOCList[iequipNo].equipSensorLocation = string.Empty;
                            _equipAllOCList[iequipNo].equipSoftStartTime = string.Empty;
                            _equipAllOCList[iequipNo].equipStandbyTime = string.Empty;
                            _equipAllOCList[iequipNo].equipState = string.Empty;
                            // The temperatures are reset to "0" rather than an empty string, so
                            // they still parse as numbers if they are read before the channel
                            // reports again.
                            _equipAllOCList[iequipNo].equipTempCurrent = "0";
                            _equipAllOCList[iequipNo].equipTempLineType = string.Empty;
                            _equipAllOCList[iequipNo].equipTempSet = "0";
                            _equipAllOCList[iequipNo].equipTempUnit = string.Empty;
                            _equipAllOCList[iequipNo].equipTrouble = string.Empty;
                            _equipAllOCList[iequipNo].equipValve = string.Empty;
                            _equipAllOCList[iequipNo].equipValveUnit = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitPercent = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitTime = string.Empty;
                            _equipAllOCList[iequipNo].equpPIDF = string.Empty;
                            //Add For Ready
                            _equipAllOCList[iequipNo].equipPercentRemind = string.Empty;
                            // equipTempSetSubCurrent is not cleared on this path, so a powered-off
                            // channel keeps its last gap and that gap still takes part in the
                            // Japan-mode check when other channels report.
                            _equipAllOCList[iequipNo].equipModeRemind = string.Empty;
                            return 0;
                        // "0001" is the only on/off word that continues decoding. It labels the
                        // channel Open, and the break leads on to the field parsing below.
                        case "0001":
                            _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["Open"].ToString();

                            break;

                        default:
                            // Any on/off word other than "0000" or "0001" is treated as powered
                            // off, with the same blanking. Unlike the "0000" case, it overwrites
                            // an existing Disable label with PowerOff whatever _IsValriVexPro
                            // holds.
                            _equipAllOCList[iequipNo].equipID = em.equipID;
                            _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["PowerOff"].ToString();
                            _equipAllOCList[iequipNo].equipAlarmTempHigh = string.Empty;
                            _equipAllOCList[iequipNo].equipAlarmTempLow = string.Empty;
                            _equipAllOCList[iequipNo].equipElec = string.Empty;
                            _equipAllOCList[iequipNo].equipElecUnit = string.Empty;
                            _equipAllOCList[iequipNo].EquipErrorCode = string.Empty;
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
                            _equipAllOCList[iequipNo].equipTempLineType = string.Empty;
                            _equipAllOCList[iequipNo].equipTempSet = "0";
                            _equipAllOCList[iequipNo].equipTempUnit = string.Empty;
                            _equipAllOCList[iequipNo].equipTrouble = string.Empty;
                            _equipAllOCList[iequipNo].equipValve = string.Empty;
                            _equipAllOCList[iequipNo].equipValveUnit = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitPercent = string.Empty;
                            _equipAllOCList[iequipNo].equipWaitTime = string.Empty;
                            _equipAllOCList[iequipNo].equpPIDF = string.Empty;
                            //Add For Ready
                            _equipAllOCList[iequipNo].equipPercentRemind = string.Empty;
                            _equipAllOCList[iequipNo].equipModeRemind = string.Empty;
                            return 0;
                    }

                    // Token 32 is the work mode, kept in strWorkModel for the alarm check below. A
                    // code not listed here leaves equipMode at whatever the previous frame set.
                    strWorkModel = strBuffer[32].ToString();

                    switch (strWorkModel)
                    {
                        // mode 工作模式
                        case "00":
                            _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Open"].ToString();

                            break;
                        case "01":
                            _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Auto"].ToString();

                            break;
                        case "02":
                            _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Manual"].ToString();

                            break;
                        case "03":
                            // Mode 03 shows as Safety only when both _IsFlankPro and isStandby01
                            // are set; otherwise it shows as Standby.
                            if (_IsFlankPro && isStandby01)
                            {
                                _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Safety"].ToString();
                            }
                            else
                            {
                                _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Standby"].ToString();
                            }
                            break;
                        case "04":
                            _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["PowerOff"].ToString();

                            break;
                        case "05":
                            _equipAllOCList[iequipNo].equipMode = System.Windows.Application.Current.Resources["Calibrate"].ToString();

                            break;

                        default:

                            break;
                    }

                    //Add Error Show
                    strErrorCode = strBuffer[33].ToString() + strBuffer[34].ToString();
                    // Tokens 33 and 34 form the error word. "0000" clears both the code and the
                    // fault label. Any other value is stored verbatim as EquipErrorCode, and the
                    // channel is labelled Fault.
                    if (strErrorCode == "0000")
                    {
                        _equipAllOCList[iequipNo].EquipErrorCode = "";
                        _equipAllOCList[iequipNo].equipTrouble = "";
                    }
                    else
                    {
                        _equipAllOCList[iequipNo].EquipErrorCode = strErrorCode;
                        _equipAllOCList[iequipNo].equipTrouble = System.Windows.Application.Current.Resources["Fault"].ToString();
                        //记录报警数据
                        strPreError = strErrorCode;
                        // The alarm path runs on every frame that carries a nonzero error word.
                        // strPreError is only assigned here, so the same fault is passed to
                        // AddEquipTroubleNew again on each such frame while bisOpenAlarm is set
                        // and the mode is not 04 or 00.
                        if (bisOpenAlarm)
                        {
                            if (strWorkModel != "04" && strWorkModel != "00" && strWorkModel != "")
                            {
                                if (SysSetting._IsChangeWorkModel)
                                {
                                    // IsLeakDetect is a static setting, so turning it off here
                                    // affects leak detection for all channels, not just the one
                                    // reporting the fault.
                                    TCS.Common.SysSetting.IsLeakDetect = false;
                                    Console.WriteLine(string.Format("漏胶检测开关改变：{0}，注塑待机时间 {1},工作模式：{2}",
                                        TCS.Common.SysSetting.IsLeakDetect, strSetWaitTime, strWorkModel));
                                }
                                AddEquipTroubleNew(em.equipID.ToString(), _equipAllOCList[iequipNo].EquipErrorCode, "");

                            }
                        }
                    }



                    //机台温度 
                    if (SysSetting._SetTempPoint)
                    {
                        // The current temperature comes from tokens 3 and 4 divided by 10d, which
                        // keeps the tenths. For example, "09 65" is 2405 and reads as 240.5. Under
                        // "Add" the value iTempPatch is subtracted, and under "Sub" it is added.
                        // Any other _TempPatchSend value leaves the previous reading in place.
                        if (SysSetting._TempPatchSend == "") { _equipAllOCList[iequipNo].equipTempCurrent = (Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10d).ToString(); }
                        if (SysSetting._TempPatchSend == "Add") { _equipAllOCList[iequipNo].equipTempCurrent = ((Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10d) - iTempPatch).ToString(); }
                        if (SysSetting._TempPatchSend == "Sub") { _equipAllOCList[iequipNo].equipTempCurrent = ((Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10d) + iTempPatch).ToString(); }
                        try
                        {
                            // A conversion failure here, such as an STRTempEnviroment value that
                            // is not numeric, is caught and logged below, and equipTempCurrent
                            // keeps its patched value. A unit setting other than "C" or "F" skips
                            // both limits.
                            if (SysSetting.SysSetTempUnit == "C")
                            {
                                // 537 °C and above, or 997 °F and above, is shown as "***", which
                                // is treated as a sensor-out reading. A reading below the ambient
                                // temperature is raised to the ambient value; while the ambient
                                // value is "NA" or empty, the reading stays as it is.
                                if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) >= 537)
                                {//(540-2-1) 540 - equipTempSet
                                    _equipAllOCList[iequipNo].equipTempCurrent = "***";
                                }
                                else if (STRTempEnviroment != "NA" && !(string.IsNullOrEmpty(STRTempEnviroment)))
                                {
                                    if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) < Convert.ToDecimal(STRTempEnviroment))//Environment here====
                                    {
                                        _equipAllOCList[iequipNo].equipTempCurrent = STRTempEnviroment;
                                    }
                                }
                            }
                            if (SysSetting.SysSetTempUnit == "F")
                            {
                                if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) >= 997)
                                {
                                    _equipAllOCList[iequipNo].equipTempCurrent = "***";
                                }
                                else if (STRTempEnviroment != "NA" && !(string.IsNullOrEmpty(STRTempEnviroment)))
                                {
                                    if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) < Convert.ToDecimal(STRTempEnviroment))
                                    {
                                        _equipAllOCList[iequipNo].equipTempCurrent = STRTempEnviroment;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                    else
                    {
                        // Same as the branch above, except that the divisor is the integer literal
                        // 10. If GetHexToValue returns an integer type, the tenths are dropped, so
                        // 2405 reads as 240. The limits that follow repeat those of the 10d
                        // branch.
                        if (SysSetting._TempPatchSend == "") { _equipAllOCList[iequipNo].equipTempCurrent = (Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10).ToString(); }
                        if (SysSetting._TempPatchSend == "Add") { _equipAllOCList[iequipNo].equipTempCurrent = ((Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10) - iTempPatch).ToString(); }
                        if (SysSetting._TempPatchSend == "Sub") { _equipAllOCList[iequipNo].equipTempCurrent = ((Common.Common.GetHexToValue(strBuffer[3].ToString() + strBuffer[4].ToString()) / 10) + iTempPatch).ToString(); }
                        try
                        {
                            if (SysSetting.SysSetTempUnit == "C")
                            {
                                if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) >= 537)
                                {//(540-2-1) 540 - equipTempSet
                                    _equipAllOCList[iequipNo].equipTempCurrent = "***";
                                }
                                else if (STRTempEnviroment != "NA" && !(string.IsNullOrEmpty(STRTempEnviroment)))
                                {
                                    if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) < Convert.ToDecimal(STRTempEnviroment))//Environment here====
                                    {
                                        _equipAllOCList[iequipNo].equipTempCurrent = STRTempEnviroment;
                                    }
                                }
                            }
                            if (SysSetting.SysSetTempUnit == "F")
                            {
                                if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) >= 997)
                                {
                                    _equipAllOCList[iequipNo].equipTempCurrent = "***";
                                }
                                else if (STRTempEnviroment != "NA" && !(string.IsNullOrEmpty(STRTempEnviroment)))
                                {
                                    if (Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent) < Convert.ToDecimal(STRTempEnviroment))
                                    {
                                        _equipAllOCList[iequipNo].equipTempCurrent = STRTempEnviroment;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                    //Temp Set Read
                    if (SysSetting._TempPatchSend == "") { _equipAllOCList[iequipNo].equipTempSet = (Common.Common.GetHexToValue(strBuffer[9].ToString() + strBuffer[10].ToString()) / 10).ToString(); }
                    // The set temperature comes from tokens 9 and 10 with the same patch rule. It
                    // always uses the integer divisor 10, whatever _SetTempPoint holds.
                    if (SysSetting._TempPatchSend == "Add") { _equipAllOCList[iequipNo].equipTempSet = ((Common.Common.GetHexToValue(strBuffer[9].ToString() + strBuffer[10].ToString()) / 10) - iTempPatch).ToString(); }
                    if (SysSetting._TempPatchSend == "Sub") { _equipAllOCList[iequipNo].equipTempSet = ((Common.Common.GetHexToValue(strBuffer[9].ToString() + strBuffer[10].ToString()) / 10) + iTempPatch).ToString(); }

                    //Add Temp Is Something Abnoraml
                    try
                    {
                        //Add Only Run One
                        if (SysSetting.isDetectTemp)
                        {
                            //实际温度和设定温度取绝对值，完全不同
                            try
                            {
                                //<537 / < 997
                                if (_equipAllOCList[iequipNo].equipTempCurrent != "***")
                                {
                                    if (SysSetting.SysSetTempUnit == "C")
                                    {
                                        // When isDetectTemp is on, the channel's equipID is added
                                        // to ListTempIsReceive if the set and current temperatures
                                        // differ by more than 3.5 in Celsius or 6.3 in Fahrenheit.
                                        // For example, set 240 and current 236 differ by 4, which
                                        // is more than 3.5. A "***" reading is skipped. Parse
                                        // failures are swallowed silently, and the Add runs again
                                        // on every qualifying frame.
                                        if (Math.Abs(Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempSet) - Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent)) > 3.5m)
                                        {
                                            //This is cause to report
                                            ListTempIsReceive.Add(_equipAllOCList[iequipNo].equipID.ToString());
                                        }
                                    }
                                    else if (SysSetting.SysSetTempUnit == "F")
                                    {
                                        if (Math.Abs(Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempSet) - Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent)) > 6.3m)
                                        {
                                            //This is cause to report
                                            ListTempIsReceive.Add(_equipAllOCList[iequipNo].equipID.ToString());

                                        }
                                    }
                                }
                            }
                            catch
                            { }

                        }
                    }
                    catch { }
                    //Percent
                    _equipAllOCList[iequipNo].equipPercent = (Common.Common.GetHexToValue(strBuffer[5].ToString() + strBuffer[6].ToString())).ToString();

                    //Detect It
                    try
                    {
                        // Leak detection has two phases, switched by the global
                        // IsLeakDetectDataStart. While it is true, each frame's percent is
                        // appended to the channel's equipPercentList. Once it is false, the first
                        // frame that finds more than _GlueLeakageMoreThanCount values computes a
                        // reference, compares it and clears the list. No values are appended in
                        // this phase, so there is one evaluation per recording phase. A list at or
                        // below the threshold is left untouched for the next recording phase.
                        if (!TCS.Common.SysSetting.IsLeakDetectDataStart)
                        {
                            //Detected for True new again for figure
                            //：Detecting  Detecting the first calculation and one data ,Can arrive time begin wait it
                            Console.WriteLine(string.Format("Detecting1： Signal from 1 to 0：{0} Times：{1},Cal begin，Data count:{2}", TCS.Common.SysSetting.IsLeakDetectDataStart, TCS.Common.SysSetting.IsLeakDetectDataStartCount, _equipAllOCList[iequipNo].equipPercentList.Count));
                            Console.WriteLine(string.Format("Detecting1.1： _equipAllOCList[iequipNo].equipPercentList.Count：{0} ; SysSetting._GlueLeakageMoreThanCount：{1}", _equipAllOCList[iequipNo].equipPercentList.Count, TCS.Common.SysSetting._GlueLeakageMoreThanCount));


                            if (_equipAllOCList[iequipNo].equipPercentList.Count > TCS.Common.SysSetting._GlueLeakageMoreThanCount)
                            {

                                //Then calc


                                if (SysSetting._IsGlueLeakageAvg)
                                {//取平均数
                                    // Convert.ToInt32 on the double average rounds to the nearest
                                    // integer, with ties going to the even value. For example, 10,
                                    // 12, 30 and 11 average 15.75, which becomes 16.
                                    _equipAllOCList[iequipNo].equipPercentRefNow = Convert.ToInt32(_equipAllOCList[iequipNo].equipPercentList.Average());
                                    Console.WriteLine(string.Format("Detecting2： Calc，count:{0},AVGAVGAVG:{1}", _equipAllOCList[iequipNo].equipPercentList.Count, _equipAllOCList[iequipNo].equipPercentRefNow));
                                }
                                else
                                {//中间值
                                    // The median sorts the stored list in place and takes index
                                    // Count/2, which is the upper middle for even counts. For
                                    // example, [10, 11, 12, 30] gives 12. The reordering does not
                                    // matter because the list is cleared below.
                                    _equipAllOCList[iequipNo].equipPercentList.Sort();
                                    _equipAllOCList[iequipNo].equipPercentRefNow = _equipAllOCList[iequipNo].equipPercentList[_equipAllOCList[iequipNo].equipPercentList.Count / 2];
                                    Console.WriteLine(string.Format("Detecting3： Calc，count:{0},MIDMIDMID:{1}", _equipAllOCList[iequipNo].equipPercentList.Count, _equipAllOCList[iequipNo].equipPercentRefNow));
                                }

                                // A previous reference of 0 is read as "no baseline yet", so the
                                // first evaluation copies Now into Pre. That makes Now minus Pre
                                // equal 0, so no rise is counted. A genuine baseline of 0 is
                                // treated the same way.
                                if (_equipAllOCList[iequipNo].equipPercentRefPre == 0)
                                {
                                    //first in
                                    _equipAllOCList[iequipNo].equipPercentRefPre = _equipAllOCList[iequipNo].equipPercentRefNow;
                                    Console.WriteLine(string.Format("FirstFirstFirstFirstFirst value，Pre Standard Value{0}", _equipAllOCList[iequipNo].equipPercentRefPre));
                                }

                                Console.WriteLine(string.Format("------------- {0}-{1},{2}", _equipAllOCList[iequipNo].equipPercentRefNow, _equipAllOCList[iequipNo].equipPercentRefPre, TCS.Common.SysSetting.ISetGlueDetectAlarmData));

                                // Only a rise larger than ISetGlueDetectAlarmData counts. After a
                                // counted rise, Pre moves to Now, so the next rise is measured
                                // from the new level. A drop or a smaller rise leaves both Pre and
                                // equipValueGreaterThanRefCount unchanged, so the counted rises
                                // need not come one after another.
                                if ((_equipAllOCList[iequipNo].equipPercentRefNow - _equipAllOCList[iequipNo].equipPercentRefPre) > TCS.Common.SysSetting.ISetGlueDetectAlarmData)
                                {
                                    //Alarm Alarm Alarm Alarm Now Data > Pre

                                    //Detected for True new again for figure
                                    Console.WriteLine(string.Format(">>>>>>>>>>>> AlarmValue {0}-{1},{2}", _equipAllOCList[iequipNo].equipPercentRefNow, _equipAllOCList[iequipNo].equipPercentRefPre, TCS.Common.SysSetting.ISetGlueDetectAlarmData));

                                    // The counter must exceed _GlueLeakageCount. With
                                    // _GlueLeakageCount at 2, the first three rises raise it to 3,
                                    // and the fourth raises the alarm and resets it to 0. The
                                    // first argument passed is the zero-based list index iequipNo.
                                    // The log line after the reset prints the count as 0.
                                    if (_equipAllOCList[iequipNo].equipValueGreaterThanRefCount > TCS.Common.SysSetting._GlueLeakageCount)
                                    {
                                        AddEquipTrouble_GlueLeakDetect(iequipNo.ToString(), "0010", "");
                                        _equipAllOCList[iequipNo].equipValueGreaterThanRefCount = 0;//Clear again
                                        Console.WriteLine("AlarmAlarmAlarmAlarmAlarm Alarm Recount");
                                        Console.WriteLine(string.Format("Detecting8： Three Data Compare，Now-Pre > AlarmValue {0}-{1},{2}，> times {3}，Output Alarm",
                                         _equipAllOCList[iequipNo].equipPercentRefNow, _equipAllOCList[iequipNo].equipPercentRefPre, TCS.Common.SysSetting.ISetGlueDetectAlarmData, _equipAllOCList[iequipNo].equipValueGreaterThanRefCount));
                                    }
                                    else
                                    {
                                        ++_equipAllOCList[iequipNo].equipValueGreaterThanRefCount;
                                        Console.WriteLine(string.Format("Count ++++++++++++ {0}", _equipAllOCList[iequipNo].equipValueGreaterThanRefCount));
                                    }
                                    //Detected for True new again for figure
                                    _equipAllOCList[iequipNo].equipPercentRefPre = _equipAllOCList[iequipNo].equipPercentRefNow;
                                    Console.WriteLine(string.Format("ReWriteReWriteReWriteReWrite，{0}", _equipAllOCList[iequipNo].equipPercentRefPre));
                                }
                                else
                                {
                                    //Detected for True new again for figure
                                    Console.WriteLine(string.Format("<<<<<<<<<<<<<<<<<<<<<<< {0}", (_equipAllOCList[iequipNo].equipPercentRefNow - _equipAllOCList[iequipNo].equipPercentRefPre)));
                                }
                                //Clear For again
                                _equipAllOCList[iequipNo].equipPercentList.Clear();
                                Console.WriteLine("Detecting11：  Clear Data ,for on cycle");
                            }
                        }
                        else
                        {
                            Console.WriteLine(string.Format("1 Is True Record Only  Data count:{0}", _equipAllOCList[iequipNo].equipPercentList.Count));
                            // The recording phase keeps at most 128 values by dropping the oldest
                            // before appending. equipPercent must parse as an Int32; otherwise the
                            // exception is logged at debug level and the frame adds nothing.
                            if (_equipAllOCList[iequipNo].equipPercentList.Count >= 128)
                            {
                                _equipAllOCList[iequipNo].equipPercentList.RemoveAt(0);
                                _equipAllOCList[iequipNo].equipPercentList.Add(Convert.ToInt32(_equipAllOCList[iequipNo].equipPercent));
                                Console.WriteLine(string.Format("2 Is True Record Only  Data count:{0},> 128，Clear one ,Append One", _equipAllOCList[iequipNo].equipPercentList.Count));
                            }
                            else
                            {
                                _equipAllOCList[iequipNo].equipPercentList.Add(Convert.ToInt32(_equipAllOCList[iequipNo].equipPercent));
                                Console.WriteLine(string.Format("3 Is True Record Only  Data count:{0},<128，Append one", _equipAllOCList[iequipNo].equipPercentList.Count));
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        _log.Debug("ErrorErrorError:Leak Detect Error " + ex.Message);
                    }

                    // The current comes from tokens 7 and 8 with its tenths kept, and the
                    // soft-start time from tokens 11 and 12 unscaled. The "%" and "A" unit symbols
                    // are fixed strings, not read from the frame.
                    _equipAllOCList[iequipNo].equipElec = (Common.Common.GetHexToValue(strBuffer[7].ToString() + strBuffer[8].ToString()) / 10d).ToString();
                    _equipAllOCList[iequipNo].equipSoftStartTime = (Common.Common.GetHexToValue(strBuffer[11].ToString() + strBuffer[12].ToString())).ToString();

                    //新增两个符号
                    _equipAllOCList[iequipNo].equipPercentRemind = "%";
                    _equipAllOCList[iequipNo].equipElecUnit = "A";

                    strTempUnit = strBuffer[14].ToString();
                    // Token 14 selects the temperature unit symbol. Any other code leaves the
                    // symbol from an earlier frame. The exact-text comparison also applies to the
                    // "0A" case below, so a lower-case "0a" matches nothing.
                    switch (strTempUnit)
                    {
                        case "80":
                            _equipAllOCList[iequipNo].equipTempUnit = "℃";

                            break;
                        case "70":
                            _equipAllOCList[iequipNo].equipTempUnit = "℉";

                            break;

                        default:
                            break;
                    }

                    strLineType = strBuffer[16].ToString();
                    switch (strLineType)
                    {
                        case "05":
                            _equipAllOCList[iequipNo].equipTempLineType = "J";

                            break;
                        case "0A":
                            _equipAllOCList[iequipNo].equipTempLineType = "K";

                            break;

                        default:
                            break;
                    }

                    // The high and low alarm limits come from tokens 17–18 and 19–20, divided by
                    // the integer 10 and with no iTempPatch applied, unlike the set and current
                    // temperatures. PIDF, standby time and wait percent are stored unscaled.
                    _equipAllOCList[iequipNo].equipAlarmTempHigh = (Common.Common.GetHexToValue(strBuffer[17].ToString() + strBuffer[18].ToString()) / 10).ToString();
                    _equipAllOCList[iequipNo].equipAlarmTempLow = (Common.Common.GetHexToValue(strBuffer[19].ToString() + strBuffer[20].ToString()) / 10).ToString();
                    _equipAllOCList[iequipNo].equpPIDF = (Common.Common.GetHexToValue(strBuffer[21].ToString() + strBuffer[22].ToString())).ToString();
                    _equipAllOCList[iequipNo].equipStandbyTime = (Common.Common.GetHexToValue(strBuffer[23].ToString() + strBuffer[24].ToString())).ToString();
                    _equipAllOCList[iequipNo].equipWaitPercent = (Common.Common.GetHexToValue(strBuffer[25].ToString() + strBuffer[26].ToString())).ToString();

                    strequipSensorLocation = strBuffer[28].ToString();
                    // Token 28 gives the sensor location flag. Codes other than "00" and "01" keep
                    // the previous text.
                    switch (strequipSensorLocation)
                    {
                        case "00":
                            _equipAllOCList[iequipNo].equipSensorLocation = "OFF";

                            break;
                        case "01":
                            _equipAllOCList[iequipNo].equipSensorLocation = "ON";

                            break;

                        default:
                            break;
                    }
                    //Add For Watch 机台温度进度条
                    //Temp Per ===================================
                    if (_IsJapanPro && _bClickStart)
                    {
                        // The gap is the set temperature minus the current one. For a "***"
                        // reading, the limit 537 or 997 is used as the current value, so set 240
                        // °C gives 240 - 537 = -297, a negative gap. The unit chosen follows
                        // SysSetTempUnit, not the unit token of this frame.
                        if (_equipAllOCList[iequipNo].equipTempCurrent == "***")
                        {
                            if (SysSetting.SysSetTempUnit == "F")
                            {
                                _equipAllOCList[iequipNo].equipTempSetSubCurrent = Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempSet) - 997;
                            }
                            else
                            {
                                _equipAllOCList[iequipNo].equipTempSetSubCurrent = Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempSet) - 537;
                            }
                        }
                        else
                        {
                            _equipAllOCList[iequipNo].equipTempSetSubCurrent = Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempSet) - Convert.ToDecimal(_equipAllOCList[iequipNo].equipTempCurrent);
                        }
                    }
                    //====================================


                }

                //功能: 当设定温度减去温度 <= 20度 ，温衣开启
                //逻辑: 
                //1按照减后的温度排序
                //2 取得最大值温度 是否满足 20度
                //3 満足時，温衣开启
                if (_IsJapanPro && _bClickStart)
                {
                    // Only Open frames and frames that were not 37 tokens long reach this check,
                    // because power-off frames returned earlier. Sorting by gap in descending
                    // order and testing the first entry means the command is sent only when every
                    // channel's gap is at most 20. For example, gaps 15, 8 and -297 pass on 15,
                    // while gaps 25 and 5 do not. Only that largest-gap channel must be labelled
                    // Open, compared case-insensitively. An empty list throws at index 0, which
                    // gives a return of 2.
                    List<equipModel> sortedByGap = _equipAllOCList.OrderByDescending(s => s.equipTempSetSubCurrent).ToList();
                    if (sortedByGap[0].equipTempSetSubCurrent <= 20 && sortedByGap[0].equipStateOnOFF.ToUpper() == System.Windows.Application.Current.Resources["Open"].ToString().ToUpper())
                    {
                        //20度的时候强制打开
                        TempLinageOn();
                    }
                }
            }
            catch (Exception ex)
            {
                //5.输出日志
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                return 2;//Process Error
            }

            return 4;
        }
        //实际OPENALL代码
        private void TempLinageOn()
        {
            // CRC.DataCRC builds the frame from the fixed hex bytes, and the result is
            // upper-cased. A non-empty result is added twice to the static
            // SysSetting.strSendBufferList. Nothing here checks for entries already queued, so
            // each qualifying decoded frame adds two more. Failures are only logged.
            try
            {
                string strMessage = string.Empty;
                string tmpSendMessage = string.Empty;
                strMessage = CRC.DataCRC("FF 05 00 03 FF 00").ToUpper();
                if (!String.IsNullOrEmpty(strMessage))
                {
                    SysSetting.strSendBufferList.Add(strMessage);
                    SysSetting.strSendBufferList.Add(strMessage);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        //实际OPENALL代码
        private void TempLinageOff()
        {
            // Works like TempLinageOn, but with "00 00" instead of "FF 00" as the final byte pair.
            // On failure it also shows a message box with the error text and stack trace.
            try
            {
                string strMessage = string.Empty;
                string tmpSendMessage = string.Empty;
                strMessage = CRC.DataCRC("FF 05 00 03 00 00").ToUpper();
                if (!String.IsNullOrEmpty(strMessage))
                {
                    SysSetting.strSendBufferList.Add(strMessage);
                    SysSetting.strSendBufferList.Add(strMessage);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

    }
}
