/*
 * Polls timing and mode registers from a serial controller, parses the replies into the shared
 * _equipTempSequenceAllOCList entries, and adds the MonitorCB button handlers and text-file
 * helpers for the controller channels. Each Read… method builds a command frame, appends a CRC,
 * sends it over _serialPortCtrl, and stores the reply in the shared strReceiveData field. It then
 * hands the reply to a 16- or 32-channel parser, chosen by SysSetting._CTSNum. The parsers skip
 * channels whose equipOnOFF holds a disabled label; btnHideTS_Click and InitHideEquipCTS write
 * those labels and btnEnableTS_Click replaces them. SysSetting._CTSFild, set by the segment
 * buttons, decides whether the third and fourth time pairs show values or "***.*".
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using TCS.Common;
using TCS.Model;
using TCS.BLL;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace TCS
{
    public partial class MonitorCB : System.Windows.Window
    {
        /// <summary>
        /// T2-设置时间1
        /// </summary>
        private void TranslateT2Value_16(String strData)
        {
            // A null or empty reply returns at once, so every channel keeps the values from the
            // previous poll.
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }

            // Running the CRC over the whole reply, its own trailing CRC bytes included, gives "00
            // 00" only for an intact frame; any other result drops the reply without touching the
            // list.
            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }

            // Tokens are space-separated hex bytes. Channel i's data starts at token 3 + 4*i: two
            // tokens for the set time, then two for the current time. So channel 0 uses tokens 3–6
            // and channel 1 uses tokens 7–10.
            string[] newValue = strData.Split(' ');

            // Only the first 16 list entries are read. Each channel has its own try, so a short
            // reply or a bad token fails only that channel and the loop moves on.
            for (int i = 0; i < 16; i++)
            {
                try
                {
                    // Channels whose equipOnOFF holds a disabled label, as written by
                    // btnHideTS_Click or InitHideEquipCTS, are skipped, so a poll never overwrites
                    // them. The Spanish label is compared upper-cased because it is stored as
                    // "Inhabilitar".
                    if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR" || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF == "***")
                    {
                        continue;
                    }
                    else
                    {
                        // The two set-time tokens are joined and passed to GetHexToValue, and the
                        // result is divided by 10 to give one implied decimal; a value of 1234
                        // becomes 123.4. The default ToString is used, so the set time has no
                        // fixed number of decimals.
                        _equipTempSequenceAllOCList[i].equipTimeS2Set = (Convert.ToDecimal( (TCS.Common.Common.GetHexToValue(newValue[3 + 4 * i] + newValue[4 + 4 * i])))/ (decimal)10.0).ToString();//转换为10进制
                        // A current time of 999.9 or more is stored as the text "999.9"; for
                        // example 10000 / 10 = 1000 is shown as "999.9". The set time on the
                        // previous line is already stored before this check.
                        if ((Convert.ToDecimal(TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i])) / (decimal)10.0 >= (decimal)999.9))
                        {
                            _equipTempSequenceAllOCList[i].equipTimeS2 = "999.9";
                            continue;
                        }
                        else
                        {
                            // The "#0.0" format always gives one decimal and a leading zero, so a
                            // value of 5 becomes "0.5" and 1234 becomes "123.4".
                            _equipTempSequenceAllOCList[i].equipTimeS2 = (Convert.ToDecimal( TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i]))/ (decimal)10.0).ToString("#0.0");//转换为10进制
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }


        #region////3 设置读取时间1

        /// <summary>
        /// 读取时间1
        /// </summary>
        private void ReadT3Value()
        {
            // Any exception from sending, receiving or parsing ends up in this catch and is
            // dropped, so a failed poll leaves the list unchanged.
            try
            {
                string strResult = string.Empty;
                string sCMD;
                // DataCRC appends the checksum to this frame, and the whole frame is upper-cased
                // before it is sent.
                sCMD = "FE 03 00 03 00 20";
                sCMD = (CRC.DataCRC(sCMD)).ToUpper();
                // The reply is read once, after a fixed pause that follows the send; this method
                // does not retry.
                Thread.Sleep(15);
                _serialPortCtrl.SendData(sCMD);//发送读16路阀门时间1数组数据
                Thread.Sleep(20);//获取全部线路的时间数据线路号01~~MaxPath个
                // strReceiveData is a shared field, so each later Read… call overwrites this
                // reply.
                strReceiveData = _serialPortCtrl.ReceiveData();
                // A _CTSNum of "16" selects the 16-channel parser, which clamps values and writes
                // placeholders in two-segment mode. Any other value selects the 32-channel parser.
                if (SysSetting._CTSNum == "16")
                {
                    TranslateT3Value_16(strReceiveData);
                }
                else
                {
                    TranslateT3Value(strReceiveData);
                }

            }
            catch (Exception ex)
            {
                // The exception message is kept in a local variable only; it is neither logged nor
                // shown.
                string dd = ex.Message;
            }
        }

        /// <summary>
        /// Fills equipTimeS3Set and equipTimeS3 for 32 channels, using the same token layout as the
        /// 16-channel parser. It divides with double, has no 999.9 clamp and no per-channel try. A
        /// failing channel therefore ends the loop, and the exception reaches ReadT3Value's catch.
        /// </summary>
        private void TranslateT3Value(String strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }
            // This is the same whole-frame CRC test used by the other parsers: only "00 00" lets
            // parsing go on.
            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');

            // The list must hold at least 32 entries, and the reply at least 131 tokens, or
            // indexing throws.
            for (int i = 0; i < 32; i++)
            {
                // This skip test also covers the "***" label, as TranslateTimeModeValue does.
                if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR" || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF == "***")
                {
                    continue;
                }
                else
                {
                    // Division by 10.0 is done in double with the default format: 1234 gives
                    // "123.4" but 500 gives "50", unlike the "#0.0" format in the 16-channel
                    // parsers.
                    _equipTempSequenceAllOCList[i].equipTimeS3Set = (TCS.Common.Common.GetHexToValue(newValue[3 + 4 * i] + newValue[4 + 4 * i]) / 10.0).ToString();//转换为10进制
                    _equipTempSequenceAllOCList[i].equipTimeS3 = (TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i]) / 10.0).ToString();//转换为10进制
                }
            }
        }
        /// <summary>
        /// Fills equipTimeS3Set and equipTimeS3 for 16 channels with the token layout and clamping
        /// of TranslateT2Value_16, but writes placeholders in two-segment mode.
        /// </summary>
        private void TranslateT3Value_16(String strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }

            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }

            string[] newValue = strData.Split(' ');

            for (int i = 0; i < 16; i++)
            {
                try
                {
                    if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR" || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF == "***")
                    {
                        continue;
                    }
                    else
                    {
                        // SysSetting._CTSFild becomes "2" in btnTwoTimeTS_Click or when
                        // ReadMoldEquipCTSFromTxt loads it. In that mode the reply tokens are
                        // ignored and both third-time fields show "***.*".
                        if (SysSetting._CTSFild == "2")
                        {
                            _equipTempSequenceAllOCList[i].equipTimeS3Set = "***.*";
                            _equipTempSequenceAllOCList[i].equipTimeS3 = "***.*";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[i].equipTimeS3Set = (Convert.ToDecimal((TCS.Common.Common.GetHexToValue(newValue[3 + 4 * i] + newValue[4 + 4 * i]))) / (decimal)10.0).ToString();//转换为10进制
                            // A current time of 999.9 or more is stored as "999.9"; smaller values
                            // are formatted with one decimal on the line below.
                            if ((Convert.ToDecimal(TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i])) / (decimal)10.0 >= (decimal)999.9))
                            {
                                _equipTempSequenceAllOCList[i].equipTimeS3 = "999.9";
                                continue;
                            }
                            else
                            {
                                _equipTempSequenceAllOCList[i].equipTimeS3 = (Convert.ToDecimal(TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i])) / (decimal)10.0).ToString("#0.0");//转换为10进制
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region////4 设置读取时间2
        /// <summary>
        /// 读取时间2
        /// </summary>
        private void ReadT4Value()
        {
            // The steps match ReadT3Value; any failure is dropped in the catch below, leaving the
            // fourth-time fields unchanged.
            try
            {
                string strResult = string.Empty;
                string sCMD;
                // This frame differs from ReadT3Value's only in its fourth byte. The reply goes to
                // the T4 parsers and fills equipTimeS4Set and equipTimeS4.
                sCMD = "FE 03 00 04 00 20";
                sCMD = (CRC.DataCRC(sCMD)).ToUpper();
                Thread.Sleep(15);
                _serialPortCtrl.SendData(sCMD);//发送读阀门时间2数组数据
                Thread.Sleep(20);//获取全部线路的时间数据线路号01~~MaxPath个
                strReceiveData = _serialPortCtrl.ReceiveData();
                // The choice of parser follows SysSetting._CTSNum, as in ReadT3Value.
                if (SysSetting._CTSNum == "16")
                {
                    TranslateT4Value_16(strReceiveData);
                }
                else
                {
                    TranslateT4Value(strReceiveData);
                }
            }
            catch (Exception ex)
            {
                string dd = ex.Message;
            }
        }
        /// <summary>
        /// The 32-channel parser for the fourth time pair. It uses double division with the default
        /// format, so 500 shows as "50" and 1234 as "123.4", and it has no 999.9 clamp.
        /// </summary>
        private void TranslateT4Value(String strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }
            // Only a reply whose CRC test gives "00 00" is parsed; anything else leaves the list
            // unchanged.
            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');

            // This loop reads the set and actual time tokens into equipTimeS4Set and equipTimeS4
            // for all 32 channels and does not check the disabled labels.
            for (int i = 0; i < 32; i++)
            {
                _equipTempSequenceAllOCList[i].equipTimeS4Set = (TCS.Common.Common.GetHexToValue(newValue[3 + 4 * i] + newValue[4 + 4 * i]) / 10.0).ToString();//转换为10进制
                _equipTempSequenceAllOCList[i].equipTimeS4 = (TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i]) / 10.0).ToString();//转换为10进制
            }
        }


        /// <summary>
        /// The 16-channel parser for the fourth time pair. Its skip test, placeholders, clamping
        /// and per-channel try work as in TranslateT3Value_16.
        /// </summary>
        private void TranslateT4Value_16(String strData)
        {
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }

            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');

            for (int i = 0; i < 16; i++)
            {
                try
                {
                    if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR" || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF == "***")
                    {
                        continue;
                    }
                    else
                    {
                        // In two-segment mode (_CTSFild "2"), the fourth time pair shows "***.*"
                        // whatever the reply holds.
                        if (SysSetting._CTSFild == "2")
                        {
                            _equipTempSequenceAllOCList[i].equipTimeS4Set = "***.*";
                            _equipTempSequenceAllOCList[i].equipTimeS4 = "***.*";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[i].equipTimeS4Set = (Convert.ToDecimal((TCS.Common.Common.GetHexToValue(newValue[3 + 4 * i] + newValue[4 + 4 * i]))) / (decimal)10.0).ToString();//转换为10进制
                            // As with the other time pairs, a value of 999.9 or more is stored as
                            // the text "999.9".
                            if ((Convert.ToDecimal(TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i]))/ (decimal)10.0 >= (decimal)999.9))
                            {
                                _equipTempSequenceAllOCList[i].equipTimeS4 = "999.9";
                                continue;
                            }
                            else
                            {
                                _equipTempSequenceAllOCList[i].equipTimeS4 = (Convert.ToDecimal(TCS.Common.Common.GetHexToValue(newValue[5 + 4 * i] + newValue[6 + 4 * i])) / (decimal)10.0).ToString("#0.0");//转换为10进制
                            }
                        }
                    }

                }
                catch (Exception)
                {
                }
            }
        }
        #endregion

        #region////5 设置读取时间模式和阀值信号状态等信息

        /// <summary>
        /// 读取时间模式和阀值信号状态等信息
        /// </summary>
        private void ReadTimeModeValue()
        {
            // Exceptions are caught and dropped here without logging, so a failed mode poll leaves
            // every channel's mode fields unchanged.
            try
            {
                string strResult = string.Empty;
                string sCMD;
                // The CRC is appended to this frame before it is sent. The reply holds the shared
                // flags and the per-channel mode bytes that the parsers below index into.
                sCMD = "FE 03 00 05 00 24";
                sCMD = (CRC.DataCRC(sCMD)).ToUpper();
                // Unlike the time reads, there is no pause before sending. The reply is read once,
                // 15 ms after the send.
                _serialPortCtrl.SendData(sCMD);
                Thread.Sleep(15);

                strReceiveData = _serialPortCtrl.ReceiveData();
                // In 16-channel mode the reply goes to TranslateTimeModeValue_16_S, whose token
                // layout differs from TranslateTimeModeValue_16.
                if (SysSetting._CTSNum == "16")
                {
                    TranslateTimeModeValue_16_S(strReceiveData);
                }
                else
                {
                    TranslateTimeModeValue(strReceiveData);
                }
            }
            catch (Exception ex)
            {
            }
        }
        
        /// <summary>
        /// 更新线路1~32的各项参数
        /// </summary>
        /// <param name="newValue">电脑发送来的数据</param>
        private void TranslateTimeModeValue(String strData)
        {
            // A null or empty reply returns at once, leaving every channel's mode fields
            // unchanged.
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }
            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');

            // Every one of the 32 entries is read; the list and the reply must be long enough for
            // index 31, or indexing throws and the exception reaches ReadTimeModeValue's catch.
            for (int i = 0; i < 32; i++)
            {
                if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽" ||  
                    _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR" || _equipTempSequenceAllOCList[i].equipOnOFF == "***")
                {
                    continue;
                }
                else
                {
                    // Tokens 4, 6 and 8 are shared flags applied to every channel. "01" means four
                    // segments, time model B and signal present; any other value means two
                    // segments, model A and no signal. Here the segment label is always in
                    // Chinese.
                    _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "四段" : "两段";
                    _equipTempSequenceAllOCList[i].equipTimeModel = (newValue[6].ToString() == "01") ? "B" : "A";
                    _equipTempSequenceAllOCList[i].equipSignalState = (newValue[8].ToString() == "01") ? "有信号" : "无信号";
                    // Each channel's mode code is at token 10 + 2*i, so channel 0 reads token 10
                    // and channel 31 reads token 72.
                    _equipTempSequenceAllOCList[i].equipValveMold = newValue[10 + i * 2].ToString();
                    // _CurrentLanuage chooses the labels: "C" gives Chinese, "S" Spanish, and any
                    // other value English. The hide and enable handlers use SysSetting._SysLanuage
                    // instead.
                    if (_CurrentLanuage == "C")
                    {
                        // The codes "00", "01" and "02" are replaced by a label and also overwrite
                        // equipOnOFF. Any other code leaves the raw hex token in equipValveMold
                        // and equipOnOFF unchanged. None of these labels is a disabled label, so
                        // the channel keeps being updated on later polls.
                        switch (_equipTempSequenceAllOCList[i].equipValveMold)
                        {
                            case "00":
                                _equipTempSequenceAllOCList[i].equipValveMold = "停止";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "停止";
                                break;
                            case "01":
                                _equipTempSequenceAllOCList[i].equipValveMold = "自动";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "运行";
                                break;
                            case "02":
                                _equipTempSequenceAllOCList[i].equipValveMold = "测试";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "测试";
                                break;
                        }
                    }
                    else if (_CurrentLanuage == "S")
                    {
                        switch (_equipTempSequenceAllOCList[i].equipValveMold)
                        {
                            case "00":
                                _equipTempSequenceAllOCList[i].equipValveMold = "Parar";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Parar";
                                break;
                            case "01":
                                _equipTempSequenceAllOCList[i].equipValveMold = "Auto";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                break;
                            case "02":
                                _equipTempSequenceAllOCList[i].equipValveMold = "Test";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Test";
                                break;
                        }
                    }
                    else
                    {
                        switch (_equipTempSequenceAllOCList[i].equipValveMold)
                        {
                            case "00":
                                _equipTempSequenceAllOCList[i].equipValveMold = "Stop";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Stop";
                                break;
                            case "01":
                                _equipTempSequenceAllOCList[i].equipValveMold = "Auto";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                break;
                            case "02":
                                // In English, code "02" shows "Open" as the mode but stores "Test"
                                // in equipOnOFF.
                                _equipTempSequenceAllOCList[i].equipValveMold = "Open";
                                _equipTempSequenceAllOCList[i].equipOnOFF = "Test";
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新线路1~16的各项参数
        /// </summary>
        /// <param name="newValue">电脑发送来的数据</param>
        private void TranslateTimeModeValue_16(String strData)
        {
            // A null or empty reply returns at once.
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }

            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');


            // Only the first 16 entries are read. Each has its own try, and errors are logged
            // rather than dropped.
            for (int i = 0; i < 16; i++)
            {
                try
                {
                    // This skip test has no "***" entry, so channels labelled "***" are updated
                    // here, unlike in the 32-channel parser.
                    if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽"
                        || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR")
                    {
                        continue;
                    }
                    else
                    {
                        // The segment label follows _CurrentLanuage here, whereas the 32-channel
                        // parser always writes it in Chinese.
                        if(_CurrentLanuage=="C")
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "四段" : "两段";
                        }
                        else if (_CurrentLanuage == "S")
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "Cuatro" : "Dos";
                        }
                        else 
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "Four" : "Two";
                        }
                        _equipTempSequenceAllOCList[i].equipTimeModel = (newValue[6].ToString() == "01") ? "B" : "A";
                        // The signal state is stored as Chinese text whatever the language, and
                        // the colour test below compares against that exact text.
                        _equipTempSequenceAllOCList[i].equipSignalState = (newValue[8].ToString() == "01") ? "有信号" : "无信号";
                        // The mode code position matches the 32-channel parser: token 10 + 2*i.
                        _equipTempSequenceAllOCList[i].equipValveMold = newValue[10 + i * 2].ToString();

                        //操作信号
                        
                        if (_equipTempSequenceAllOCList[i].equipSignalState == "有信号")
                        {
                            // SignalStateColor is a single shared field, so each channel
                            // overwrites it and the last channel not skipped decides the colour.
                            SignalStateColor = Brushes.Green;
                        }
                        else
                        {
                            SignalStateColor = Brushes.Gray;
                        }
                        if (_CurrentLanuage == "C")
                        {
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "停止";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "停止";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "自动";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "运行";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "测试";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "测试";
                                    break;
                            }
                        }
                        else if (_CurrentLanuage == "S")
                        {
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Parar";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Parar";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Auto";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Test";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Test";
                                    break;
                            }
                        }
                        else
                        {
                            // The English mode labels here are lower-case, while equipOnOFF gets
                            // "Auto" or "Test" in capitals for codes "01" and "02".
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "stop";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "stop";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "auto";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "test";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Test";
                                    break;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    // A failure on one channel is logged with the method name and the loop goes on
                    // with the next channel.
                    _log.Debug("TranslateTimeModeValue_16-Error-" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 更新线路1~16的各项参数-双色
        /// </summary>
        /// <param name="newValue">电脑发送来的数据</param>
        private void TranslateTimeModeValue_16_S(String strData)
        {
            // This parser is the one ReadTimeModeValue calls in 16-channel mode. Its layout has
            // one shared signal flag and two tokens per channel.
            if (string.IsNullOrEmpty(strData))
            {
                return;
            }

            // As in the other parsers, the whole-frame CRC must give "00 00", or the reply is
            // ignored.
            string strResult = CRC.CRCCalc(strData.Trim());	//数据解读
            if (strResult.Trim() != "00 00")
            {
                return;
            }
            string[] newValue = strData.Split(' ');


            for (int i = 0; i < 16; i++)
            {
                try
                {
                    if (_equipTempSequenceAllOCList[i].equipOnOFF == "屏蔽"
                        || _equipTempSequenceAllOCList[i].equipOnOFF == "Disable" || _equipTempSequenceAllOCList[i].equipOnOFF.ToUpper() == "INHABILITAR")
                    {
                        continue;
                    }
                    else
                    {
                        if (_CurrentLanuage == "C")
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "四段" : "两段";
                        }
                        else if (_CurrentLanuage == "S")
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "Cuatro" : "Dos";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[i].equipSegment = (newValue[4].ToString() == "01") ? "Four" : "Two";
                        }
                        // Token 6 holds the shared signal flag. Each channel has a mode code at
                        // token 8 + 4*i and a time-model code at token 10 + 4*i; channel 2, for
                        // example, reads tokens 16 and 18.
                        _equipTempSequenceAllOCList[i].equipSignalState = (newValue[6].ToString() == "01") ? "有信号" : "无信号";
                        // Here "01" means model A and anything else means B, the opposite of the
                        // mapping in the other two parsers.
                        _equipTempSequenceAllOCList[i].equipTimeModel = (newValue[10+i*4].ToString() == "01") ? "A" : "B";
                        _equipTempSequenceAllOCList[i].equipValveMold = newValue[8 + i * 4].ToString();

                        //操作信号

                        if (_equipTempSequenceAllOCList[i].equipSignalState == "有信号")
                        {
                            SignalStateColor = Brushes.Green;
                            // bSignal is shared and the last channel not skipped sets it.
                            // btnTwoTimeTS_Click and btnFourTimeTS_Click change the segment mode
                            // only while it is false.
                            bSignal = true;
                        }
                        else
                        {
                            SignalStateColor = Brushes.Gray;
                            bSignal = false;
                        }
                        //ABColor
                        if (_equipTempSequenceAllOCList[i].equipTimeModel == "A" )
                        {
                            _equipTempSequenceAllOCList[i].ABColor = Brushes.Green;
                        }
                        else if (_equipTempSequenceAllOCList[i].equipTimeModel == "B")
                        {
                            _equipTempSequenceAllOCList[i].ABColor = Brushes.Red;
                        }
                        else 
                        {
                            _equipTempSequenceAllOCList[i].ABColor = Brushes.Black;
                        }
                        // The labels for codes "00" and "01" match TranslateTimeModeValue_16. For
                        // code "02", the Chinese and English labels put the same word in both
                        // fields.
                        if (_CurrentLanuage == "C")
                        {
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "停止";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "停止";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "自动";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "运行";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "打开";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "打开";
                                    break;
                            }
                        }
                        else if (_CurrentLanuage == "S")
                        {
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Parar";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Parar";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Auto";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Test";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Test";
                                    break;
                            }
                        }
                        else
                        {
                            switch (_equipTempSequenceAllOCList[i].equipValveMold)
                            {
                                case "00":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Stop";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Stop";
                                    break;
                                case "01":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Auto";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Auto";
                                    break;
                                case "02":
                                    _equipTempSequenceAllOCList[i].equipValveMold = "Open";
                                    _equipTempSequenceAllOCList[i].equipOnOFF = "Open";
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The log prefix is the same as in TranslateTimeModeValue_16, so log lines
                    // from the two parsers look alike.
                    _log.Debug("TranslateTimeModeValue_16-Error-" + ex.Message);
                }
            }
        }

        #endregion

        #region//CTS设置-绿色
        /// <summary>
        /// T3-人工阀值关阀
        /// </summary>
        private void btnManualTSF_Click(object sender, RoutedEventArgs e)
        {          
            // The confirmation dialog is modal. ValveOFF runs only if the static MonitorCB._bOK
            // flag is true once the dialog closes.
            TCSMessageBox confirmBox = new TCSMessageBox("CTSManualTSF", "");
            confirmBox.ShowDialog();
            if (MonitorCB._bOK)
            {
                ValveOFF();
            }
            // ClearCheckCTS runs whether or not the user confirmed, so the selection is always
            // cleared. Its failures are logged, not shown.
            try
            {
                ClearCheckCTS();
            }
            catch (Exception ex)
            {
                _log.Error("CTS执行后取消选择 出错-" + ex.Message);
            }
        }
        /// <summary>
        /// T4-人工超时开阀
        /// </summary>
        private void btnManualTSO_Click(object sender, RoutedEventArgs e)
        {

            // Works like btnManualTSF_Click, but calls ValveOpen once MonitorCB._bOK is true after
            // the "CTSManualTSO" dialog.
            TCSMessageBox confirmBox = new TCSMessageBox("CTSManualTSO", "");
            confirmBox.ShowDialog();
            if (MonitorCB._bOK)
            {
                ValveOpen();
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
        /// <summary>
        /// T5-自动阀值开关阀模式
        /// </summary>
        private void btnAutoTS_Click(object sender, RoutedEventArgs e)
        {
            // This action runs at once, with no confirmation dialog, and then clears the
            // selection.
            ValveAuto();
            try
            {
                ClearCheckCTS();
            }
            catch (Exception ex)
            {
                _log.Error("CTS执行后取消选择 出错-" + ex.Message);
            }
        }
        /// <summary>
        /// T7-时段模式
        /// </summary>
        private void btnModelTS_Click(object sender, RoutedEventArgs e)
        {
           
        }
        /// <summary>
        /// T7-A时段
        /// </summary>
        private void btnModelTSA_Click(object sender, RoutedEventArgs e)
        {            
            // After the "ModelA" dialog, a true MonitorCB._bOK leads to SetSignalMoldOnSelect; the
            // selection is cleared either way.
            TCSMessageBox confirmBox = new TCSMessageBox("ModelA", "");
            confirmBox.ShowDialog();
            if (MonitorCB._bOK)
            {
                SetSignalMoldOnSelect();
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
        /// <summary>
        /// T7-B时段
        /// </summary>
        private void btnModelTSB_Click(object sender, RoutedEventArgs e)
        {
           
            // After the "ModelB" dialog, a true MonitorCB._bOK leads to SetSignalMoldOFFSelect;
            // the selection is cleared either way.
            TCSMessageBox confirmBox = new TCSMessageBox("ModelB", "");
            confirmBox.ShowDialog();
            if (MonitorCB._bOK)
            {
                SetSignalMoldOFFSelect();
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
        /// <summary>
        /// 切换时段模式
        /// </summary>
        void SetABMoldFunc()
        {    
        }
        #endregion

        #region//CTS设置-黄色
        /// <summary>
        /// T8-二段模式
        /// </summary>
        private void btnTwoTimeTS_Click(object sender, RoutedEventArgs e)
        {

            // The password dialog is modal. The change goes ahead only when the static
            // MonitorCB.bReset flag is true after it closes.
            EnterPwd epw = new EnterPwd();
            epw.ShowDialog();
            if (MonitorCB.bReset)
            {
                // The change is also refused while bSignal is true. bSignal reflects the last
                // channel parsed by TranslateTimeModeValue_16_S.
                if (!bSignal)
                {
                    SetTwoTimes("");
                    // SetTwoTimes runs before _CTSFild becomes "2". From then on the 16-channel T3
                    // and T4 parsers show "***.*".
                    SysSetting._CTSFild = "2";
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
        /// <summary>
        /// T8-四段模式
        /// </summary>
        private void btnFourTimeTS_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same password gate and bSignal check as the two-segment button.
            EnterPwd epw = new EnterPwd();
            epw.ShowDialog();
            if (MonitorCB.bReset)
            {
                if (!bSignal)
                {
                    SetFourTimes("");
                    // A _CTSFild of "4" lets the 16-channel T3 and T4 parsers show parsed values
                    // again instead of placeholders.
                    SysSetting._CTSFild = "4";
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
        #endregion

        #region//CTS设置-红色
        /// <summary>
        /// T9-屏蔽CTS
        /// </summary>
        private void btnHideTS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                try
                {
                    string sCMD = string.Empty;
                    string strAddress = string.Empty;
                    string EquipLight = string.Empty;
                    int iCount = 0;
                    // GetCheckCTSEquip("") fills strCheckCTSKey with the selected keys. Each key
                    // serves as a hex list index and as the address field of the command frame
                    // below.
                    GetCheckCTSEquip("");
                    foreach (string strKeyCTS in strCheckCTSKey)
                    {
                        // The key goes through GetHexToValue to become the list index; a key
                        // beyond the list throws and lands in the inner catch below.
                        iCount = TCS.Common.Common.GetHexToValue(strKeyCTS);

                        // The label comes from SysSetting._SysLanuage, not the parsers'
                        // _CurrentLanuage. All three labels are in the parsers' skip tests, so
                        // polling stops updating these channels.
                        if (SysSetting._SysLanuage == "C")
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "屏蔽";
                        }
                        else if (SysSetting._SysLanuage == "S")
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "Inhabilitar";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "Disable";
                        }


                        if (SysSetting._SysLanuage == "C")
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "屏蔽";
                        }
                        else if (SysSetting._SysLanuage == "S")
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "Inhabilitar";
                        }
                        else
                        {
                            _equipTempSequenceAllOCList[iCount].equipOnOFF = "Disable";
                        }
                    }
                    // Frames are built in a second pass, after every selected channel has been
                    // labelled.
                    foreach (string strKeyCTS in strCheckCTSKey)
                    {
                        // The frame carries the key as its address field, and DataCRC appends the
                        // checksum.
                        sCMD = CRC.DataCRC("FE 06 " + strKeyCTS + " 02 00 00").ToUpper();
                        if (!string.IsNullOrEmpty(sCMD))
                        {
                            // Each frame is added twice to strSendBufferListAllOrder.
                            SysSetting.strSendBufferListAllOrder.Add(sCMD);
                            SysSetting.strSendBufferListAllOrder.Add(sCMD);//把地址加入发送链表
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors from labelling or queuing are both logged and shown to the user in a
                    // message box.
                    _log.Error(ex.Message + "\r\n" + ex.StackTrace);
                    System.Windows.MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
                }
                try
                {
                    // strSendBufferList is a different list from strSendBufferListAllOrder, which
                    // was just filled. It is emptied before the selection is cleared.
                    SysSetting.strSendBufferList.Clear();
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    _log.Error("CTS执行后取消选择 出错-" + ex.Message);
                }
            }
            catch (Exception x)
            {
                _log.Error(x.Message + "\r\n" + x.StackTrace);
            }

        }
        /// <summary>
        /// Saves _CTSFild and _CTSMoldAB as "field|mold" (for example "4|A") to hCTSequipMold.txt
        /// in the application's base directory. ReadMoldEquipCTSFromTxt reads the file back.
        /// </summary>
        private void saveMoldEquipCTSToTxt()
        {
            try
            {
                string strPreviousHideEquipCTSX = strPreviousHideEquipCTS.ToString().TrimEnd('|');
                string s_filePath1 = System.AppDomain.CurrentDomain.BaseDirectory + "hCTSequipMold.txt";
                DirectoryInfo di = new DirectoryInfo(s_filePath1);

                string sx = SysSetting._CTSFild + "|" + SysSetting._CTSMoldAB;
                byte[] dg;
                dg = System.Text.Encoding.Default.GetBytes(sx);
                // FileMode.Create replaces any existing file, so the file only ever holds the
                // latest pair.
                FileStream fs1 = new FileStream(s_filePath1, FileMode.Create); //创建写入文件   
                fs1.Write(dg, 0, dg.Length);
                fs1.Flush();
                // Any error while writing is caught and dropped, and the settings in memory are
                // not affected.
                fs1.Close();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads the first line of hCTSequipMold.txt into _CTSFild and _CTSMoldAB and returns that
        /// line, or an empty string if the file is missing.
        /// </summary>
        private string ReadMoldEquipCTSFromTxt()
        {
            string strHideEquipContent = string.Empty;
            string s_filePath = System.AppDomain.CurrentDomain.BaseDirectory + "hCTSequipMold.txt";
            try
            {
                if (File.Exists(s_filePath))
                {
                    using (StreamReader objReader1 = new StreamReader(s_filePath, Encoding.Default))
                    {
                        strHideEquipContent = objReader1.ReadLine();
                    }
                }
                else
                {
                    strHideEquipContent = String.Empty;
                }
                if (!string.IsNullOrEmpty(strHideEquipContent))
                {
                    // The fields are taken by fixed position, character 0 and character 2, so
                    // "4|A" gives "4" and "A". A line such as "4|" sets _CTSFild and then throws
                    // on the second Substring; the catch drops the error and _CTSMoldAB keeps its
                    // old value.
                    SysSetting._CTSFild = strHideEquipContent.Substring(0, 1);
                    SysSetting._CTSMoldAB = strHideEquipContent.Substring(2, 1);

                }
            }
            catch
            {
            }
            return strHideEquipContent;
        }
        /// <summary>
        /// Saves the indices of the hidden channels to hCTSequip.txt, using the list that
        /// GetEquipHideCTS builds in strPreviousHideEquipCTS.
        /// </summary>
        private void saveHideEquipCTSToTxt()
        {
            try
            {
                // The builder is cleared first so that GetEquipHideCTS starts from empty and old
                // entries are not written twice.
                strPreviousHideEquipCTS.Clear();
                GetEquipHideCTS();
                // Only the trailing '|' is removed, so "1|5|" is saved as "1|5".
                string strPreviousHideEquipCTSX = strPreviousHideEquipCTS.ToString().TrimEnd('|');
                string s_filePath1 = System.AppDomain.CurrentDomain.BaseDirectory + "hCTSequip.txt";
                DirectoryInfo di = new DirectoryInfo(s_filePath1);

                byte[] dg;
                dg = System.Text.Encoding.Default.GetBytes(strPreviousHideEquipCTSX);
                // FileMode.Create truncates the file, so the saved list replaces the previous one
                // completely.
                FileStream fs1 = new FileStream(s_filePath1, FileMode.Create); //创建写入文件   
                fs1.Write(dg, 0, dg.Length);
                fs1.Flush();
                fs1.Close();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 获取指定路径的文件的内容
        /// </summary>
        private string ReadHideEquipCTSFromTxt()
        {
            // Nothing here is wrapped in a try, so I/O errors reach the caller.
            string strHideEquipContent = string.Empty;
            string s_filePath = System.AppDomain.CurrentDomain.BaseDirectory + "hCTSequip.txt";
            if (File.Exists(s_filePath))
            {
                using (StreamReader objReader = new StreamReader(s_filePath, Encoding.Default))
                {
                    // Only the first line is read; the save method writes everything on one line.
                    strHideEquipContent = objReader.ReadLine();
                }
            }
            else
            {
                strHideEquipContent = string.Empty;
            }
            if (string.IsNullOrEmpty(strHideEquipContent))
            {
                strHideEquipContent = string.Empty;
            }
            else
            {
                strHideEquipContent = strHideEquipContent.Trim();
            }
            // InitHideEquipCTS is called even with an empty string and returns at once in that
            // case.
            InitHideEquipCTS(strHideEquipContent);
            return strHideEquipContent;
        }
        /// <summary>
        /// Turns a '|'-separated list of decimal channel indices into disabled labels on the
        /// matching list entries.
        /// </summary>
        void InitHideEquipCTS(string strHideEquipContentCTS)
        {
            try
            {
                if (string.IsNullOrEmpty(strHideEquipContentCTS))
                {
                    return;
                }
                string[] strAddress;
                // Splitting "1||5" gives an empty middle entry, which the check below skips.
                strAddress = strHideEquipContentCTS.Trim().Split('|');
                int iEquipNo = 0;
                foreach (string _strAddress in strAddress)
                {
                    if (!string.IsNullOrEmpty(_strAddress))
                    {
                        // The entries are parsed as decimal, unlike the button handlers, which
                        // read their selection keys as hex. A non-numeric entry throws, and the
                        // catch drops the error together with all the entries after it.
                        iEquipNo = System.Convert.ToInt32(_strAddress);
                        // An index past the end of the list is ignored; for example, with 16
                        // entries, 16 or more is skipped.
                        if (iEquipNo <= _equipTempSequenceAllOCList.Count-1)
                        {
                            //屏蔽
                            if (SysSetting._SysLanuage == "C")
                            {
                                _equipTempSequenceAllOCList[iEquipNo].equipOnOFF = "屏蔽";
                            }
                            else if (SysSetting._SysLanuage == "S")
                            {
                                _equipTempSequenceAllOCList[iEquipNo].equipOnOFF = "Inhabilitar";
                            }
                            else
                            {
                                _equipTempSequenceAllOCList[iEquipNo].equipOnOFF = "Disable";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// T9 启用CTS
        /// </summary>
        private void btnEnableTS_Click(object sender, RoutedEventArgs e)
        {
            // The outer try catches errors from reloading equipList; the inner blocks handle
            // queuing and clearing separately.
            try
            {
                try
                {
                    string sCMD = string.Empty;
                    string strCheckCTS = string.Empty;
                    // GetCheckCTSEquip("") fills strCheckCTSKey with the selected keys before the
                    // loop below.
                    GetCheckCTSEquip("");
                    GetEquipHideCTS();
                    foreach (string strKeyCTS in strCheckCTSKey)
                    {
                        // The enable action queues the same frame as btnHideTS_Click, adding it
                        // twice to strSendBufferListAllOrder.
                        sCMD = (CRC.DataCRC("FE 06 " + strKeyCTS + " 02 00 00")).ToUpper();
                        if (!string.IsNullOrEmpty(sCMD))
                        {
                            //CTS监控界面时发送阀值命令
                            SysSetting.strSendBufferListAllOrder.Add(sCMD);
                            SysSetting.strSendBufferListAllOrder.Add(sCMD);//把地址加入发送链表
                            // iequipNo is a class field, not a local variable, so it keeps the
                            // last enabled channel's index after the handler ends.
                            iequipNo = TCS.Common.Common.GetHexToValue(strKeyCTS);
                            // The stopped label is not in any skip test, so the next mode or time
                            // poll updates this channel again.
                            if (SysSetting._SysLanuage == "C")
                            {
                                _equipTempSequenceAllOCList[iequipNo].equipOnOFF = "关机";
                            }
                            else if (SysSetting._SysLanuage == "S")
                            {
                                _equipTempSequenceAllOCList[iequipNo].equipOnOFF = "Apagado";
                            }
                            else
                            {
                                _equipTempSequenceAllOCList[iequipNo].equipOnOFF = "Stop";
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    _log.Error("启用CTS  OpenEquipCTS" + x.Message + "\r\n" + x.StackTrace);
                }
                try
                {
                    ClearCheckCTS();
                }
                catch (Exception ex)
                {
                    // A failure to clear the selection is logged and does not stop equipList from
                    // being reloaded.
                    _log.Error("执行后取消选择 出错-" + ex.Message);
                }
                // equipList is rebuilt from _ts.GetEquipData for _pageCurrent through
                // DataEquipList, replacing the previous list.
                DataSet ds1 = _ts.GetEquipData(_pageCurrent);
                equipList = DataEquipList(ds1);
            }
            catch (Exception x)
            {
                _log.Error(x.Message + "\r\n" + x.StackTrace);
            }
           
        }
        #endregion

    }
}
