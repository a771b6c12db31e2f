/*
 * Shows the equipment in pages of 40 and lets the user set one unit's voltage set value over the
 * shared serial port in MonitorCB. Clicking a value box marks that unit and starts a single
 * background thread. The thread keeps sending a read frame for that unit and copies PV and SV from
 * each reply that passes the CRC check into MonitorCB._equipAllOCList. When the keypad dialog
 * returns a value, the handler stops that thread, waits for it, sends the write frame twice and
 * then starts polling again. The thread and the UI share breadPVLoop, strKeyX2 and iEquipID, so
 * these must be set before ReadPVSVLoop is called.
 */
using System;
using LiveCharts;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Data;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Windows.Input;
using TCS.Common;
using TCS.DataOperate;
using TCS.Controls;

namespace TCS
{
    /// <summary>
    /// MonitorCBEquipParamTempCheck.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCBEquipParamTempCheck : Window
    {
        #region 变量

        /// <summary>
        /// One-based page number; page n lists equipment IDs from (n-1)*40+1 to n*40.
        /// </summary>
        private int _pageCurrent = 1;
        /// <summary>
        /// ID of the unit last clicked; the poll thread reads it to pick the list entry that each
        /// reply updates.
        /// </summary>
        private int iEquipID = 1;
        private DataOperate.EquipOperator equipOperator = new DataOperate.EquipOperator();
        private List<TCS.Model.equipParamSetModel> equipParamList = new List<TCS.Model.equipParamSetModel>();
        private System.Threading.Thread ThreadReadPV;
        List<string> strCheckKey = new List<string>();
        private string strReadMV = string.Empty;
        private string strReadMVValue = string.Empty;
        private string strWriteMV = string.Empty;
        /// <summary>
        /// Clicked ID as at least two hex digits, e.g. 12 gives "0C"; it is the first byte of every
        /// read and write frame.
        /// </summary>
        private string strKeyX2 = string.Empty;
        /// <summary>
        /// Loop flag checked by the poll thread once per pass, so setting it false ends the loop
        /// only after the current pass, sleeps included.
        /// </summary>
        private bool breadPVLoop = true;
        #endregion

        #region 菜单按键事件

        public MonitorCBEquipParamTempCheck()
        {
            InitializeComponent();
                       
            
            this.lblParamSetPage.Content = Application.Current.Resources["ParameterSettingCheckVoltage"].ToString();
            this.btnBack.Content = Application.Current.Resources["Return"].ToString();
            this.page.btnNext.Content = Application.Current.Resources["Next"].ToString();
            this.page.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            this.page.btnPrev.Click += new RoutedEventHandler(BtnPrev_Click);//加载上页
            this.page.btnNext.Click += new RoutedEventHandler(BtnNext_Click);//加载下页
            // However the window closes, the poll thread ends with it.
            Closed += (s, e) => breadPVLoop = false;

            BindEquipParam();
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)  //下一页
        {
            // With _IsFlankPro the page never moves past 1, since the increment only happens from
            // a page other than 1; otherwise paging stops at 4.
            if (TCS.Common.SysSetting._IsFlankPro)
            {
                if (_pageCurrent != 1)
                {
                    _pageCurrent = _pageCurrent + 1;
                }
            }
            else
            {
                if (_pageCurrent != 4)
                {
                    _pageCurrent = _pageCurrent + 1;
                }
            }
            BindEquipParam();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)  //上一页
        {
            if (_pageCurrent != 1)
            {
                _pageCurrent = _pageCurrent - 1;
            }
            BindEquipParam();
        }

        public void BindEquipParam()
        {
            this.BindEquipParamID(_pageCurrent);
        }

        private void BindEquipParamID(int ipage)  //按照ID分类寻找设备参数
        {
            // Keeps IDs in the page's range, e.g. page 3 takes 81 to 120; the new DataContext
            // rebuilds the rows the value boxes belong to.
            List<TCS.Model.equipModel> myList = MonitorCB._equipAllOCList.Where(t => t.equipID <= ipage * 40 && t.equipID > (ipage - 1) * 40).ToList();
            this.ListEqupParam.DataContext = myList;
            page.pageGo.Content = ipage.ToString();
        }
        private void ClearTextBoxBackGround()
        {
            List<TextBox> lsTextBox = FindVisualChildren<TextBox>(this.ListEqupParam, "txtValue");
            foreach (TextBox t in lsTextBox)
            {
                t.Background = System.Windows.Media.Brushes.White;
            }
        }
        /// <summary>
        /// Depth-first walk of the visual tree that collects every T whose Name equals childName; a
        /// matching element's own children are not searched further, and only elements present in
        /// the tree at call time are found.
        /// </summary>
        public List<T> FindVisualChildren<T>(DependencyObject obj, string childName) where T : DependencyObject
        {
            List<T> myList = new List<T>() { };
            // Search immediate children
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is T && child.GetValue(FrameworkElement.NameProperty).ToString() == childName)
                {
                    myList.Add((T)child);
                }
                else
                {
                    List<T> childOfChild = FindVisualChildren<T>(child, childName);
                    if (childOfChild != null && childOfChild.Count > 0)
                    {
                        foreach (T ts in childOfChild)
                        {
                            myList.Add(ts);
                        }
                    }
                }
            }
            return myList;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the flag stops the poll thread at its next pass before the window closes.
            breadPVLoop = false;
            this.Close();
        }

        #endregion
        /// <summary>
        /// 设置检查电压
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtValue_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Each click starts a fresh one-unit key list for the keypad dialog.
                strCheckKey.Clear();
                breadPVLoop = true;
                // Tag holds the decimal equipment ID; a missing Tag or non-number throws, and the
                // empty catch ends the click with no effect.
                string strTag = ((TextBox)e.Source).Tag.ToString();
                iEquipID = Convert.ToInt32(strTag);

                List<TextBox> lsTextBox = FindVisualChildren<TextBox>(this.ListEqupParam, "txtValue");
                foreach (TextBox t in lsTextBox)
                {
                    if (t.Tag.ToString() == strTag)
                    {
                        t.Background = System.Windows.Media.Brushes.YellowGreen;
                    }
                }
                strKeyX2 = Convert.ToInt32(strTag).ToString("X2");
                strCheckKey.Add(strKeyX2); //压缩机电压KEY值 
                // Polling starts before the dialog opens so the unit's live values keep updating
                // while the user types; a poll thread that is already alive is reused and picks up
                // the new strKeyX2 and iEquipID.
                ReadPVSVLoop();

                FrmKeyboardTempCheck frmKey = new FrmKeyboardTempCheck(strCheckKey, "SV");
                frmKey.ShowDialog();
                ClearTextBoxBackGround();
                if (string.IsNullOrEmpty(frmKey._strValue))
                    return;
                // Indexing by ID-1 relies on list position i holding equipment ID i+1.
                MonitorCB._equipAllList[iEquipID - 1].equipVoltageSV = frmKey._strValue;

                // Clearing the flag ends the poll loop at its next pass, and the writes below wait
                // for it, as they go out on the same port.
                breadPVLoop = false;
                ThreadReadPV.Join();
                // The frame goes out twice, 100 ms apart, with no reply read in between.
                WriteSV(strKeyX2, frmKey._strValue);
                System.Threading.Thread.Sleep(100);
                WriteSV(strKeyX2, frmKey._strValue);
                System.Threading.Thread.Sleep(100);

                // Polling resumes for the same unit after the writes.
                ReadPVSVLoop();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 读设定PV值
        /// </summary>
        private void ReadPVLoop()
        {
            // This runs on ThreadReadPV, the one poll thread, until breadPVLoop goes false.
            while (breadPVLoop)
            {
                try
                {
                    // Read request made of the unit byte, function 03, start 00 AA and count 00
                    // 02; CRC.DataCRC turns it into the frame that is sent.
                    strReadMV = strKeyX2 + " 03 00 AA 00 02";
                    strReadMV = CRC.DataCRC(strReadMV).ToUpper();
                    MonitorCB._serialPortCtrl.SendData(strReadMV);
                    // The 20 ms wait gives the unit time to answer before the port is read.
                    Thread.Sleep(20);

                    strReadMVValue = MonitorCB._serialPortCtrl.ReceiveData().Trim();
                    if (string.IsNullOrEmpty(strReadMVValue))
                    {                         
                        Thread.Sleep(100);
                        continue;
                    }
                    // A reply is used only when CRCCalc over the whole reply, its CRC bytes
                    // included, gives "00 00"; other replies are dropped and the loop simply sends
                    // again.
                    string strReceive0 = CRC.CRCCalc(strReadMVValue).Trim();

                    if (strReceive0 == "00 00")
                    {
                        TransferPVSV(iEquipID, strReadMVValue);
                    }
                }
                catch (Exception)
                {
                }
                Thread.Sleep(100);
            }
        }
        /// <summary>
        /// 读取PV/SV线程
        /// </summary>
        private void ReadPVSVLoop()
        {
            breadPVLoop = true;
            // A poll thread that is still running goes on, so only one polls the port.
            if (ThreadReadPV != null && ThreadReadPV.IsAlive)
                return;
            ThreadReadPV = new Thread(ReadPVLoop);
            ThreadReadPV.IsBackground = true;
            ThreadReadPV.Start();
        }
        //-->电压PV/SV转换
        private void TransferPVSV(int iEquipID, string strValue)
        {
            // Empty text is ignored; a reply with fewer than seven space-separated bytes throws on
            // indexing, and the exception is swallowed.
            if (strValue == "")
                return;
            try
            {
                string[] arrPV = strValue.Split(' ');
                // Bytes 3-4 give PV and bytes 5-6 give SV, both in hundredths; e.g. if
                // GetHexToValue reads "09C4" as 2500, PV becomes "25".
                MonitorCB._equipAllOCList[iEquipID - 1].equipVoltagePV = (TCS.Common.Common.GetHexToValue(arrPV[3].ToString() + arrPV[4].ToString()) / 100d).ToString();
                MonitorCB._equipAllOCList[iEquipID - 1].equipVoltageSV = (TCS.Common.Common.GetHexToValue(arrPV[5].ToString() + arrPV[6].ToString()) / 100d).ToString();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 写SV值
        /// </summary>
        private void WriteSV(string strEquipID, string strValue)
        {
            try
            {
                // Scales to hundredths as at least two hex digits; e.g. "25.5" gives 2550 and
                // "9F6", which StrToByte makes "09 F6", so unit 12 gets "0C 06 00 AA 09 F6" before
                // CRC.DataCRC. A non-number throws and nothing is sent.
                string strSend = Convert.ToInt32(Convert.ToDecimal(strValue) * 100).ToString("X2");
                strSend = StrToByte(strSend);
                string strWriteOrder = strEquipID + " 06 00 AA " + strSend;
                strWriteOrder = CRC.DataCRC(strWriteOrder).ToUpper();
                MonitorCB._serialPortCtrl.SendData(strWriteOrder);//电压设定修改
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Null or empty gives an empty string; otherwise e.g. "12.34" becomes 1234 and then "4D2".
        /// </summary>
        public string DataX100X2(string strData)  //设置字符串*100then 转换成16进制字符串
        {
            string strStatus = string.Empty;
            if (!string.IsNullOrEmpty(strData))
            {
                strStatus = Convert.ToInt32(Convert.ToDecimal(strData) * 100).ToString("X2");
            }
            else
            {
                strStatus = string.Empty;
            }

            return strStatus;
        }

        /// <summary>
        /// Splits a hex number into two space-separated bytes: two digits or fewer get a leading
        /// "00 " (e.g. "64" gives "00 64"), and three digits get a leading zero first ("9F6" gives
        /// "09 F6").
        /// </summary>
        public string StrToByte(string strTemp)  //设置指令传输格式
        {
            string strStatus = string.Empty;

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

    }
}
