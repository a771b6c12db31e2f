/*
 * A borderless, always-on-top numeric keypad that builds a digit string as keys are pressed and,
 * on confirm, checks it against a range picked by a function code given to the constructor. Each
 * key's Tag drives Button_Click, which edits the StringBuilder and copies it into the text box;
 * the confirm key runs SureFunc, which reads that text box back. For some codes SureFunc turns the
 * value into a two-byte hex field with DataX2 or DataX10X2 and StrToByte, and the Set methods wrap
 * it in frames, pass them through CRC.DataCRC and append them to the shared send lists on
 * SysSetting. Other codes only leave the text in _strValue or SysSetting for the caller to read
 * after the keypad closes. Keypads built on this one can add a key with AddKey and refuse a close
 * with RefuseUnless.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TCS.Common;
using TCS.DataOperate;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using log4net;

namespace TCS
{
    public partial class FrmKeyboard :Form
    {
        /// <summary>
        /// Errors from key handling and frame building are logged here with message and stack
        /// trace, and the keypad stays open.
        /// </summary>
        ILog _log = LogManager.GetLogger(typeof(FrmKeyboard));    

        /// <summary>
        /// SendMessage and ReleaseCapture are what let this frameless window be dragged; see
        /// FrmKeyboard_MouseDown.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        private static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern int ReleaseCapture();
        /// <summary>
        /// WM_NCLBUTTONDOWN with HTCAPTION tells Windows the left button went down on a title bar,
        /// so Windows starts its own window move.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 0x2;
        public string _strNum = string.Empty;
        /// <summary>
        /// Selects the case in SureFunc. If it is empty or matches no case, confirm only stores the
        /// text in _strValue and closes.
        /// </summary>
        public string _strFuncCode = string.Empty;
        /// <summary>
        /// The result for the caller. Only SureFunc sets it, after the value passes its checks. A
        /// refused value returns before it is set. Closing with the exit key leaves the previous
        /// value, which is empty for a new keypad.
        /// </summary>
        public string _strValue = string.Empty;
        /// <summary>
        /// Addresses that SetTemp and SetPercent send to, each used as the first field of a frame.
        /// Only the list constructor fills it. Otherwise it stays empty, and those two methods
        /// queue nothing.
        /// </summary>
        private List<string> _strEquipSelected = new List<string>();
        /// <summary>
        /// The entry being typed. Button_Click edits it and then copies it into tb_data after every
        /// key.
        /// </summary>
        StringBuilder strText = new StringBuilder();
        /// <summary>
        /// Changed only by percentFunc and tempFunc. SureFunc switches on _strFuncCode, not on this
        /// field.
        /// </summary>
        public string _FuncCode = "Temp";
        SysSetting sysSetting = new SysSetting();
        /// <summary>
        /// No function code is set, so confirm just hands the typed text back through _strValue.
        /// The captions of the exit, confirm and clear keys are replaced for language codes E, S
        /// and G. Any other code keeps the designer captions. The digit keys need no translation.
        /// </summary>
        public FrmKeyboard()
        {
            InitializeComponent();
            if (SysSetting._SysLanuage == "E")
            {
                button12.Text = "Close";
                button15.Text = "OK";
                button14.Text = "Clear";
            }
            if (SysSetting._SysLanuage == "S")
            {
                button12.Text = "Cerrar";
                button15.Text = "OK";
                button14.Text = "Borrar";
            }
            if (SysSetting._SysLanuage == "G")
            {
                button12.Text = "Schließen";
                button15.Text = "OK";
                button14.Text = "Loschen";
            }
            // MouseDown makes the frameless window draggable, and Load places it at the
            // bottom-right corner of the screen's working area.
            this.MouseDown += new MouseEventHandler(FrmKeyboard_MouseDown);
            this.Load += new EventHandler(FrmKeyboard_Load);
            this.strText.Clear();
        }

        /// <summary>
        /// Only the function code is kept. The address list stays empty, so a Temp or Percent
        /// confirm builds no frames from this keypad.
        /// </summary>
        public FrmKeyboard(string strEquipSelected,string strSetFunc)
        {
            InitializeComponent();
            if (SysSetting._SysLanuage == "E")
            {
                button12.Text = "Close";
                button15.Text = "OK";
                button14.Text = "Clear";
            }
            if (SysSetting._SysLanuage == "S")
            {
                button12.Text = "Cerrar";
                button15.Text = "OK";
                button14.Text = "Borrar";
            }
            if (SysSetting._SysLanuage == "G")
            {
                button12.Text = "Schließen";
                button15.Text = "OK";
                button14.Text = "Loschen";
            }
            this.MouseDown += new MouseEventHandler(FrmKeyboard_MouseDown);
            this.Load += new EventHandler(FrmKeyboard_Load);
            this.strText.Clear();
            this._strFuncCode = strSetFunc;
        }

        /// <summary>
        /// The list is kept by reference, not copied, so SetTemp and SetPercent see the caller's
        /// list as it is when confirm is pressed.
        /// </summary>
        public FrmKeyboard(List<string> strEquipSelected,string strSetFunc)
        {
            InitializeComponent();
            if (SysSetting._SysLanuage == "E")
            {
                button12.Text = "Close";
                button15.Text = "OK";
                button14.Text = "Clear";
            }
            if (SysSetting._SysLanuage == "S")
            {
                button12.Text = "Cerrar";
                button15.Text = "OK";
                button14.Text = "Borrar";
            }
            if (SysSetting._SysLanuage == "G")
            {
                button12.Text = "Schließen";
                button15.Text = "OK";
                button14.Text = "Loschen";
            }
            this.MouseDown += new MouseEventHandler(FrmKeyboard_MouseDown);
            this.Load += new EventHandler(FrmKeyboard_Load);
            this.strText.Clear();
            this._strFuncCode = strSetFunc;
            this._strEquipSelected = strEquipSelected;
        }

        /// <summary>
        /// WorkingArea leaves out the taskbar, so subtracting the form size puts the lower-right
        /// corner on that edge. For example, a 1920 by 1040 working area and this 303 by 378
        /// borderless form give Location (1617, 662). The designer also wires the form's Click
        /// here, so clicking the bare form snaps it back to that spot.
        /// </summary>
        private void FrmKeyboard_Load(object sender, EventArgs e)
        {
            int X = Screen.PrimaryScreen.WorkingArea.Right - this.Width;
            int Y = Screen.PrimaryScreen.WorkingArea.Bottom - this.Height;
            this.Location = new Point(X, Y);
        }

        /// <summary>
        /// Shared handler for every key. The action comes from the Tag, not the caption, so
        /// captions can be translated freely. Any exception is logged and leaves the keypad open.
        /// This includes the FormatException that SureFunc gets from empty or non-integer text.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            try
            {
                int length = 0;
                // Every key must carry a Tag. A key without one throws here, and the press is only
                // logged.
                string strTemp = ((Button)sender).Tag.ToString();
                if (strTemp == "exit") this.Close();
                switch (strTemp)
                {
                    case "exit":
                        this.Close();
                        break;
                    // Prevents repeated leading zeros. On empty text the first check adds "0", and
                    // the second check then sees "0" and adds nothing. On "0" nothing is added. On
                    // "5" only the second check applies, giving "50".
                    case "0":
                       if (strText.ToString() == "")
                        { 
                            strText.Append("0"); 
                        }
                       if (strText .ToString () != "0")
                       { 
                           strText.Append("0"); 
                       }
                       break;
                    // A lone "0" is replaced rather than followed, so 0 then 1 gives "1", not
                    // "01". Any other text gets the digit appended, so "0." then 1 gives "0.1".
                    // Digits 2 to 9 below repeat this pattern.
                    case "1":
                       if (strText.ToString() == "0")
                       { 
                           strText.Remove(0, 1); 
                           strText.Append("1"); 
                       }
                       else
                       { 
                           strText.Append("1"); 
                       }
                       break;
                    case "2":
                       if (strText.ToString() == "0")
                       { 
                           strText.Remove(0, 1);
                           strText.Append("2"); 
                       }
                       else
                       { 
                           strText.Append("2"); 
                       }
                        break;
                    case "3":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("3");
                        }
                        else
                        {
                            strText.Append("3");
                        }
                        break;
                    case "4":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("4");
                        }
                        else
                        {
                            strText.Append("4");
                        }
                        break;
                    case "5":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("5");
                        }
                        else
                        {
                            strText.Append("5");
                        }
                        break;
                    case "6":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("6");
                        }
                        else
                        {
                            strText.Append("6");
                        }
                        break;
                    case "7":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("7");
                        }
                        else
                        {
                            strText.Append("7");
                        }
                        break;
                    case "8":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("8");
                        }
                        else
                        {
                            strText.Append("8");
                        }
                        break;
                    case "9":
                        if (strText.ToString() == "0")
                        {
                            strText.Remove(0, 1);
                            strText.Append("9");
                        }
                        else
                        {
                            strText.Append("9");
                        }
                        break;
                    // No designer key has the back or point tag; keys added with AddKey can carry
                    // them. The emptiness check matters: on an empty buffer, Remove(-1, 1) would
                    // throw.
                    case "back":
                        if (strText.ToString() != string.Empty)
                        {
                            length = strText.Length;
                            strText.Remove(length - 1, 1);
                        }
                        break;
                    // Allows one decimal point, and later presses do nothing. SureFunc parses with
                    // Convert.ToInt32, so text with a point throws for the range-checked codes,
                    // and the keypad stays open.
                    case "point":
                        if (strText.ToString().IndexOf('.') == -1)
                            strText.Append(".");
                        break;
                    case "clear":
                        strText.Clear();
                        break;
                    // SureFunc may already have closed the form; the text box is still refreshed
                    // afterward.
                    case "sure":
                        this.SureFunc();
                        break;
                }
                // The buffer is copied to the display after every key, including unknown tags.
                // Anything typed straight into the box is therefore replaced at the next key
                // press.
                this.tb_data.Text = strText.ToString();
            }
            catch (Exception ex)
            {
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Releasing the capture first hands the press over to Windows, which then runs a title-bar
        /// drag until the button goes up. Only presses on the bare form reach this handler; the
        /// keys and text box take their own mouse events.
        /// </summary>
        void FrmKeyboard_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage((int)this.Handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
            }
        }

        private void percentFunc()
        {
            this._FuncCode = "Percent";
        }

        private void tempFunc()
        {
            this._FuncCode = "Temp";
        }

        /// <summary>
        /// Parses the text box as a decimal integer and formats it as upper-case hex with at least
        /// two digits: 5 gives "05", 75 gives "4B" and 300 gives "12C". Blank text returns an empty
        /// string, which SureFunc treats as a cancel.
        /// </summary>
        public string DataX2()
        {
            string strX2 = string.Empty;
            if (!string.IsNullOrEmpty(this.tb_data.Text.ToString().Trim()))
            {
                strX2 = Convert.ToInt32(this.tb_data.Text.ToString()).ToString("X2");
            }

            return strX2;
        }

        /// <summary>
        /// Same as DataX2, but scales by ten first so the value goes out in tenths: 45 becomes 450,
        /// which is "1C2".
        /// </summary>
        public string DataX10X2()
        {
            string strX2 = string.Empty;
            if (!string.IsNullOrEmpty(this.tb_data.Text.ToString().Trim()))
            {
                int iTemp = Convert.ToInt32(this.tb_data.Text.ToString());
                iTemp = iTemp * 10;
                strX2 = iTemp.ToString("X2");
            }
            else
            {
                strX2 = string.Empty;
            }

            return strX2;

        }

        /// <summary>
        /// Works on a value passed in rather than the text box. This lets SureFunc scale the
        /// temperature after the offset has been applied.
        /// </summary>
        public string DataX10X2(string strData)
        {
            string strX2 = string.Empty;
            if (!string.IsNullOrEmpty(strData))
            {
                int iTemp = Convert.ToInt32(strData);
                iTemp = iTemp * 10;
                strX2 = iTemp.ToString("X2");
            }
            else
            {
                strX2 = string.Empty;
            }

            return strX2;

        }

        /// <summary>
        /// Splits a hex string into two space-separated bytes, high byte first, padding to four
        /// digits. "4B" gives "00 4B", and "12C" becomes "012C", then "01 2C". Longer input keeps
        /// only its first four digits, so "186A0" gives "18 6A". The values must therefore stay at
        /// or below 0xFFFF, and SureFunc's ranges keep them there: 9999 is "27 0F".
        /// </summary>
        public string StrToByte(string strTemp)
        {
            string strBack = string.Empty;
            if (strTemp.Length <= 2)
            {
                strTemp = "00" + " " + strTemp;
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

        /// <summary>
        /// Runs on the confirm key. Reads the trimmed text, checks it against the range for
        /// _strFuncCode, and for the device codes builds and queues frames. An out-of-range value
        /// shows a TCSMessageBox keyed by the setting, then returns with the keypad open and
        /// _strValue untouched. For the checked codes, empty text makes Convert.ToInt32 throw,
        /// which Button_Click logs.
        /// </summary>
        public void SureFunc()
        {
            string strVal = string.Empty;
            string strCmdData = string.Empty;
            
            strVal = this.tb_data.Text.ToString().Trim();

            switch (this._strFuncCode)
            {
                // Alarm limits of 1 to 99 are only range-checked. Nothing is queued, and the
                // caller reads the value from _strValue.
                case "SetHighTempAlarm":
                    if (Convert.ToInt32(strVal) > 99)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("OverTemp",string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 1)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("OverTemp", string.Empty);
                        tcsMsg.ShowDialog();
                        return;

                    }                   
                    break;

                case "SetLowTempAlarm":
                    if (Convert.ToInt32(strVal) > 99)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("UnderTemp", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 1)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("UnderTemp", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }                    
                    break;

                

                // PID index of 0 to 49, range-checked only.
                case "SetPID":
                    if (Convert.ToInt32(strVal) > 49)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("PID", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("PID", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    
                    break;

                // Wait time of 0 to 9999. The decimal text is saved with UpdateEquipSet and the
                // hex form is sent. For example, 300 becomes "12C", then "01 2C", then frame "00
                // 06 00 0A 01 2C" passed to CRC.DataCRC.
                case "SetWaitTime":
                    if (Convert.ToInt32(strVal) > 9999)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }

                    // DataX2 rereads the text box. An empty result closes the keypad without
                    // saving or sending.
                    strVal = this.DataX2();
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    EquipOperator.UpdateEquipSet(SysSetting.strSetWaitTime, tb_data.Text.Trim());
                    this.SetWaitTime(strVal);
                    break;

                // Percent of 0 to 100; for example, 60 becomes "3C", then "00 3C". It is saved,
                // then sent to every address from 1 to 72 regardless of the selected list.
                case "SetStandbyPercent":
                    if (Convert.ToInt32(strVal) > 100)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    strVal = this.DataX2();
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    EquipOperator.UpdateEquipSet(SysSetting.strSetStandbyPercent, tb_data.Text.Trim());
                    this.SetStandbyPercent(strVal);
                    break;

                // Soft start of 1 to 9; for example, 5 becomes "05", then "00 05", sent as a
                // single frame at address 00.
                case "SetSoftStartTime":
                    if (Convert.ToInt32(strVal) > 9)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("SoftStart", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 1)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("SoftStart", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    strVal = this.DataX2();
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    EquipOperator.UpdateEquipSet(SysSetting.strSetSoftStartTime, tb_data.Text.Trim());
                    this.SetSoftStartTime(strVal);
                    break;

                // 0 to 999; for example, 999 becomes "3E7", then "03 E7", sent at address FF.
                case "SetEquipEnableTime":
                    if (Convert.ToInt32(strVal) > 999)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("EquipStandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("EquipStandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    strVal = this.DataX2();
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    EquipOperator.UpdateEquipSet(SysSetting.strSetEquipEnableTime, tb_data.Text.Trim());
                    this.SetEquipEnableTime(strVal);
                    break;

                // The entry must be 45 to 999 whatever the unit. The MonitorCB.iTempPatch offset
                // is then added or subtracted per _TempPatchSend, and the result is clamped: 45 to
                // 537 for C, 113 to 999 for F. The value goes out in tenths: 200 with Add, offset
                // 5 and unit C gives 205, then 2050, then "802", then "08 02". It is not saved
                // with UpdateEquipSet.
                case "Temp":
                    if (Convert.ToInt32(strVal) > 999)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("TempValue", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 45)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("TempValue", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (SysSetting._TempPatchSend == "Add")
                    {
                        // Clamping after the offset keeps an entry near the limit in range: 535
                        // plus 5 in C becomes 540, which is cut to 537.
                        strVal = (Convert.ToInt32(strVal) + MonitorCB.iTempPatch).ToString();
                        if (SysSetting.SysSetTempUnit == "C")
                        {
                            if (Convert.ToInt32(strVal) > 537)
                            {
                                strVal = "537";
                            }
                            if (Convert.ToInt32(strVal) < 45)
                            {
                                strVal = "45";
                            }
                        }
                        if (SysSetting.SysSetTempUnit == "F")
                        {
                            if (Convert.ToInt32(strVal) > 999)
                            {
                                strVal = "999";
                            }
                            if (Convert.ToInt32(strVal) < 113)
                            {
                                strVal = "113";
                            }
                        }
                    }
                    if (SysSetting._TempPatchSend == "Sub")
                    {
                        // Mirrors the Add branch. For example, 47 minus 5 in C gives 42, which is
                        // raised to 45.
                        strVal = (Convert.ToInt32(strVal) - MonitorCB.iTempPatch).ToString();
                        if (SysSetting.SysSetTempUnit == "C")
                        {
                            if (Convert.ToInt32(strVal) > 537)
                            {
                                strVal = "537";
                            }
                            if (Convert.ToInt32(strVal) < 45)
                            {
                                strVal = "45";
                            }
                        }
                        if (SysSetting.SysSetTempUnit == "F")
                        {
                            if (Convert.ToInt32(strVal) > 999)
                            {
                                strVal = "999";
                            }
                            if (Convert.ToInt32(strVal) < 113)
                            {
                                strVal = "113";
                            }
                        }
                    }
                    strVal = this.DataX10X2(strVal);
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    this.SetTemp(strVal);
                    break;

                // Output of 0 to 100, sent as whole numbers, not tenths, to each selected address.
                // It is not saved.
                case "Percent":
                    if (Convert.ToInt32(strVal) > 100)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("Output", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("Output", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    strVal = this.DataX2();
                    if (string.IsNullOrEmpty(strVal))
                    {
                        this.Close();
                        return;
                    }
                    strVal = this.StrToByte(strVal);
                    this.SetPercent(strVal);
                    break;

                // Hands the text to SysSetting._strNumSet. This case and the next two parse
                // nothing, so they accept any text, even empty or non-numeric.
                case "txtGroup":
                    SysSetting._strNumSet = this.tb_data.Text.ToString();
                    break;

                case "EquipNum":
                    this._strValue = this.tb_data.Text.ToString();
                    break;

                case "txtCurrentNo":
                    this._strValue = this.tb_data.Text.ToString();
                    break;

                // The 02 codes check the same ranges as their counterparts, but save and send
                // nothing. The caller takes the text from _strValue.
                case "SetWaitTime02":
                    if (Convert.ToInt32(strVal) > 9999)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyTime", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    this._strValue = this.tb_data.Text.ToString();
                    break;

                case "SetRate02":
                    if (Convert.ToInt32(strVal) > 100)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    this._strValue = this.tb_data.Text.ToString();
                    break;

                case "SetStandbyPercent02":
                    if (Convert.ToInt32(strVal) > 100)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    if (Convert.ToInt32(strVal) < 0)
                    {
                        TCSMessageBox tcsMsg = new TCSMessageBox("StandbyPercent", string.Empty);
                        tcsMsg.ShowDialog();
                        return;
                    }
                    this._strValue = this.tb_data.Text.ToString();
                    break;
            }

            // Every case that did not return ends here. The text box is copied again, so _strValue
            // holds the final text on a confirmed close.
            this._strValue = this.tb_data.Text.ToString();
            // When _IsChangeParam is set, confirming any code turns SysSetting.IsLeakDetect off.
            // It then writes the new flag and the function code to the console.
            if (SysSetting._IsChangeParam == true)
            {   
                SysSetting.IsLeakDetect = false;
                Console.WriteLine(string.Format("漏胶检测开关改变：设定参数时：{0}，参数类型 {1}", SysSetting.IsLeakDetect, this._strFuncCode));
            }
            // Close raises FormClosing, where a keypad built on this one may call RefuseUnless and
            // cancel the close.
            this.Close();

        }

        /// <summary>
        /// Builds one frame at address 00 from the fixed fields "06 00 0A" and the two value bytes.
        /// The upper-cased string from CRC.DataCRC is queued once, on strSendBufferListAllOrder
        /// rather than strSendBufferList. An empty return queues nothing.
        /// </summary>
        public void SetWaitTime(string strTemp)
        {
            try
            {
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;
                strCmdData = "00 06 00 0A " + strTemp;
                strcrcValue = CRC.DataCRC(strCmdData);
                strcrcValue = strcrcValue.ToUpper();
                if (!string.IsNullOrEmpty(strcrcValue))
                {
                    SysSetting.strSendBufferListAllOrder.Add(strcrcValue);
                }
            }
            catch(Exception ex)
            {
                _log.Error("SetWaitTime" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// Builds one frame per address from 1 to 72. Each frame is the address as two hex digits
        /// ("01" to "48"), then SysSetting.orderWaitPercent, then the value. Each frame is queued
        /// twice on strSendBufferList, 144 entries in all. The pieces are joined as they are, with
        /// no separator added here.
        /// </summary>
        public void SetStandbyPercent(string strTemp)
        {
            try
            {
                string strNum = string.Empty;
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;

                for (int i = 1; i <= 72; i++)
                {
                    strNum = string.Empty;
                    strCmdData = string.Empty;
                    strcrcValue = string.Empty;

                    strNum = i.ToString("X2");
                    strCmdData = strNum + SysSetting.orderWaitPercent + strTemp;
                    strcrcValue = CRC.DataCRC(strCmdData);
                    strcrcValue = strcrcValue.ToUpper();
                    if (!string.IsNullOrEmpty(strcrcValue))
                    {
                        SysSetting.strSendBufferList.Add(strcrcValue);
                        SysSetting.strSendBufferList.Add(strcrcValue);

                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// A single frame at address 00, queued twice.
        /// </summary>
        public void SetSoftStartTime(string strTemp)
        {
            try
            {
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;
                strCmdData = "00 06 00 04 " + strTemp;
                strcrcValue = CRC.DataCRC(strCmdData);
                strcrcValue = strcrcValue.ToUpper();
                if (!string.IsNullOrEmpty(strcrcValue))
                {
                    SysSetting.strSendBufferList.Add(strcrcValue);
                    SysSetting.strSendBufferList.Add(strcrcValue);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same shape as SetSoftStartTime, but at address FF with fields "06 00 03". A failure is
        /// only logged; no message box is shown.
        /// </summary>
        public void SetEquipEnableTime(string strTemp)
        {
            try
            {
                string strNum = string.Empty;
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;
                strCmdData = "FF 06 00 03 " + strTemp;
                strcrcValue = CRC.DataCRC(strCmdData);
                strcrcValue = strcrcValue.ToUpper();
                if (!string.IsNullOrEmpty(strcrcValue))
                {
                    SysSetting.strSendBufferList.Add(strcrcValue);
                    SysSetting.strSendBufferList.Add(strcrcValue);
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetEquipEnableTime" + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// For each selected address this method does three things. It queues the temperature frame
        /// twice, sets SysSetting.isDetectTemp, and queues a fixed ready-made frame twice on
        /// strSendBufferListAllOrder. So N addresses add 2N entries to each list. An exception
        /// stops the loop partway, leaving earlier addresses queued, and is shown in a message box.
        /// </summary>
        public void SetTemp(string strTemp)
        {
            try
            {
                string strNum = string.Empty;
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;

                foreach (string strAddr in this._strEquipSelected)
                {
                    strCmdData = string.Empty;
                    strcrcValue = string.Empty;

                    // The address, SysSetting.orderSetTemp and the value bytes are joined as they
                    // are; no separator is added here.
                    strCmdData = strAddr + SysSetting.orderSetTemp + strTemp;

                    strcrcValue = CRC.DataCRC(strCmdData);
                    strcrcValue = strcrcValue.ToUpper();

                    
                    if (!string.IsNullOrEmpty(strcrcValue))
                    {
                        SysSetting.strSendBufferList.Add(strcrcValue);
                        SysSetting.strSendBufferList.Add(strcrcValue);
                        SysSetting.isDetectTemp = true;
                        SysSetting.strSendBufferListAllOrder.Add("FF 05 00 03 00 00 28 14");
                        SysSetting.strSendBufferListAllOrder.Add("FF 05 00 03 00 00 28 14");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }     
        }

        /// <summary>
        /// Works like SetTemp, using SysSetting.orderOutputPercent, with two copies per selected
        /// address. It does not add the fixed extra frame or set isDetectTemp.
        /// </summary>
        public void SetPercent(string strTemp)
        {
            try
            {
                string strNum = string.Empty;
                string strCmdData = string.Empty;
                string strcrcValue = string.Empty;

                foreach (string strAddr in this._strEquipSelected)
                {
                    strCmdData = string.Empty;
                    strcrcValue = string.Empty;
                    strCmdData = strAddr + SysSetting.orderOutputPercent + strTemp;

                    strcrcValue = CRC.DataCRC(strCmdData);
                    strcrcValue = strcrcValue.ToUpper();
                    if (!string.IsNullOrEmpty(strcrcValue))
                    {
                        SysSetting.strSendBufferList.Add(strcrcValue);
                        SysSetting.strSendBufferList.Add(strcrcValue);

                    }
                }
            }
            catch (Exception ex)
            {
                _log.Error("SetTemp" + ex.Message + "\r\n" + ex.StackTrace);
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace);
            }   
        }

        /// <summary>
        /// For the keypads built on this one: puts one more key beside "0", which is narrowed to
        /// make room. Its Tag goes to Button_Click like the other keys.
        /// </summary>
        protected Button AddKey(string strText, string strTag)
        {
            // The "0" key starts at x 8 and is 184 wide. At 122 wide it ends at 130, freeing 132
            // to 192 on its row for a 60 by 60 key under the 3, 6 and 9 column. The position is
            // fixed, so each call places its key in the same spot.
            button10.Width = 122;
            // Font and colour are copied from the 0 key so the new key matches. A tag that
            // Button_Click has no case for only refreshes the display.
            Button key = new Button { Text = strText, Tag = strTag, Font = button10.Font, BackColor = button10.BackColor, Location = new Point(132, 267), Size = new Size(60, 60) };
            key.Click += new EventHandler(Button_Click);
            this.Controls.Add(key);
            return key;
        }

        /// <summary>
        /// For the keypads built on this one: a value that the caller cannot take is refused with
        /// the TCSMessageBox message of strFlag, and the keypad stays open to correct it or to leave
        /// with the exit key. An empty value closes as a cancel.
        /// </summary>
        protected void RefuseUnless(bool bTaken, string strFlag, FormClosingEventArgs e)
        {
            // Called from a derived keypad's FormClosing. The close goes ahead when the value is
            // taken, or when _strValue is empty, as with the exit key on a fresh keypad. Clearing
            // _strValue before cancelling hides the refused value from the caller and lets a later
            // exit through. For example, 500 confirmed and refused leaves "" and a cancelled
            // close, and exit then closes with "".
            if (bTaken || string.IsNullOrEmpty(this._strValue))
                return;
            this._strValue = string.Empty;
            e.Cancel = true;
            // The message box is modal, so the keypad waits until it is dismissed before the user
            // can correct the value.
            new TCSMessageBox(strFlag).ShowDialog();
        }
    }
}
