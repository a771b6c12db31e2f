/*
 * Shows the units in MonitorCB._equipAllOCList in pages of 40 and lets the user pick one by
 * clicking its value box. Picking a unit starts a background thread that polls that unit over
 * MonitorCB._serialPortCtrl for its present and set values. A keypad dialog then takes a new set
 * value, which is written as a frame on the same port. The thread and the UI share breadPVLoop,
 * iEquipID and strKeyX2. Polling must stop and the thread must be joined before the writes, and
 * polling is then restarted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using TCS.Common;
using TCS.DataOperate;
using TCS.Model;

namespace TCS
{
    public partial class MonitorCBZoneSlave : Window
    {
        /// <summary>
        /// One-based ID of the selected unit. Lists are indexed with iEquipID-1, and the polling
        /// thread reads this field.
        /// </summary>
        private int iEquipID;        
        private Thread ThreadReadPV;
        /// <summary>
        /// Current page, from 1 to 4. Each page covers 40 IDs.
        /// </summary>
        private int _pageCurrent = 1;
        EquipOperator equipOperator = new EquipOperator();
        List<equipParamSetModel> equipParamList = new List<equipParamSetModel>();
        private List<string> strCheckKey = new List<string>();
        string strReadMV = string.Empty;
        string strReadMVValue = string.Empty;
        string strWriteMV = string.Empty;
        /// <summary>
        /// Selected ID as upper-case hex of at least two digits, used as the first field of every
        /// frame. For example, ID 12 gives "0C".
        /// </summary>
        string strKeyX2 = string.Empty;
        /// <summary>
        /// Loop condition of ReadPVLoop. Closing the window, the back button and the step before a
        /// write all clear it, and ReadPVSVLoop sets it.
        /// </summary>
        bool breadPVLoop = true;
        public MonitorCBZoneSlave()
        {
            InitializeComponent();
            lblZoneSlavePage.Content = Application.Current.Resources["ZoneSlavePage"].ToString();
            btnBack.Content = Application.Current.Resources["Return"].ToString();
            page.btnNext.Content = Application.Current.Resources["Next"].ToString();
            page.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            page.btnPrev.Click += new RoutedEventHandler(BtnPrev_Click);
            page.btnNext.Click += new RoutedEventHandler(BtnNext_Click);
            // However the window closes, the polling loop ends with it.
            Closed += (s, e) => breadPVLoop = false;
            BindEquipParam();

        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            // Page 4 is the last, so only IDs 1 to 160 can be shown.
            if (_pageCurrent != 4)
            {

                _pageCurrent++;
            }
            BindEquipParam();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_pageCurrent != 1)
            {

                _pageCurrent--;
            }
            BindEquipParam();
        }

        /// <summary>
        /// 绑定
        /// </summary>
        public void BindEquipParam()
        {
            this.BindEquipParamID(_pageCurrent);
        }
        private void BindEquipParamID(int ipage)
        {
            // Page n keeps IDs greater than 40(n-1) and up to 40n. For example, page 2 gives IDs
            // 41 to 80.
            var equip = MonitorCB._equipAllOCList.Where(t => t.equipID <= ipage *40 && t.equipID > (ipage-1)*40).ToList();
            ListEqupParam.DataContext = equip;
            page.pageGo.Content = ipage.ToString();
        }

        private void ClearTextBoxBackGround()
        {
            // Removes the highlight that txtValue_MouseDown puts on the selected unit's boxes.
            var txtvalue = this.FindVisualChildren<TextBox>(ListEqupParam, "txtValue");
            foreach (var item in txtvalue)
            {
                item.Background = Brushes.White;
            }
        }
        /// <summary>
        /// 获取所有textbox
        /// </summary>
        public List<T> FindVisualChildren<T>(DependencyObject obj, string childName)
            where T : DependencyObject
        {
            List<T> list = new List<T>();
            // Depth-first search. A matching element is added and its own children are not
            // searched.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is T && child.GetValue(TextBlock.NameProperty).ToString() == childName)
                {
                    list.Add((T)child);
                    continue;
                }
                else
                {
                    List<T> childOfChildren = FindVisualChildren<T>(child, childName);
                    if (childOfChildren != null && childOfChildren.Count > 0)
                    {
                        foreach (var item in childOfChildren)
                        {
                            list.Add(item);
                        }
                    }
                }
            }

            return list;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The Closed handler also clears this flag, but clearing it here stops the loop before
            // Close runs.
            this.breadPVLoop = false;
            Close();
        }

        private void txtValue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.strCheckKey.Clear();
                breadPVLoop = true;
                // The box's Tag carries the unit ID. A tag that is not a number throws, the catch
                // below takes it, and nothing changes.
                string strTag = ((TextBox)e.Source).Tag.ToString();
                iEquipID = Convert.ToInt32(strTag);

                var txtvalue = this.FindVisualChildren<TextBox>(ListEqupParam, "txtValue");
                foreach (var item in txtvalue)
                {
                    if (item.Tag.ToString() == strTag)
                    {
                        item.Background = Brushes.YellowGreen;
                    }
                }


                // A value of 256 or more gives three or more hex digits, not a single byte.
                strKeyX2 = Convert.ToInt32(strTag).ToString("X2");
                // Polling starts before the dialog, so values keep updating while it is open.
                this.ReadPVSVLoop();

                FrmKeyboardTempCheck frm = new FrmKeyboardTempCheck(strCheckKey, "SV");
                // ShowDialog blocks the UI thread until the keypad closes.
                frm.ShowDialog();

                ClearTextBoxBackGround();
                // An empty result counts as cancel. Polling keeps running and nothing is written.
                if (string.IsNullOrEmpty(frm._strValue))
                {
                    return;
                }
                // The entered text is stored unconverted as the set value in _equipAllList, not in
                // the bound _equipAllOCList.
                MonitorCB._equipAllList[iEquipID-1].equipVoltageSV = frm._strValue;
                // Clearing the flag ends the polling loop at its next check; waiting for it keeps
                // its reads apart from the set value going out. Polling restarts after the two
                // writes.
                breadPVLoop = false;
                // The UI thread blocks until the loop finishes its current cycle, which is about
                // 120 ms plus the send and receive time.
                ThreadReadPV.Join();
                // The same frame is sent twice, 100 ms apart, and no reply is read.
                WriteSV(strKeyX2, frm._strValue);
                Thread.Sleep(100);
                WriteSV(strKeyX2, frm._strValue);
                Thread.Sleep(100);
                this.ReadPVSVLoop();
            }
            catch (Exception ex)
            {

            }
        }

        #region 读取当前值
        /// <summary>
        /// 读取当前实测值-单个
        /// </summary>
        private void ReadPVLoop()
        {
            while (breadPVLoop)
            {
                try
                {
                    // The request is the unit address followed by "03 00 AA 00 02". It goes
                    // through CRC.DataCRC and is upper-cased before sending.
                    strReadMV = strKeyX2 + " 03 00 AA 00 02";
                    strReadMV = CRC.DataCRC(strReadMV).ToUpper();
                    MonitorCB._serialPortCtrl.SendData(strReadMV);
                    // Gives the unit 20 ms to answer before the port is read.
                    Thread.Sleep(20);
                    strReadMVValue = MonitorCB._serialPortCtrl.ReceiveData().Trim();
                    // On an empty reply, the loop waits 100 ms and tries again, skipping the pause
                    // at the end.
                    if (string.IsNullOrEmpty(strReadMVValue))
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    // A reply is used only when CRC.CRCCalc over it returns "00 00". Any other
                    // reply is dropped without notice.
                    if (CRC.CRCCalc(strReadMVValue).Trim() == "00 00")
                    {
                        this.TransferPVSV(iEquipID, strReadMVValue);
                    }
                }
                catch (Exception ex)
                {

                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// 维护当前温度
        /// </summary>
        private void ReadPVSVLoop()
        {
            breadPVLoop = true;
            // A loop that is still running goes on, so only one polls the port.
            if (this.ThreadReadPV != null && this.ThreadReadPV.IsAlive)
                return;
            // As a background thread, it does not keep the process alive after the window and app
            // close.
            this.ThreadReadPV = new Thread(ReadPVLoop);
            this.ThreadReadPV.IsBackground = true;
            this.ThreadReadPV.Start();
        }

        private void TransferPVSV(int iEquipID, string strValue)
        {
            // Empty input is ignored. Short replies or bad hex throw inside the try and leave the
            // values unchanged.
            if (strValue == "")
            {
                return;
            }
            try
            {
                // Fields 3 and 4 form the present value and fields 5 and 6 the set value. Each
                // pair is joined, converted by Common.Common.GetHexToValue, divided by 100 and
                // stored as text on the bound list.
                string[] strData = strValue.Split(' ');
                MonitorCB._equipAllOCList[iEquipID-1].equipVoltagePV = (Common.Common.GetHexToValue(strData[3].ToString() + strData[4].ToString()) / 100.0).ToString();
                MonitorCB._equipAllOCList[iEquipID-1].equipVoltageSV = (Common.Common.GetHexToValue(strData[5].ToString() + strData[6].ToString()) / 100.0).ToString();
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #region 设定值

        private void WriteSV(string strEquipID, string strValue)
        {
            try
            {
                string strWriteSV;
                // The value is scaled by 100, rounded by Convert.ToInt32 and written as hex. For
                // example, "25.5" becomes 2550, then "9F6", and StrToByte turns that into "09 F6".
                // The frame is then "<address> 06 00 AA 09 F6" before the CRC is added. Text that
                // is not a number throws, and nothing is sent.
                strWriteSV = Convert.ToInt32(Convert.ToDecimal(strValue) * 100m).ToString("X2");
                strWriteSV = StrToByte(strWriteSV);
                string strWrite = strEquipID + " 06 00 AA " + strWriteSV;
                strWrite = CRC.DataCRC(strWrite).ToUpper();
                MonitorCB._serialPortCtrl.SendData(strWrite);
            }
            catch (Exception ex)
            {
            }          
        }
        
        #region 十六进制与Int值相互转换
        /// <summary>
        /// 将10进制*100 转需要转换的写入值
        /// </summary>
        public string DataX100X2(string strData)
        {
            // Same scaling as the first step of WriteSV. Null or empty input gives an empty string
            // instead of throwing.
            string strResult = string.Empty;
            if (!string.IsNullOrEmpty(strData))
            {
                strResult = Convert.ToInt32(Convert.ToDecimal(strData) * 100m).ToString("X2");
            }
            else
            {
                strResult = string.Empty;
            }
            return strResult;
        }
        /// <summary>
        /// 将输入的温度值变成写入格式
        /// </summary>
        public string StrToByte(string strTemp)
        {
            string strTempTo = string.Empty;
            // Splits a hex string into two space-separated bytes. Two characters such as "64"
            // become "00 64". Three characters get a leading zero, so "9F6" becomes "09 F6". Four
            // characters split in the middle, so "1388" becomes "13 88".
            if (strTemp.Length <= 2)
                strTemp = "00 " + strTemp;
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
    }
    #endregion
}
