/*
 * Polls a serial-attached controller for a valve run/stop byte and a leak byte, and turns changes
 * in them into standby, stop or resume calls. Each exchange writes a hex command string through
 * _serialPortCtrl, sleeps a few milliseconds, reads the reply and, in most paths, drops it unless
 * CRC.CRCCalc over it returns "00 00". Reply bytes are picked by position in the space-separated
 * text: byte n starts at character 3n, so Substring(9,2) is the fourth byte and Substring(12,2)
 * the fifth. InitialReadMoldSensorState seeds the previous and current valve state to the same
 * value, so ReadMoldSensorState afterwards reacts only to edges between successive polls. The
 * methods share the strCode, strSendData and strReceiveData fields.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using log4net;
using System.Threading;
using TCS.Common;
using System.Data.SQLite;
using TCS.DataAccess;
using System.Net.Sockets;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Threading;
using TCS.BLL;
using TCS.DataOperate;
using System.Data.OleDb;
using System.IO.Ports;

namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Compares the new valve byte with the one kept from the previous poll and acts on the
        /// edge. With IsTwoFieldStandby set, a 01→00 edge starts a timer and enters the first
        /// standby stage, a following run of 00 readings enters the second stage once the
        /// first-stage wait has passed, and 00→01 resumes full automatic running; otherwise only
        /// the 01→00 edge acts. A null reply makes Trim throw, and the catch logs it.
        /// </summary>
        private void ReadMoldSensorState()
        {
            try
            {
                //接收数据
                {
                    //3秒读一次气阀状态(FFh)和传感器状态(01h)
                    strCode = "FF 01 00 00 00 01";  //00为操作指令，FF为气阀状态，01为传感器状态

                    strSendData = CRC.DataCRC(strCode).ToUpper();
                    if (!string.IsNullOrEmpty(strSendData))
                    {
                        Thread.Sleep(2);
                        _serialPortCtrl.SendData(strSendData);

                        Thread.Sleep(15);
                        //接收数据
                        strReceiveData = _serialPortCtrl.ReceiveData();
                        // A reply that fails the check leaves _MoldSensorStatePre unchanged, so a
                        // real edge is still seen on the next good read.
                        if (CRC.CRCCalc(strReceiveData.Trim()) != "00 00")
                        {
                            return;
                        }

                        _MoldSensorStateNow = strReceiveData.Substring(9, 2);   //气阀状态 FFh 0设备停机 1设备运行

                        //两个计时时间段
                        if (IsTwoFieldStandby)
                        {

                            #region 第一次00待机时间不为0，第二次00待机时间为0，，1为工作状态
                            // Running-to-stopped edge; dt10 records when it happened and is the
                            // base for the second-stage timer below.
                            if (_MoldSensorStateNow == "00" && _MoldSensorStatePre == "01")
                            {
                                //工作时间（从开机时到第一次待机检测）
                                dt10 = System.DateTime.Now;
                                isStartTime = true;//启用第二次计时
                                _MoldSensorStatePre = strReceiveData.Substring(9, 2);
                                // The stop path needs standby enabled and the wait time setting
                                // equal to the string "0"; any other combination, including
                                // standby switched off, goes to the first standby stage.
                                if (_isMoldStandByEnable && strSetWaitTime == "0")
                                {
                                    //联动模式与气阀待机模式互斥 mode接IG防止异常时间入库
                                    AlarmCancel();
                                    //联动待机模式无效时：
                                    StopEquip();
                                }
                                else
                                {
                                    StandbyEquip01();
                                }

                            }
                            else if (_MoldSensorStateNow == "00" && _MoldSensorStatePre == "00")
                            {
                                //第二次检测开始（从第一次00开始算10分钟待机计时）
                                //1)工作时间从第一次00开始算10分钟待机计时
                                if (isStartTime)
                                {
                                    dt00 = System.DateTime.Now;
                                    timeSpan00 = dt00 - dt10;
                                    if (timeSpan00.TotalSeconds >= Convert.ToDouble(SysSetting.strSetWaitTime01Value) * 60 - 3)//-3避免计数超标
                                    {
                                        StandbyEquip02();
                                        // Clearing the flag makes the second stage fire once per
                                        // stop; further 00 readings only update the previous state
                                        // until the next 01→00 edge sets it again.
                                        isStartTime = false;//结束第二次计时
                                    }
                                }
                                //非常重要
                                _MoldSensorStatePre = strReceiveData.Substring(9, 2);
                            }
                            else if (_MoldSensorStateNow == "01" && _MoldSensorStatePre == "00")
                            {
                                // Stopped-to-running edge.
                                EquipAutoAll();
                                _MoldSensorStatePre = strReceiveData.Substring(9, 2);//自动运行完整流程
                            }
                            // Runs after every branch, including 01 followed by 01, so in this
                            // mode the previous state always holds the latest good reading.
                            _MoldSensorStatePre = strReceiveData.Substring(9, 2);
                            #endregion

                        }
                        else
                        {
                            #region 首次待机正常，01无信息时待机和恢复工作
                            // Single-stage mode: only the running-to-stopped edge triggers an
                            // action; every other combination just records the reading.
                            if (_MoldSensorStateNow == "00" && _MoldSensorStatePre == "01")
                            {
                                _MoldSensorStatePre = strReceiveData.Substring(9, 2);
                                if (_isMoldStandByEnable && strSetWaitTime == "0")
                                {
                                    //联动模式与气阀待机模式互斥 mode接IG防止异常时间入库
                                    AlarmCancel();
                                    //联动待机模式无效时：
                                    StopEquip();
                                }
                                else
                                {

                                    StandbyEquip();
                                }

                            }
                            else
                            {
                                _MoldSensorStatePre = strReceiveData.Substring(9, 2);
                            }
                            #endregion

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
        /// Get Leak Signal
        ///Read Signal ：FF 03 00 06 00 01 71 D5
        ///Receive Signal  ：ff 03 02 00 01 21 78  
        /// </summary>
        private void GetLeakSignal()
        {
            // The request literal already ends with its own two check bytes, so unlike the other
            // requests it is not passed through CRC.DataCRC.
            try
            {
                //读漏水信号
                strSendData = "FF 03 00 06 00 01 71 D5";
                Console.WriteLine("Read Signal  ：" +  strSendData);

                if (!string.IsNullOrEmpty(strSendData))
                {
                    Thread.Sleep(2);
                    _serialPortCtrl.SendData(strSendData);
                    Thread.Sleep(15);
                    //接收数据
                    strReceiveData = _serialPortCtrl.ReceiveData();
                    if (CRC.CRCCalc(strReceiveData.Trim()) != "00 00")
                    {
                        return;
                    }
                    Console.WriteLine("Receive Signal  ：" + strReceiveData);
                    // Fifth byte of the reply; for the sample reply "ff 03 02 00 01 21 78" this
                    // gives "01".
                    _MoldSensorStateNowLeak = strReceiveData.Substring(12, 2);
                    Console.WriteLine("_MoldSensorStateNowLeak ：" + _MoldSensorStateNowLeak);
                    // Edge counting runs only when standby is enabled, leak detection is on and
                    // the wait time is not "0"; otherwise the recording flag is forced off and the
                    // previous leak byte is not updated.
                    if (_isMoldStandByEnable && SysSetting.IsLeakDetect && strSetWaitTime != "0")
                    {
                        if (_MoldSensorStateNowLeak == "01" && _MoldSensorStatePreLeak == "00")//低到高
                        {
                            Console.WriteLine("1 _MoldSensorStatePre ：" + _MoldSensorStatePreLeak);

                            // Rising edges are counted until the count reaches
                            // _ZeroToOneCycleCount, and only a rising edge after that turns
                            // recording on. Example: with a threshold of 3 and a count starting at
                            // 0, edges one to three raise the count to 3 and the fourth edge sets
                            // IsLeakDetectDataStart.
                            if (SysSetting.IsLeakDetectDataStartCount >= SysSetting._ZeroToOneCycleCount)
                            {
                                //激活计数（低到高）达到设定次数启动记录
                                SysSetting.IsLeakDetectDataStart = true;
                                Console.WriteLine(string.Format("truetruetruetruetruetruetrue:start: from 0 to 1：{0} Times：{1},Ready to record", SysSetting.IsLeakDetectDataStart, SysSetting.IsLeakDetectDataStartCount));

                            }
                            else
                            {
                                //激活计数（低到高）
                                SysSetting.IsLeakDetectDataStartCount++;
                                Console.WriteLine(string.Format("from 0 to 1：{0} Times：{1}", SysSetting.IsLeakDetectDataStart, SysSetting.IsLeakDetectDataStartCount));

                            }
                        }
                        else if (_MoldSensorStateNowLeak == "00" && _MoldSensorStatePreLeak == "01")//高到低
                        {
                            //读到数据0关闭记录
                            SysSetting.IsLeakDetectDataStart = false;
                            // The count is left as it is on a falling edge, so once it has reached
                            // the threshold the next rising edge turns recording back on at once.
                            Console.WriteLine(string.Format("FALSEFALSEFALSEFALSEFALSEFALSE:from 1 to 0 ：{0} Times：{1}", SysSetting.IsLeakDetectDataStart, SysSetting.IsLeakDetectDataStartCount));

                        }
                        // Stored whether or not an edge was seen, so the next poll compares
                        // against this reading.
                        _MoldSensorStatePreLeak = strReceiveData.Substring(12, 2);

                    }
                    else
                    {
                        SysSetting.IsLeakDetectDataStart = false;
                        //无数据 ，不记录
                        Console.WriteLine(string.Format("----------No signal ， donot record：{0} times：{1}；Signal {2}，LeackDetectOpenOr:{3}，wait time: {4}",
                            SysSetting.IsLeakDetectDataStart, SysSetting.IsLeakDetectDataStartCount,_isMoldStandByEnable,SysSetting.IsLeakDetect, strSetWaitTime));

                    }

                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Requests one value and joins the fourth and fifth reply bytes into a four-digit hex
        /// string passed to Common.Common.GetHexToValue, storing the result as text in
        /// StandbyTimeEnable. Unlike the other reads it checks only that the reply is non-empty,
        /// with no CRC test and no catch, so a reply shorter than 14 characters throws
        /// ArgumentOutOfRangeException to the caller.
        /// </summary>
        private void ReadStandbyTime()
        {
            Thread.Sleep(5);
            strSendData = CRC.DataCRC("FF 03 00 03 00 01").ToUpper();
            _serialPortCtrl.SendData(strSendData);
            Thread.Sleep(20);//需要时间接收
            strReceiveData = _serialPortCtrl.ReceiveData();
            if (!string.IsNullOrEmpty(strReceiveData))
            {
                // Example: reply bytes "00" and "1E" are joined as "001E" before conversion.
                StandbyTimeEnable = Common.Common.GetHexToValue(strReceiveData.Substring(9, 2).ToString() + strReceiveData.Substring(12, 2).ToString()).ToString();

            }
        }

        private void InitialReadMoldSensorState()
        {
            try
            {


                //初始化时读气阀待机设定值
                string strEquipEnable = EquipOperator.GetEquipSet(SysSetting.strSetEquipEnable);
                // "ON" checks the on radio button and sets both flags, any other non-empty value
                // checks the off button and clears them, and an empty or missing setting leaves
                // the flags as they were.
                if (!string.IsNullOrEmpty(strEquipEnable))
                {
                    if (strEquipEnable == "ON")
                    {
                        RBEquipEnableO.IsChecked = true;
                        _isMoldStandByEnable = true;//气阀开关
                        SysSetting.bSetEquipEnable = true;//气阀开关
                    }
                    else
                    {
                        RBEquipEnableF.IsChecked = true;
                        _isMoldStandByEnable = false;
                        SysSetting.bSetEquipEnable = false;
                    }
                }
                //初始化状态
                //3秒读一次气阀RUNSTOP(FFh)和侦测感应器MALE
                strCode = "FF 01 00 00 00 01";
                // Same poll request as ReadMoldSensorState, sent once at start-up.
                strSendData = CRC.DataCRC(strCode).ToUpper();
                if (!string.IsNullOrEmpty(strSendData))
                {
                    Thread.Sleep(2);
                    _serialPortCtrl.SendData(strSendData);
                    Thread.Sleep(15);//需要时间接收
                    //接收模貝信息
                    strReceiveData = _serialPortCtrl.ReceiveData();
                    if (!string.IsNullOrEmpty(strReceiveData))
                    {
                        if (CRC.CRCCalc(strReceiveData.Trim()) != "00 00")
                        {
                            return;
                        }

                        // Setting current and previous to the same byte means the first
                        // ReadMoldSensorState poll sees no edge unless the state changed after
                        // this read. An empty reply or a failed check leaves both fields as they
                        // were.
                        _MoldSensorStateNow = strReceiveData.Substring(9, 2);//气阀状态 FFh 0设备停机 1设备运行

                        _MoldSensorStatePre = strReceiveData.Substring(9, 2);//气阀状态 FFh 0设备停机 1设备运行
                    }
                }
                 
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Keeps the stored temperature patch as an int and shows its raw text; Convert.ToInt32
        /// returns 0 for a null string but throws FormatException on non-numeric text, and nothing
        /// here catches it.
        /// </summary>
        private void GetTempPatchValue()
        {
            string strTempPatch = EquipOperator.GetEquipSet(SysSetting.strSetTempPatch);
            iTempPatch = Convert.ToInt32(strTempPatch);
            SetTempPatch.Text = strTempPatch;
        }

        /// <summary>
        /// 0号待机
        /// </summary>
        private void StandbyEquip()
        {
            // Single-stage standby: percent and wait time come from the stored settings through
            // EquipOperator.GetEquipSet, are formatted as at least two uppercase hex digits (30
            // gives "1E", 5 gives "05") and go through StrToByte to the setters, then the standby
            // command is sent twice, 2 ms apart. With the port closed the command is skipped, but
            // the two setters have already run.
            try
            {
                //data:Percent 0b 00 b0
                int intModulePercent = Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetStandbyPercent));
                string strModulePercentHex = intModulePercent.ToString("X2");
                SetStandbyPercentFun(StrToByte(strModulePercentHex));

                //data:Time 0b 01 e6
                int intModuleTime = Convert.ToInt32(EquipOperator.GetEquipSet(SysSetting.strSetWaitTime));
                string strModuleTimeHex = intModuleTime.ToString("X2");
                SetStandbyTime(StrToByte(strModuleTimeHex));

                string strResult = string.Empty;
                if (_serialPortCtrl._Com.IsOpen)
                {
                    string strStandbyData = CRC.DataCRC("00 06 00 01 00 03").ToUpper();
                    if (!string.IsNullOrEmpty(strStandbyData))
                    {
                        Thread.Sleep(2);
                        _serialPortCtrl.SendData(strStandbyData);
                        Thread.Sleep(2);
                        //第二次发送
                        _serialPortCtrl.SendData(strStandbyData);
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// 0+1号待机
        /// </summary>
        private void StandbyEquip01()
        {
            // Same sequence as StandbyEquip, but percent and wait time come from the first-stage
            // values in SysSetting; isStandby01 is set only when the port was open.
            try
            {
                //data:Percent 0b 00 b0
                int intModulePercent = Convert.ToInt32(SysSetting.strSetStandbyPercent01Value);
                string strModulePercentHex = intModulePercent.ToString("X2");
                SetStandbyPercentFun(StrToByte(strModulePercentHex)); 

                //data:Time 0b 01 e6
                int intModuleTime = Convert.ToInt32(SysSetting.strSetWaitTime01Value);
                string strModuleTimeHex = intModuleTime.ToString("X2");
                SetStandbyTime(StrToByte(strModuleTimeHex));

                string strResult = string.Empty;
                if (_serialPortCtrl._Com.IsOpen)
                {
                    string strStandbyData = CRC.DataCRC("00 06 00 01 00 03").ToUpper();
                    if (!string.IsNullOrEmpty(strStandbyData))
                    {
                        Thread.Sleep(2);
                        _serialPortCtrl.SendData(strStandbyData);
                        Thread.Sleep(2);
                        //第二次发送
                        _serialPortCtrl.SendData(strStandbyData);
                    }
                    isStandby01 = true;
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void StandbyEquip01Signal()
        {
            // Repeats StandbyEquip01 step for step, including setting isStandby01 only when the
            // port is open.
            try
            {
                //data:Percent 0b 00 b0
                int intModulePercent = Convert.ToInt32(SysSetting.strSetStandbyPercent01Value);
                string strModulePercentHex = intModulePercent.ToString("X2");
                SetStandbyPercentFun(StrToByte(strModulePercentHex));

                //data:Time 0b 01 e6
                int intModuleTime = Convert.ToInt32(SysSetting.strSetWaitTime01Value);
                string strModuleTimeHex = intModuleTime.ToString("X2");
                SetStandbyTime(StrToByte(strModuleTimeHex));

                string strResult = string.Empty;
                if (_serialPortCtrl._Com.IsOpen)
                {
                    string strStandbyData = CRC.DataCRC("00 06 00 01 00 03").ToUpper();
                    if (!string.IsNullOrEmpty(strStandbyData))
                    {
                        Thread.Sleep(2);
                        _serialPortCtrl.SendData(strStandbyData);
                        Thread.Sleep(2);
                        //第二次发送
                        _serialPortCtrl.SendData(strStandbyData);
                    }
                    isStandby01 = true;
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void StandbyEquip02()
        {
            // Second stage: applies the second-stage percent and a fixed time without sending the
            // standby command, then clears isStandby01.
            try
            {
                //data:Percent 0b 00 b0
                int intModulePercent = Convert.ToInt32(SysSetting.strSetStandbyPercent02Value);
                string strModulePercentHex = intModulePercent.ToString("X2");
                SetStandbyPercentFun(StrToByte(strModulePercentHex));

                int intModuleTime = 9999;
                // "X2" sets only a minimum width, so 9999 formats as "270F", four hex digits.
                string strModuleTimeHex = intModuleTime.ToString("X2");
                SetStandbyTime(StrToByte(strModuleTimeHex));
                isStandby01 = false;
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}
