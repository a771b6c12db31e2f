/*
 * Drives one monitor window's serial traffic and its on-screen captions. The bindable properties
 * notify WPF bindings, and EngBtn and SpanishBtn relabel the window's controls for one language.
 * StopEquip and StartEquip only append command frames to the shared lists
 * SysSetting.strSendBufferList and strSendBufferListAllOrder. Those frames reach the port when
 * ReadEquipForLoop drains the lists, so their order in the lists is the order they are sent.
 * ReadEquipForLoop is one polling pass: it checks the relay inputs through DetectStop and
 * DetectFlankSignal, then for each zone from index iItem it forwards any pending host request,
 * drains both queues and reads the zone. strSendData and strReceiveData are scratch fields that
 * every exchange reuses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data.OleDb;
using System.Data.Sql;
using System.Threading;
using TCS.BLL;
using TCS.Common;
using TCS.DataAccess;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using System.Windows.Threading;

namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 语言
        /// <summary>
        /// The value is stored before OnPropertyChanged is raised, so a binding that re-reads the
        /// property during the notification already sees the new text.
        /// </summary>
        public string STRTempEnviroment
        {
            get
            {
                return _TempEnviroment;
            }
            set
            {
                _TempEnviroment = value;
                OnPropertyChanged("STRTempEnviroment");
            }
        }
        /// <summary>
        /// Same pattern as STRTempEnviroment: store, then notify under the property's exact name so
        /// WPF bindings refresh.
        /// </summary>
        public string StandbyTimeEnable
        {
            get
            {
                return _StandbyTimeEnable;
            }
            set
            {
                _StandbyTimeEnable = value;
                OnPropertyChanged("StandbyTimeEnable");
            }
        }
        /// <summary>
        /// Holds a WPF Brush rather than a colour name, so a binding can use it directly as a fill
        /// or foreground.
        /// </summary>
        public System.Windows.Media.Brush SignalStateColor
        {
            get
            {
                return signalStateColor;
            }
            set
            {
                signalStateColor = value;
                this.OnPropertyChanged("SignalStateColor");
            }
        }
        /// <summary>
        /// The string passed in must match the property name exactly, or WPF bindings will not
        /// refresh. With no subscribers the event is null and the call does nothing.
        /// </summary>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// WPF bindings subscribe here when the window is used as a data context.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #region 英语
        /// <summary>
        /// Sets the English caption of each control it names and records "E" in _CurrentLanuage.
        /// SpanishBtn touches the same controls in the same order, so a control added to one list
        /// needs adding to the other to switch both ways.
        /// </summary>
        private void EngBtn()
        {
            //界面按钮状态

            #region Host
            Btn_ModelCheck.Content = "MoldSetup";
            btn_Stop.Content = "Stop";
            btn_Start.Content = "Start";
            btn_Wait.Content = "Standby";
            btn_ParamSet.Content = "Setting";
            btn_Alarm.Content = "Alarm";
            // The three checks are independent. A _TimeSequence value other than "CTS", "CVS" or
            // empty leaves btn_Sequence with whatever caption it had before.
            if (SysSetting._TimeSequence == "CTS")
            {
                btn_Sequence.Content = "Timer";
            }
            if (SysSetting._TimeSequence == "CVS")
            {
                btn_Sequence.Content = "ControlVoltage"; ;
            }
            if (SysSetting._TimeSequence == "")
            {
                btn_Sequence.Content = "";
            }
            btn_Shutdown.Content = "Disable";
            btn_startEquip.Content = "Enable";
            btn_Auto.Content = "Auto";
            btn_Manual.Content = "Manual";
            btn_Set.Content = "Temp";
            btn_CheckAll.Content = "SelectAll";
            btn_ScanNew.Content = "Scan";
            // page, datapageModel and pageVoltage are paging controls whose own Previous and Next
            // buttons are relabelled here as well.
            page.btnPrev.Content = "Previous";
            page.btnNext.Content = "Next";
            datapageModel.btnPrev.Content = "Previous";
            datapageModel.btnNext.Content = "Next";
            Btn_Close.Content = "Off PC";
            btn_percent.Content = "Percent";
            #endregion
            // The language code is set in the middle of the caption updates. If an earlier
            // assignment throws, the method stops and this code is not recorded.
            _CurrentLanuage = "E";
            // 模温模具语言
            #region 模温模具
            #region MoldSetup
            btnMoldName.Content = "Mold Name";
            btnExportModel.Content = "Load Mold";
            btnSaveModel.Content = "Save Mold";
            btnModelBack.Content = "Return";
            #endregion

            #region Error Log
            lblErrorTitle.Content = "Error Log";
            // Headers are addressed by column position. The grid needs at least three columns, and
            // reordering them would put these captions over the wrong data.
            TroubleList.Columns[0].Header = "Zone";
            TroubleList.Columns[1].Header = "Error Information";
            TroubleList.Columns[2].Header = "Time";
            BtnTroubleClear.Content = "Clear Alarm";
            BtnBackTrouble.Content = "Return";
            #endregion

            #region Set
            btnBack.Content = "Return";
            #endregion

            #region 参数设置
            lblParamTitle.Content = "Parameter Setting";
            lblSensorType.Content = "T/C Type";
            lblSoftStartTime.Content = "SoftStart Time";
            lblMinute.Content = "Minute";
            lblMinute2.Content = "Minute";
            lblMinuteEquipEnableMinute.Content = "Minute";
            lblTempPatch.Content = "Temp compensation setting";
            lblTempUnit.Content = "Temp Unit";
            lblEnable.Content = "T/C Wiring Detection";
            RBEquipEnableF.Content = "OFF";
            RBEquipEnableO.Content = "ON";
            RBSensorEnableF.Content = "OFF";
            RBSensorEnableO.Content = "ON";
            RBTimeSequenceF.Content = "OFF";
            RBTimeSequenceO.Content = "ON";
            lblEquipEnable.Content = "Remote Standby Option";
            lblTimeSequence.Content = "Timer";
            btnHighTemAlarm.Content = "Over Temp Setting";
            btnLowTemAlarm.Content = "Under Temp Setting";
            lblStandbyTime.Content = "Standby Time";
            lblPercentSet.Content = "Standby Output Percent";
            btnPIDSet.Content = "Pid Tunning";
            btnReset.Content = "Admin Login";
            lblTempEnviroment.Content = "Current Environment Temp";
            lblPoint.Content = "ShowDecimalPoint";
            RBPointO.Content = "Y";
            RBPointF.Content = "N";
            #endregion

            // The following captions belong to the CTS sequence page and are set regardless of the
            // current _TimeSequence value.
            btnCheckAllTS.Content = "Sel All";
            btnManualTSO.Content = "Gate Open";
            btnManualTSF.Content = "Gate Close";
            btnAutoTS.Content = "Auto";

            btnModelTSA.Content = "Mode-A";
            btnModelTSB.Content = "Mode-B";

            btnTwoTimeTS.Content = "TwoPhases";
            btnFourTimeTS.Content = "FourPhases";

            btnHideTS.Content = "Disable";
            btnEnableTS.Content = "Enable";
            btnTempCtrl.Content = "BackToTempControl";
            tbTimeT1.Text = "T1 Time";
            tbTimeT2.Text = "T2 Time";
            tbTimeT3.Text = "T3 Time";
            tbTimeT4.Text = "T4 Time";
            tbInjectionSignal.Text = "Injection Signal";

            #region Voltage SequenceCVS
            // Captions for the CVS voltage page, including its own paging control.
            btnClostCVS.Content = "Close";
            btnOpenCVS.Content = "Open";

            btnTempCtrlCVS.Content = "BackTemp";
            btnSettingCVS.Content = "Setting";
            btnCheckAllCVS.Content = "SelectAll";
            btnHideCVS.Content = "Disable";
            btnEnableCVS.Content = "Enable";
            btnEnableScanNewCVS.Content = "Scan";

            pageVoltage.btnPrev.Content = "Previous";
            pageVoltage.btnNext.Content = "Next";

            btnVoltageCheck.Content = "Check Voltage";
            #endregion
            #endregion
        }
        #endregion
        #region 西班牙语
        /// <summary>
        /// Mirrors EngBtn control for control with Spanish text and records "S" in _CurrentLanuage.
        /// </summary>
        private void SpanishBtn()
        {
            //主界面按钮状态
            #region Host
            Btn_ModelCheck.Content = "MoldeConfig";
            btn_Stop.Content = "Parar";
            btn_Start.Content = "Iniciar";
            btn_Wait.Content = "Standby";
            btn_ParamSet.Content = "ajuste";
            btn_Alarm.Content = "Alarma";
            // Same three independent checks as the English version: any other _TimeSequence value
            // leaves the caption unchanged.
            if (SysSetting._TimeSequence == "CTS")
            {
                btn_Sequence.Content = "Timer";
            }
            if (SysSetting._TimeSequence == "CVS")
            {
                btn_Sequence.Content = "Control de Voltaje"; ;
            }
            if (SysSetting._TimeSequence == "")
            {
                btn_Sequence.Content = "";
            }
            btn_Shutdown.Content = "Inhabilitar";
            btn_startEquip.Content = "Habilitar";
            btn_Auto.Content = "Auto";
            btn_Manual.Content = "Manual";
            btn_Set.Content = "Temp";
            btn_CheckAll.Content = "Selec todo";
            btn_ScanNew.Content = "Escanear";
            page.btnPrev.Content = "Previos";
            page.btnNext.Content = "Siguiente";
            datapageModel.btnPrev.Content = "Previos";
            datapageModel.btnNext.Content = "Siguiente";

            Btn_Close.Content = "Apagar";
            btn_percent.Content = "Porcentaje";
            #endregion
            // Recorded after the main-screen captions, at the same point as in the English
            // version.
            _CurrentLanuage = "S";
            // 模温模具-语言

            #region 模温模具
            #region MoldSetup
            btnMoldName.Content = "Nombre molde";
            btnExportModel.Content = "Carga molde";
            btnSaveModel.Content = "Salvar molde";
            btnModelBack.Content = "Volver";
            #endregion

            #region Error Log
            lblErrorTitle.Content = "Error Log";
            // Positional headers, as in the English version, so the column order must stay the
            // same.
            TroubleList.Columns[0].Header = "Zona";
            TroubleList.Columns[1].Header = "Error informacion";
            TroubleList.Columns[2].Header = "tiempo";
            BtnTroubleClear.Content = "Borrar alarma";
            BtnBackTrouble.Content = "Volver";
            #endregion

            #region Set
            btnBack.Content = "Volver";
            #endregion

            #region 参数设置
            lblParamTitle.Content = "Parametro ajuste";
            lblSensorType.Content = "Tipo de termopar";
            lblSoftStartTime.Content = "Arranque suave tiempo";
            lblMinute.Content = "Minuto";
            lblMinute2.Content = "Minuto";
            lblMinuteEquipEnableMinute.Content = "Minuto";
            lblTempPatch.Content = "Temp compensacion configuracion";
            lblTempUnit.Content = "Unidad de temperatura";
            lblEnable.Content = "Deteccion de cableado";
            RBEquipEnableF.Content = "Apagar";
            RBEquipEnableO.Content = "Encender";
            RBSensorEnableF.Content = "Apagar";
            RBSensorEnableO.Content = "Encender";
            RBTimeSequenceF.Content = "Apagar";
            RBTimeSequenceO.Content = "Encender";
            lblEquipEnable.Content = "Remoto Stand by option";
            lblTimeSequence.Content = "Timer";
            btnHighTemAlarm.Content = "Alarma alta ajuste";
            btnLowTemAlarm.Content = "Alarma baja ajuste";
            lblStandbyTime.Content = "Stand by tiempo";
            lblPercentSet.Content = "Stand by porcentaje salida";
            btnPIDSet.Content = "Pid Tunning";
            btnReset.Content = "Administrador login";
            lblTempEnviroment.Content = "Actual Temp Ambiente";
            lblPoint.Content = "Mostrarpuntodecimal";
            RBPointO.Content = "S";
            RBPointF.Content = "N";
            #endregion

            // CTS sequence page captions, set whatever the current _TimeSequence value is.
            btnCheckAllTS.Content = "Selec todo";
            btnManualTSO.Content = "Valvula abierta";
            btnManualTSF.Content = "Valvula cerrada";
            btnAutoTS.Content = "Auto";

            btnModelTSA.Content = "Modo-A";
            btnModelTSB.Content = "Modo-B";

            btnTwoTimeTS.Content = "Dos phases";
            btnFourTimeTS.Content = "Cuatro phases";

            btnHideTS.Content = "Inhabilitar";
            btnEnableTS.Content = "Habilitar";
            btnTempCtrl.Content = "VolverTempControl";
            tbTimeT1.Text = "T1 tiempo";
            tbTimeT2.Text = "T2 tiempo";
            tbTimeT3.Text = "T3 tiempo";
            tbTimeT4.Text = "T4 tiempo";
            tbInjectionSignal.Text = "Senal de injeccion";

            #region Voltage SequenceCVS
            // CVS voltage page captions, paired one for one with the English list.
            btnClostCVS.Content = "Cerrar";
            btnOpenCVS.Content = "Abierto";

            btnTempCtrlCVS.Content = "VolverTempControl";
            btnSettingCVS.Content = "Configuraciones";
            btnCheckAllCVS.Content = "Selec todo";
            btnHideCVS.Content = "Inhabilitar";
            btnEnableCVS.Content = "Habilitar";
            btnEnableScanNewCVS.Content = "Escanear";
            pageVoltage.btnPrev.Content = "Previos";
            pageVoltage.btnNext.Content = "Siguiente";

            btnVoltageCheck.Content = "Checar Voltaje";
            #endregion
            #endregion
        }
        #endregion
        #endregion

        #region Command
        /// <summary>
        /// 停止命令 - 加入发送队列
        /// </summary>
        private void StopEquip()
        {
            // Any exception is logged with its stack trace and swallowed, so a caller cannot tell
            // whether the frames were queued.
            try
            {
                string strCRC = string.Empty;
                string strPreCode = string.Empty;
                // GetEquipHide runs before the port check, so it is called even when the port is
                // closed and nothing else is queued.
                GetEquipHide();
                // With the port closed the method returns without queuing, so no stop frames wait
                // for the port to reopen.
                if (!_serialPortCtrl._Com.IsOpen)
                    return;
                // Each frame is built from hex text by CRC.DataCRC and upper-cased, then appended
                // to strSendBufferListAllOrder. The polling loop sends that list in order, with no
                // follow-up read.
                strPreCode = CRC.DataCRC("FE 06 FF 02 00 00").ToUpper();
                SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                strPreCode = CRC.DataCRC("00 06 00 01 00 01").ToUpper();
                if (!string.IsNullOrEmpty(strPreCode))
                {
                    // The same frame is queued twice, so the loop sends it twice in a row.
                    SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                    SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                }
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        /// <summary>
        /// 启动命令 - 加入发送队列
        /// </summary>
        private void StartEquip()
        {
            // Unlike StopEquip there is no port check: the frames are queued even while the port
            // is closed and wait in the lists until the loop sends them.
            try
            {
                string strCRC = string.Empty;
                string strPreCode = string.Empty;
                // This literal is queued as written and is not passed through CRC.DataCRC, unlike
                // the frames built below.
                strPreCode = "00 06 00 01 00 02 58 1A";
                if (!string.IsNullOrEmpty(strPreCode))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                    SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                    // isDetectTemp is set between the two pairs of queued frames, before any of
                    // them has actually been sent.
                    SysSetting.isDetectTemp = true;
                    SysSetting.strSendBufferListAllOrder.Add("FF 05 00 03 00 00 28 14");
                    SysSetting.strSendBufferListAllOrder.Add("FF 05 00 03 00 00 28 14");
                }
                // ParamValueBind runs before the CTS branch, so any values it refreshes are in
                // place before the sequence methods below are called.
                ParamValueBind();
                //时间模式
                if (SysSetting._TimeSequence == "CTS")
                {
                    // Only "2" selects the two-phase setup. Any other value, including empty,
                    // selects four phases.
                    if (SysSetting._CTSFild == "2")
                    {
                        SetTwoTimes("");
                    }
                    else
                    {
                        SetFourTimes("");
                    }
                    ShowStarCTS("");
                    #region 普通转换器开启后按原来命令发送

                    // This frame goes into the ordered list, while the per-key frames built below
                    // go into strSendBufferList.
                    strPreCode = CRC.DataCRC("FE 06 FF 02 00 00").ToUpper();
                    SysSetting.strSendBufferListAllOrder.Add(strPreCode);
                    // GetEquipHideCTS is called just before strHideEquipCTSKey is read, so the
                    // keys used below reflect that call.
                    GetEquipHideCTS();
                    // Each element is tested against the same list it comes from, so the result
                    // holds every key in list order, duplicates included, as a new list.
                    var queryEquipOn = strHideEquipCTSKey.Where(x => strHideEquipCTSKey.Any(y => y == x)).ToList();
                    string strFild = String.Empty;
                    foreach (string key in queryEquipOn)
                    {
                        // The key is placed as the second hex field. Because these frames start
                        // with "FE", which is neither "00" nor "FF", the loop follows each one
                        // with a read of address FE and parses the reply.
                        strPreCode = CRC.DataCRC("FE 06 " + key + " 02 00 00").ToUpper();
                        if (!string.IsNullOrEmpty(strPreCode))
                        {
                            SysSetting.strSendBufferList.Add(strPreCode);
                            SysSetting.strSendBufferList.Add(strPreCode);
                        }
                    }
                    #endregion
                }
                // These two go in after the CTS frames, so in CTS mode they are sent after the FE
                // frame. strSendBufferListAllOrder ends up holding four copies of this frame: two
                // from the start of the method and two here.
                SysSetting.strSendBufferListAllOrder.Add("00 06 00 01 00 02 58 1A");
                SysSetting.strSendBufferListAllOrder.Add("00 06 00 01 00 02 58 1A");
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }
        #endregion

        #region SendCommand
        /// <summary>
        /// 停止模输出
        /// Onoff地址-410004
        /// 继电器状态读取命令
        /// FF 03 00 05 00 01 81 D5
        /// FF 03 02 00 01 33 44
        /// </summary>
        string strOffFlag = "";//开关机标志 
        /// <summary>
        /// Starts as "0", which matches neither "00" nor "01", so the first "01" read after
        /// start-up cannot trigger OffPC on its own.
        /// </summary>
        string strOffFlagPre = "0";//开关机标志

        string strFlankSignalFlag = "";//脉冲信号标志 
        /// <summary>
        /// Also starts as "0", so the first reading never counts as a falling edge from "01".
        /// </summary>
        string strFlankSignalFlagPre = "0";//脉冲信号标志


        /// <summary>
        /// True from the moment StandbyEquip01 is sent until StandbyEquip02 fires.
        /// </summary>
        bool isStartTimeOFSignal = false;

        /// <summary>
        /// Moment the first standby command was sent, used as the start of the wait for the second
        /// one.
        /// </summary>
        DateTime dt10OFSignal;
        DateTime dt00OFSignal;

        TimeSpan timeSpan00OFSignal;

        /// <summary>
        /// Guards StandbyEquip01 so it is sent once per period during which the input reads "01".
        /// It is cleared on the falling edge.
        /// </summary>
        bool issendStandby01 = false;
        /// <summary>
        /// Reads one relay input and shuts the PC down through OffPC when the input reads "01" on
        /// two consecutive polls, or after a "00". A reply with fewer than five fields leaves the
        /// previous flag untouched.
        /// </summary>
        private void DetectStop() //继电器通讯
        {
            try
            {
                strSendData = "FF 03 00 05 00 01 81 D5";
                // Fixed delays surround the exchange: 2 ms before sending and 12 ms before reading
                // the reply.
                Thread.Sleep(2);
                _serialPortCtrl.SendData(strSendData);
                Thread.Sleep(12);
                strReceiveData = _serialPortCtrl.ReceiveData();
                // The reply is split on single spaces and field index 4 is taken as the flag. For
                // example, "FF 03 02 00 01 33 44" gives "01".
                string[] arrReply = strReceiveData.Trim().Split(' ');
                if (arrReply.Length > 4)
                {
                    strOffFlag = arrReply[4].ToString();
                    // && binds tighter than ||, so this reads as flag == "01" and (previous ==
                    // "00" or previous == "01"). After start-up the first "01" only sets the
                    // previous flag, and the next "01" shuts down.
                    if (strOffFlag == "01" && strOffFlagPre == "00" || strOffFlag == "01" && strOffFlagPre == "01")
                    {
                        // The previous flag is recorded after OffPC returns, and the method
                        // returns before the common update below.
                        this.OffPC();
                        strOffFlagPre = strOffFlag;

                        return;
                    }
                    strOffFlagPre = strOffFlag;
                }
            }
            catch (Exception ex)
            {
                // The last reply text is logged along with the message, which shows what was being
                // parsed when the error occurred.
                _log.Error("DetectStop--" + strReceiveData + ex.Message);
            }
        }
        /// <summary>
        /// Turns one relay input into a standby sequence. The first "01" sends standby 1 and starts
        /// a timer. Later "01" readings send standby 2 once the wait time has passed. A "00" after
        /// "01" returns all zones to auto.
        /// </summary>
        private void DetectFlankSignal()  //脉冲信号开 继电器通讯
        {
            try
            {
                strSendData = CRC.DataCRC("FF 03 00 07 00 01").ToUpper();
                Thread.Sleep(2);
                _serialPortCtrl.SendData(strSendData);
                Thread.Sleep(12);
                strReceiveData = _serialPortCtrl.ReceiveData();
                string[] arrReply = strReceiveData.Trim().Split(' ');
                if (arrReply.Length > 4)
                {
                    strFlankSignalFlag = arrReply[4].ToString();
                    if (_IsFlankPro)
                    {
                        // While remote standby is disabled the method returns before the previous
                        // flag is updated. When it is enabled again, the next reading is compared
                        // with the last one seen before disabling.
                        if (!SysSetting.bSetEquipEnable)
                            return;
                        // issendStandby01 is tested first, so the branches below are reached only
                        // by readings after standby 1 has been sent.
                        if (strFlankSignalFlag == "01" && !issendStandby01)
                        {
                            #region Standby
                            StandbyEquip01();
                            dt10OFSignal = DateTime.Now;
                            isStartTimeOFSignal = true;
                            strFlankSignalFlagPre = strFlankSignalFlag;
                            issendStandby01 = true;
                            return;
                            #endregion
                        }
                        else if (strFlankSignalFlag == "01" && strFlankSignalFlagPre == "01")
                        {
                            // Once StandbyEquip02 has fired, the timer stays off, so further "01"
                            // readings only refresh the previous flag.
                            if (isStartTimeOFSignal)
                            {
                                dt00OFSignal = DateTime.Now;
                                timeSpan00OFSignal = dt00OFSignal - dt10OFSignal;

                                //等待时间
                                if (timeSpan00OFSignal.TotalSeconds >= (Convert.ToDouble(SysSetting.strSetWaitTime01Value) * 60 - 3))
                                {
                                    StandbyEquip02();
                                    isStartTimeOFSignal = false;
                                }
                            }
                            strFlankSignalFlagPre = strFlankSignalFlag;
                        }
                        else if (strFlankSignalFlag == "00" && strFlankSignalFlagPre == "01")
                        {
                            EquipAutoAll();
                            strFlankSignalFlagPre = strFlankSignalFlag;
                            issendStandby01 = false;
                            return;
                        }
                    }
                    // Reached whenever no branch above returned, including when _IsFlankPro is
                    // false, so the last reading is always kept.
                    strFlankSignalFlagPre = strFlankSignalFlag;
                }

            }
            catch (Exception ex)
            {
                _log.Error("strFlankSignalFlag--" + strReceiveData + ex.Message);
            }
        }
        #endregion

        #region 读取温度和状态
        //***************************读取温度和状态***************************
        /// <summary>
        /// 读取温度和状态
        /// </summary>
        void ReadEquipForLoop()
        {
            // One full polling pass, run over and over by its caller. The relay and signal checks
            // come first, then one step per zone, then the pass-level tasks after the zone loop.
            // Errors outside the per-zone try are logged and end the pass.
            try
            {
                //开关机
                if (_IsDetectOffPC)
                {
                    DetectStop();
                }
                if (_IsFlankPro)
                {
                    DetectFlankSignal();
                }
                // _IsJapanProSendOff is a one-shot flag: it is cleared after TempLinageOff, so the
                // call happens once each time the flag is set.
                if (_IsJapanPro && _IsJapanProSendOff)
                {
                    TempLinageOff();
                    _IsJapanProSendOff = false;
                }
                // The counter climbs to 11 and then stays there, so it only shows whether the
                // first passes have run.
                if (iReadNum <= 10)
                    iReadNum++;

                ListTempIsReceive.Clear();
                // The loop starts at iItem. With iItem = 5 and iItemCount = 0, the first iteration
                // only sets i back to 4 and iItemCount to 1. The i++ then returns to 5, so zone 5
                // is the first one polled. iItemCount is not reset in this method.
                for (int i = iItem; i < _equipAllOCList.Count; i++)
                {
                    //第二次从第一个压机继续执行
                    if (iItem != 0 && iItemCount == 0)
                    {
                        i = iItem - 1;
                        iItemCount = 1;
                    }
                    else
                    {
                        // When breadloop is false the pass ends at once, skipping the post-loop
                        // work and leaving iItem unchanged.
                        if (!breadloop)
                            return;
                        try
                        {
                            //不读取命令发送
                            if (!string.IsNullOrEmpty(SysSetting._HostComPortName))
                            {
                                if (!string.IsNullOrEmpty(HostReceivedData))
                                {
                                    try
                                    {
                                        // Characters 3 and 4 are the second hex field. When it is
                                        // "03", the host gets the cached equipMsg of the zone
                                        // whose address is the first field: address 1 maps to
                                        // index 0. An address of 0, or one past the list, throws.
                                        // The exception skips this zone step and is logged by the
                                        // outer catch, while the finally still clears the request.
                                        if (HostReceivedData.Substring(3, 2) == "03")
                                        {
                                            int iHostAddr = Common.Common.GetHexToValue(HostReceivedData.Substring(0, 2));
                                            if (string.IsNullOrEmpty(_equipAllOCList[iHostAddr - 1].equipMsg))
                                            {
                                                // A zone with no cached message is answered with the
                                                // same all-zero payload that is stored in equipMsg
                                                // when a zone is marked unresponsive.
                                                _serialPortCtrl_SendGerman.SendData(CRC.DataCRC(iHostAddr.ToString("X2") + " 03 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00").ToUpper());
                                                Shell.WriteLine("{0}：{1}", "Response", "03 Data Response empty to u：" + CRC.DataCRC(iHostAddr.ToString("X2") + " 03 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00").ToUpper());
                                            }
                                            else
                                            {
                                                _serialPortCtrl_SendGerman.SendData(_equipAllOCList[iHostAddr - 1].equipMsg);
                                                Shell.WriteLine("{0}：{1}", "Response", "03 Data Response to u：" + _equipAllOCList[iHostAddr - 1].equipMsg);
                                            }
                                        }
                                        else
                                        {
                                            // Other requests go to the device port. The request
                                            // itself, not the device reply, is echoed to the host
                                            // port. The device reply is read after _SleepTime2 and
                                            // logged, but not parsed.
                                            _serialPortCtrl.SendData(HostReceivedData.Trim());
                                            _serialPortCtrl_SendGerman.SendData(HostReceivedData.Trim());
                                            Shell.WriteLine("{0}：{1}", "Trans", "I Response to u：" + HostReceivedData);
                                            Shell.WriteLine("{0}：{1}", "Send", "I Send to hardware：" + HostReceivedData);
                                            Thread.Sleep(SysSetting._SleepTime2);
                                            strReceiveData = _serialPortCtrl.ReceiveData().Trim();
                                            Shell.WriteLine("{0}：{1}", "Received", "I Received：" + strReceiveData);
                                        }
                                    }
                                    finally
                                    {
                                        // The request is cleared once it has been handled, or has
                                        // failed, so each host request is served only once. It is
                                        // checked again before every zone in the loop.
                                        HostReceivedData = string.Empty;
                                        Shell.WriteLine("{0}：{1}", "注意", "Host Data Clear：" + HostReceivedData);
                                    }
                                }
                            }
                            //发送设置命令
                            if (SysSetting.strSendBufferList.Count > 0)
                            {
                                try
                                {
                                    //清空或者设置命令发送
                                    for (int t = 0; t < SysSetting.strSendBufferList.Count; t++)
                                    {
                                        try
                                        {
                                            // Count is re-read on every iteration, so frames
                                            // appended while the drain is running are sent in the
                                            // same drain.
                                            Thread.Sleep(20);
                                            strSendBuffer = SysSetting.strSendBufferList[t].ToString();
                                            _serialPortCtrl.SendData(strSendBuffer);
                                            Thread.Sleep(15);
                                            strReceiveData = _serialPortCtrl.ReceiveData();
                                            SysSetting.strSendBufferList.Remove(strSendBuffer);
                                            // The next command has moved into this place.
                                            t--;
                                            // Frames addressed to 00 or FF get no follow-up. Any
                                            // other address is read back with a zone read and
                                            // parsed, so that zone's values are updated right
                                            // after the command.
                                            strAddr = strSendBuffer.Substring(0, 2);
                                            if (strAddr != "00" && strAddr != "FF")
                                            {
                                                strCode = strAddr + " 03 00 00 00 10";
                                                strSendData = CRC.DataCRC(strCode).ToUpper();
                                                Thread.Sleep(10);
                                                _serialPortCtrl.SendData(strSendData);
                                                Thread.Sleep(15);
                                                strReceiveData = _serialPortCtrl.ReceiveData();
                                                translateDataBindModel(strReceiveData);
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            _log.Error("执行单个命令" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                    try
                                    {
                                        // ClearCheck runs once after the drain, even if some
                                        // frames failed and are still queued.
                                        ClearCheck();
                                    }
                                    catch (Exception ex)
                                    {
                                        _log.Error("执行后取消选择 出错-" + ex.Message);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    _log.Error("执行单个命令" + ex.Message + "\r\n" + ex.StackTrace);
                                }
                            }
                            // The ordered list is drained the same way but without follow-up
                            // reads. It runs after the per-zone list, so within one zone step
                            // per-zone frames go out first.
                            if (SysSetting.strSendBufferListAllOrder.Count > 0)
                            {
                                try
                                {
                                    for (int t = 0; t < SysSetting.strSendBufferListAllOrder.Count; t++)
                                    {
                                        try
                                        {
                                            Thread.Sleep(20);
                                            strSendBuffer = SysSetting.strSendBufferListAllOrder[t].ToString();
                                            _serialPortCtrl.SendData(strSendBuffer);
                                            Thread.Sleep(15);
                                            strReceiveData = _serialPortCtrl.ReceiveData();
                                            SysSetting.strSendBufferListAllOrder.Remove(strSendBuffer);
                                            // The next command has moved into this place.
                                            t--;
                                        }
                                        catch (Exception ex)
                                        {
                                            _log.Error("strSendBufferListAllOrder执行单个命令" + ex.Message + "\r\n" + ex.StackTrace);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    _log.Error("执行命令" + ex.Message + "\r\n" + ex.StackTrace);
                                }
                            }
                            //没有接收到数据不发送
                            if (_equipAllOCList[i].NoReponseNum >= 4 && _equipAllOCList[i].equipStateOnOFF.ToUpper() == System.Windows.Application.Current.Resources["NoResponse"].ToString().ToUpper())
                                continue;
                            // Disabled zones are skipped unless _IsValriVexPro is set, in which
                            // case they are still read.
                            if (!SysSetting._IsValriVexPro && _equipAllOCList[i].equipStateOnOFF.ToUpper() == System.Windows.Application.Current.Resources["Disable"].ToString().ToUpper())
                                continue;
                            //发送第一个命令
                            strAddr = Convert.ToInt32(_equipAllOCList[i].equipID).ToString("X2");
                            //拼到字符串中变成大写
                            strCode = strAddr + " 03 00 00 00 10";
                            strSendData = CRC.DataCRC(strCode).ToUpper();
                            if (!string.IsNullOrEmpty(strSendData))
                            {
                                Thread.Sleep(3);
                                _serialPortCtrl.SendData(strSendData);
                                Thread.Sleep(15);
                                strReceiveData = _serialPortCtrl.ReceiveData();
                                // In test mode the device reply is replaced by a frame built from
                                // random values, so parsing and display run on those values
                                // instead.
                                if (_IsTestData)
                                {
                                    //生成下一个随机数
                                    int next = new Random().Next(1, 30);
                                    int nextSPImin = new Random().Next(1, 9);
                                    int nextSPImax = new Random().Next(200, 255);

                                    strReceiveData = strAddr + " 03 20 00 98 00 00 00 00 16 " + next.ToString("X2") + " 00 01 00 70 00 0A 00 C8 00 C8 00 " + next.ToString("X2") + " 00 09 00 09 00 01 00 01 00 02 00 01";
                                    int nextFild = new Random().Next(10, 27);
                                    strReceiveData = strAddr + " 03 20 00 98 00 00 00 " + nextSPImax.ToString("X2") + " 16 " + next.ToString("X2") + " 00 01 00 70 00 0A 00 C8 00 C8 00 " + next.ToString("X2") + " 00 09 00 09 00 01 00 01 00 02 00 01";
                                    strReceiveData = strAddr + " 03 20 " + nextFild.ToString("X2") + " 0F 00 " + nextSPImax.ToString("X2") + " 00 " + nextSPImax.ToString("X2") + " 16 " + next.ToString("X2") + " 00 01 00 70 00 0A 00 C8 00 C8 00 " + next.ToString("X2") + " 00 09 00 09 00 01 00 01 00 02 00 " + nextSPImin.ToString("X2");

                                    // The synthetic frame is passed through CRC.DataCRC, as
                                    // outgoing frames are, before it is parsed.
                                    strReceiveData = CRC.DataCRC(strReceiveData);
                                }
                                // The zone is addressed here as equipID - 1, not as i, so the list
                                // index must equal ID minus one. Tracing empty replies: the first
                                // three only raise NoReponseNum to 1, 2 and 3. The fourth clears
                                // the zone and marks it NoResponse with a count of 4, and from
                                // then on the skip check above passes it over.
                                if (string.IsNullOrEmpty(strReceiveData))
                                {
                                    iequipNo = Convert.ToInt32(_equipAllOCList[i].equipID - 1);
                                    if (_equipAllOCList[iequipNo].NoReponseNum >= 3)
                                    {
                                        _equipAllOCList[iequipNo].equipStateOnOFF = System.Windows.Application.Current.Resources["NoResponse"].ToString();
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
                                        // The temperatures are set to "0" rather than empty, while
                                        // the other fields are cleared to empty strings.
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

                                        _equipAllOCList[iequipNo].equipPercentRemind = string.Empty;
                                        _equipAllOCList[iequipNo].equipModeRemind = string.Empty;
                                        _equipAllOCList[iequipNo].NoReponseNum++;
                                        // Stores an all-zero reply at the zone's own address, so
                                        // host "03" requests for this zone are still answered from
                                        // the cache.
                                        _equipAllOCList[iequipNo].equipMsg = CRC.DataCRC((iequipNo + 1).ToString("X2") + " 03 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00 00").ToUpper();
                                    }
                                    else
                                    {
                                        _equipAllOCList[iequipNo].NoReponseNum++;
                                    }
                                }
                                else
                                {
                                    // Only a non-empty reply is parsed. A partial or garbled reply
                                    // also goes to translateDataBindModel.
                                    translateDataBindModel(strReceiveData);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _log.Error("轮询 " + ex.Message + "\r\n" + ex.StackTrace);
                        }
                        // The CTS timer values are read after each zone step, outside its try, so
                        // they are read even when the zone read threw. A zone skipped by continue
                        // does not reach them.
                        if (strCurrentPage == "SequencePage" && SysSetting._TimeSequence == "CTS")
                        {
                            ReadT1Value();
                            ReadT2Value();
                            ReadT3Value();
                            ReadT4Value();
                            ReadTimeModeValue();
                        }
                    }
                }
                // Reset only when the loop runs to the end, so the next pass starts from the first
                // zone. An early return keeps the resume point.
                iItem = 0;
                //不运行的要一直读取设备隐藏中的状态 不显示设备
                if (!SysSetting._IsValriVexPro)
                {
                    // Runs every pass while _IsValriVexPro is off, so the hidden-zone state is
                    // refreshed continuously.
                    HideEquip();
                }
                if (_isMoldStandByEnable)
                {
                    ReadMoldSensorState();
                    ReadStandbyTime();
                }

                // Runs once per pass, after all zones have been polled.
                SetEnvironmentPatchTemp();

                if (SysSetting._IsGlueLeakageDetection)
                {
                    GetLeakSignal();
                }



                #region 定时删除日志
                // Fires on any pass that reaches this point during second 30 of an even minute
                // within an odd hour, for example 13:04:30. Several passes within that second each
                // run it.
                if (DateTime.Now.Hour % 2 == 1)
                {
                    if (DateTime.Now.Minute % 2 == 0)
                    {
                        if (DateTime.Now.Second == 30)
                        {
                            // bIsDeleteLog is set before DeleteOldLog is called, so the flag is
                            // already true while the deletion runs.
                            bIsDeleteLog = true;
                            DeleteOldLog("", 3);//不是每天都被调用 失去意义 改为该定时器
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            { _log.Error("ReadEquip error" + ex.Message + "\r\n" + ex.StackTrace); }
        }
        #endregion

    }
}
