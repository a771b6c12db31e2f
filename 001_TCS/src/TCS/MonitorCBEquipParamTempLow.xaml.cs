/*
 * Shows the equipment in pages of 72, with a check box and a value box per row, and sets the
 * low-temperature alarm for all checked units. The check boxes are named CBID and the value boxes
 * txtValue, and each carries its equipment ID in Tag; helper methods find them by walking the
 * visual tree. Clicking a value box only edits its text. The Set button asks for one value, then
 * for each checked unit writes it to the database column falarmlowtemp and queues a command frame
 * twice on SysSetting.strSendBufferList. The hex ID list strCheckKey is rebuilt by GetCheckEquip
 * and shared by the keypad dialogs and the sending code.
 */
using System;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using TCS.DataOperate;
using TCS.Controls;
using TCS.Common;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using log4net;
using System.Windows.Controls;
using System.Threading;

namespace TCS
{
    /// <summary>
    /// MonitorCBEquipParamTempLow.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCBEquipParamTempLow : Window
    {
        #region 变量

        /// <summary>
        /// One-based page number; page n lists IDs (n-1)*72+1 to n*72.
        /// </summary>
        private int _pageCurrent = 1;
        private DataOperate.EquipOperator equipOperator = new DataOperate.EquipOperator();
        private List<TCS.Model.equipParamSetModel> equipParamList = new List<TCS.Model.equipParamSetModel>();
        private ILog _log = LogManager.GetLogger(typeof(MonitorCB));
        /// <summary>
        /// Hex IDs of the checked units, at least two digits each; every GetCheckEquip call clears
        /// and refills it.
        /// </summary>
        List<string> strCheckKey = new List<string>();
        private string strParamValue = string.Empty;
        private string strData = string.Empty;
        /// <summary>
        /// Value from the Set keypad, kept in a field so the sending code can read it after the
        /// dialog has closed.
        /// </summary>
        private string strSetValue = string.Empty;
        TCS.Common.Common _commonFun = new TCS.Common.Common();
        private System.Threading.Thread ThreadSendOrder;
        #endregion
         /// <summary>
         /// Set from the current check state before CheckAllEquip runs, which then flips it.
         /// </summary>
         bool _boolSelectAll = false;

        #region 菜单按键事件

        public MonitorCBEquipParamTempLow()
        {
            InitializeComponent();

           
            this.lblParamSetPage.Content = Application.Current.Resources["ParameterSettingLowTempSetting"].ToString();
            this.btnCheckAll.Content = Application.Current.Resources["SelectAll"].ToString();
            this.btnSet.Content = Application.Current.Resources["Setting"].ToString();
            this.btnBack.Content = Application.Current.Resources["Return"].ToString();
            this.page.btnNext.Content = Application.Current.Resources["Next"].ToString();
            this.page.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            this.page.btnPrev.Click += new RoutedEventHandler(BtnPrev_Click);//加载上页
            this.page.btnNext.Click += new RoutedEventHandler(BtnNext_Click);//加载下页

            BindEquipParam();
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)  //下一页
        {
            // With _IsFlankPro the page stays at 1; otherwise it can reach 2.
            if (TCS.Common.SysSetting._IsFlankPro)
            {
                if (_pageCurrent != 1)
                {
                    _pageCurrent = _pageCurrent + 1;
                }
            }
            else
            {
                if (_pageCurrent != 2)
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
            // E.g. page 2 takes IDs 73 to 144.
            List<TCS.Model.equipModel> myList = MonitorCB._equipAllOCList.Where(t => t.equipID <= ipage * 72 && t.equipID > (ipage - 1) * 72).ToList();
            this.ListEqupParam.DataContext = myList;
            page.pageGo.Content = ipage.ToString();
        }
        /// <summary>
        /// 读取DataTable转化为list
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        private List<TCS.Model.equipParamSetModel> DataEquipList(DataSet ds)
        {
            // Reads only the first table; each row becomes one model by matching property names to
            // column names exactly, case included, with DBNull set as null. Columns with no
            // matching property are ignored, and a value whose type does not fit its property
            // makes SetValue throw.
            DataTable dt = ds.Tables[0];
            List<TCS.Model.equipParamSetModel> lsTCS = new List<TCS.Model.equipParamSetModel>();
            for (int j = 0; j < dt.Rows.Count; j++)
            {
                TCS.Model.equipParamSetModel t = new TCS.Model.equipParamSetModel();
                PropertyInfo[] propertys = t.GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    for (int i = 0; i < dt.Columns.Count; i++)
                    {
                        // 属性与字段名称一致的进行赋值
                        if (pi.Name.Equals(dt.Columns[i].ColumnName))
                        {
                            // 数据库NULL值单独处理
                            if (dt.Rows[j][i] != DBNull.Value)
                                pi.SetValue(t, dt.Rows[j][i], null);
                            else
                                pi.SetValue(t, null, null);
                            // Only the first column carrying the property's name is used.
                            break;
                        }
                    }
                }
                lsTCS.Add(t);
            }
            return lsTCS;
        }

        #endregion

        #region 参数功能
        private void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Tag holds the row's decimal equipment ID; every value box with that Tag is
            // highlighted.
            string strTag = ((TextBox)e.Source).Tag.ToString();
            List<TextBox> lsTextBox = FindVisualChildren<TextBox>(this.ListEqupParam, "txtValue");
            foreach (TextBox t in lsTextBox)
            {
                if (t.Tag.ToString() == strTag)
                {
                    t.Background = System.Windows.Media.Brushes.YellowGreen;
                }
            }
            // The dialog gets strCheckKey as the last GetCheckEquip call left it, not the clicked
            // row's ID.
            FrmKeyboard frmKey = new FrmKeyboard(strCheckKey, "SetLowTempAlarm");
            frmKey.ShowDialog();
            ClearTextBoxBackGround();
            if (string.IsNullOrEmpty(frmKey._strValue))
                return;

            // Only the box text changes here; nothing is written to the database or queued for
            // sending.
            foreach (TextBox t in lsTextBox)
            {
                if (t.Tag.ToString() == strTag)
                {
                    t.Text = frmKey._strValue;
                }
            }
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
        /// Recursive search that collects every T named childName below obj; once an element
        /// matches, its descendants are skipped, and only elements currently in the visual tree are
        /// returned.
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

        /// <summary>
        /// Rebuilds strCheckKey from the checked CBID boxes and returns the hex ID of the last
        /// checked one, or an empty string when none is checked; e.g. checked IDs 3 and 10 give
        /// ["03", "0A"] and return "0A". An error mid-loop is swallowed and leaves the list partly
        /// filled.
        /// </summary>
        private string GetCheckEquip()
        {
            string checkKey = string.Empty;
            Int32 idkey = 0;
              List<CheckBox> CheckList = FindVisualChildren<CheckBox>(this.ListEqupParam, "CBID");
            try
            {

                strCheckKey.Clear();
                foreach (CheckBox t in CheckList)
                {
                    if (t.IsChecked.Value)
                    {
                        idkey = Convert.ToInt32(t.Tag.ToString());
                        checkKey = idkey.ToString("X2");
                        strCheckKey.Add(checkKey);
                    }
                }
            }
            catch
            { }
            return checkKey;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSet_Click(object sender, RoutedEventArgs e)
        {            
            // The keypad receives strCheckKey as last filled; the sending code rebuilds it from
            // the check boxes afterwards.
            FrmKeyboard frmKey = new FrmKeyboard(strCheckKey, "SetLowTempAlarm");
            frmKey.ShowDialog();
            ClearTextBoxBackGround();
            if (string.IsNullOrEmpty(frmKey._strValue))
                return;
            strSetValue = frmKey._strValue;

            // The worker thread only posts the work back with BeginInvoke, so the database updates
            // and queuing still run on the UI thread.
            ThreadSendOrder = new Thread(SetParamAndSendOrder);
            ThreadSendOrder.IsBackground = true;
            ThreadSendOrder.Start();
        }
        private void SetParamAndSendOrder()
        {
             this.Dispatcher.BeginInvoke(new Action(() => 
            {
                lblMsg.Content = "正在设定 ";
                string strParameterName = string.Empty;
                string strSendOrder = string.Empty;
                // Refreshes strCheckKey from the current check boxes; the returned key is only
                // stored in strKeyShow.
                string strKeyShow = GetCheckEquip();

                List<TextBox> lsTextBox = FindVisualChildren<TextBox>(this.ListEqupParam, "txtValue");
                foreach (string strKey in strCheckKey)
                {
                    foreach (TextBox t in lsTextBox)
                    {
                        // Matches rows by comparing the box's decimal Tag with the key read back
                        // from hex, e.g. Tag 10 with "0A".
                        if (Convert.ToInt32(t.Tag).ToString() == TCS.Common.Common.GetHexToValue(strKey).ToString())
                        {
                            t.Text = strSetValue;
                            lblMsg.Content = "正在设定 " + t.Tag.ToString();

                            // The value is read back from the box just set, so it is strSetValue
                            // trimmed, and an empty result skips both the database and the frame.
                            strParamValue = t.Text.Trim();
                            //更新数据库
                            if (!string.IsNullOrEmpty(strParamValue))
                            {
                                //更新数据库
                                EquipOperator.UpdateEquipParamSet("falarmlowtemp", strParamValue, strKey);
                                // The database gets the value as typed; DataX10X2 and StrToByte
                                // then turn it into the data bytes that follow the key and
                                // orderAlarmTempL before the CRC is added.
                                strData = _commonFun.DataX10X2(strParamValue);
                                strData = _commonFun.StrToByte(strData);
                                strSendOrder = string.Empty;
                                strSendOrder = CRC.DataCRC(strKey + SysSetting.orderAlarmTempL + strData).ToUpper();
                                if (!string.IsNullOrEmpty(strSendOrder))
                                {
                                    // Each frame is added twice to the shared send buffer rather
                                    // than written to a port here.
                                    SysSetting.strSendBufferList.Add(strSendOrder);
                                    SysSetting.strSendBufferList.Add(strSendOrder);
                                }
                            }
                        }
                    }
                }
                // Rebinding rebuilds the current page's rows from MonitorCB._equipAllOCList.
                this.BindEquipParam();
            }));
        }
     
        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            // If any box is checked the click clears all of them; if none is checked it checks all
            // of them.
            GetCheckEquip();
            _boolSelectAll = strCheckKey.Count > 0;
            CheckAllEquip();
        }

       
        private void CheckAllEquip() //全选ID列
        {
            if (!_boolSelectAll)
            {
                _boolSelectAll = true;
                List<CheckBox> CheckList = FindVisualChildren<CheckBox>(this.ListEqupParam, "CBID");
                foreach (CheckBox t in CheckList)
                {
                    t.IsChecked = true;
                }
            }
            else
            {
                _boolSelectAll = false;
                List<CheckBox> CheckList = FindVisualChildren<CheckBox>(this.ListEqupParam, "CBID");
                foreach (CheckBox t in CheckList)
                {
                    t.IsChecked = false;
                }
                // Unchecking also drops the list's row selection.
                ListEqupParam.UnselectAll();
            }
        }

        /// <summary>
        /// Unchecks every box, clears the selection and focuses the list; any error is logged
        /// instead of thrown.
        /// </summary>
        public void unCheckAll()
        {
            try
            {
                List<CheckBox> CheckList = FindVisualChildren<CheckBox>(this.ListEqupParam, "CBID");
                foreach (CheckBox t in CheckList)
                {
                    t.IsChecked = false;
                }
                ListEqupParam.UnselectAll();
                ListEqupParam.Focus();
            }
            catch (Exception ex)
            {
                _log.Error("执行后取消选择 出错-" + ex.Message);
            }
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
           
            // Refresh only rebinds the current page.
            BindEquipParam();
        }

        #endregion

    }
}
