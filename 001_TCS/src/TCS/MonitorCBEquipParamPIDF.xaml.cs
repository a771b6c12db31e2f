/*
 * Lets the operator set the PID parameter stored as fpidf on many controllers at once. The window
 * pages through MonitorCB._equipAllOCList 72 entries at a time. Each row has a CBID checkbox and a
 * txtValue text box, matched through their numeric Tag. Clicking a value box only edits its text
 * through FrmKeyboard. The Set button takes one value for every ticked row and runs a background
 * thread that marshals back to the UI thread. For each ticked row that thread saves the value with
 * EquipOperator.UpdateEquipParamSet, builds a CRC-checked frame and adds it to
 * SysSetting.strSendBufferList, showing progress in lblMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using TCS.Common;
using TCS.DataOperate;
using TCS.Model;
using log4net;
using TCS.Controls;

namespace TCS
{
    /// <summary>
    /// MonitorCBEquipParamPIDF.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCBEquipParamPIDF : Window
    {
        /// <summary>
        /// Page numbers start at 1, and page n covers equipID (n-1)*72+1 through n*72.
        /// </summary>
        private int _pageCurrent = 1;
        private EquipOperator equipOperator = new EquipOperator();
        private List<equipParamSetModel> equipParamList = new List<equipParamSetModel>();
        ILog _log = log4net.LogManager.GetLogger(typeof(MonitorCBEquipParamPIDF));
        Thread ThreadSendOrder;
        /// <summary>
        /// Holds the hex keys of the ticked rows. It is rebuilt by each GetCheckEquip call and read
        /// afterwards by the keyboard dialogs, btnCheckAll_Click and SetParamAndSendOrder.
        /// </summary>
        List<string> strCheckKey = new List<string>();
        string strParamValue = string.Empty;
        string strData = string.Empty;
        /// <summary>
        /// Carries the value typed in btnSet_Click to the send thread, and is assigned before that
        /// thread starts.
        /// </summary>
        string strSetValue = string.Empty;
        private Common.Common _commonFun = new Common.Common();
        private bool _boolSelectAll = false;
        #region 初始化
        public MonitorCBEquipParamPIDF()
        {
            InitializeComponent();
            // Captions come from the application resources by key. A missing key returns null, and
            // the ToString call then throws in the constructor.
            this.lblParamSetPage.Content = System.Windows.Application.Current.Resources["ParameterSettingPIDTuning"].ToString();
            btnCheckAll.Content = System.Windows.Application.Current.Resources["SelectAll"].ToString(); ;
            btnSet.Content = System.Windows.Application.Current.Resources["Setting"].ToString();
            btnBack.Content = System.Windows.Application.Current.Resources["Return"].ToString();
            this.page.btnNext.Content = Application.Current.Resources["Next"].ToString();
            this.page.btnPrev.Content = Application.Current.Resources["Previous"].ToString();
            // The paging buttons are wired up in code, and page 1 is bound before the window is
            // shown.
            page.btnPrev.Click += BtnPrev_Click;
            page.btnNext.Click += BtnNext_Click;
            BindEquipParam();
        }
        #endregion

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (TCS.Common.SysSetting._IsFlankPro)
            {
                if (_pageCurrent != 1) _pageCurrent++;
                
            }
            else
            {
                // Outside the flank mode the next button stops at page 2, so the highest reachable
                // range is equipID 73 through 144.
                if (_pageCurrent != 2) _pageCurrent++;
            }
            BindEquipParam();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            // The page number never goes below 1.
            if (_pageCurrent != 1) _pageCurrent--;
            BindEquipParam();
        }

        public void BindEquipParam()
        {
            BindEquipParamID(_pageCurrent);
        }

        private void BindEquipParamID(int ipage)
        {
            // Example: ipage 1 keeps equipID 1 through 72. The filter produces a new list each
            // time, so assigning it to DataContext rebuilds the rows from the current shared
            // collection.
            var equip = MonitorCB._equipAllOCList.Where(t => t.equipID <= ipage * 72 && t.equipID > (ipage - 1) * 72).ToList();
            ListEqupParam.DataContext = equip;
            page.pageGo.Content = ipage.ToString();
        }


        /// <summary>
        /// 读取设备参数
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        private List<equipParamSetModel> DataEquipList(DataSet ds)
        {
            // Only the first table is read. Each row becomes one model, with every public property
            // matched to a column by exact, case-sensitive name. DBNull becomes null, and a
            // property with no matching column keeps its default.
            DataTable dt = ds.Tables[0];
            List<equipParamSetModel> TempModel = new List<equipParamSetModel>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                var tempParam = new equipParamSetModel();
                foreach (PropertyInfo Param in tempParam.GetType().GetProperties())
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        if (Param.Name.Equals(dt.Columns[j].ColumnName))
                        {
                            if (dt.Rows[i][j] != DBNull.Value)
                            {
                                Param.SetValue(tempParam, dt.Rows[i][j], null);
                            }
                            else
                            {
                                Param.SetValue(tempParam, null, null);
                            }
                            // Stops at the first matching column, because column names are unique
                            // within a DataTable.
                            break;
                        }
                    }
                }
                TempModel.Add(tempParam);
            }
            return TempModel;
        }        

        /// <summary>
        /// 点击处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reads the Tag of the clicked box from e.Source, so the event must come from a
            // TextBox or the cast throws. Every value box that shares that Tag is highlighted
            // while the keyboard dialog is open.
            string strTag = ((TextBox)e.Source).Tag.ToString();

            List<TextBox> _txtlist = FindVisualChildren<TextBox>(ListEqupParam, "txtValue");
            foreach (var txt in _txtlist)
            {
                if (txt.Tag.ToString() == strTag)
                {
                    txt.Background = Brushes.YellowGreen;
                }
            }
            FrmKeyboard _frmKeyboard = new FrmKeyboard(strCheckKey, "SetPID");
            _frmKeyboard.ShowDialog();
            // The highlight is cleared whatever the dialog returns. An empty result leaves the
            // text unchanged.
            this.ClearTextBoxBackGround();
            if (string.IsNullOrEmpty(_frmKeyboard._strValue))
            {
                return;
            }
            // Only the shown text changes here, and nothing is saved or sent. SetParamAndSendOrder
            // later writes its own value into each matched box before saving.
            foreach (var txt in _txtlist)
            {
                if (txt.Tag.ToString() == strTag)
                {
                    txt.Text = _frmKeyboard._strValue;
                }
            }

        }
        /// <summary>
        /// 清除文本框颜色
        /// </summary>
        private void ClearTextBoxBackGround()
        {
            // Sets every value box back to white, which removes the highlight added in
            // TextBox_MouseDown.
            foreach (TextBox txt in FindVisualChildren<TextBox>(ListEqupParam, "txtValue"))
            {
                txt.Background = Brushes.White;
            }
        }

        /// <summary>
        /// 通过子级元素名称查找父元素对象集合
        /// </summary>
        /// <typeparam name="T">子级类型</typeparam>
        /// <param name="obj">DependencyObject</param>
        /// <param name="childName">子级元素名称</param>
        /// <returns>子级元素泛型集合</returns>
        public List<T> FindVisualChildren<T>(DependencyObject obj, string childName) where T : DependencyObject
        {
            var childList = new List<T>();
            // Walks the visual tree depth-first. A child that matches both the type and the name
            // is collected and its subtree is skipped; any other child is searched recursively.
            // Only generated elements are found, so rows that a virtualizing list has not created
            // are not returned.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);

                if (child != null && child is T && child.GetValue(FrameworkElement.NameProperty).ToString() == childName)
                {
                    childList.Add((T)child);
                }
                else
                {
                    var childOfChild = FindVisualChildren<T>(child, childName);
                    if (childOfChild != null && childOfChild.Count > 0)
                    {
                        foreach (T t in childOfChild)
                        {
                            childList.Add(t);
                        }
                    }
                }
            }
            return childList;
        }
        /// <summary>
        /// 获取选择的设备
        /// </summary>
        private string GetCheckEquip()
        {
            // Returns the key of the last ticked box in visual order, or an empty string when none
            // is ticked; strCheckKey is rebuilt as a side effect. Example: a Tag of 10 gives "0A",
            // while 256 gives "100", because X2 only sets a minimum width.
            string checkKey = string.Empty;
            List<CheckBox> _cblist = FindVisualChildren<CheckBox>(ListEqupParam, "CBID");
            int idkey;
            // An exception, such as a non-numeric Tag or an IsChecked value of null, ends the scan
            // silently and keeps the keys collected so far.
            try
            {
                strCheckKey.Clear();
                foreach (CheckBox box in _cblist)
                {
                    if (box.IsChecked.Value)
                    {
                        idkey = Convert.ToInt32(box.Tag.ToString());
                        checkKey = idkey.ToString("X2");
                        strCheckKey.Add(checkKey);
                    }
                }
            }
            catch { }
            return checkKey;
        }

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 输入数据并发送报文
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSet_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives strCheckKey as the latest GetCheckEquip call left it. An empty
            // or null result means cancel, and no thread is started.
            FrmKeyboard _frmKeyboard = new FrmKeyboard(strCheckKey,"SetPID");
            _frmKeyboard.ShowDialog();
            this.ClearTextBoxBackGround();
            if (string.IsNullOrEmpty(_frmKeyboard._strValue))
            {
                return;
            }
            strSetValue = _frmKeyboard._strValue;
            // The thread only marshals back to the UI thread, so the click handler returns before
            // any frame is queued.
            ThreadSendOrder = new Thread(new ThreadStart(SetParamAndSendOrder));
            ThreadSendOrder.IsBackground = true;
            ThreadSendOrder.Start();


        }

        private void SetParamAndSendOrder()
        {
            // The whole body runs inside Dispatcher.Invoke because it reads checkboxes, writes
            // text boxes and sets lblMsg, which only the UI thread may touch; the background
            // thread waits until it completes.
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The status label starts with the setting message and is then updated with the
                // Tag of each matched box.
                lblMsg.Content = "正在设定 ";
                string senddatacrc = string.Empty;
                string sendcommand = string.Empty;
                string checkKey = string.Empty;
                // Rebuilds strCheckKey from the current ticks, so the keys used are the ones
                // ticked when this body runs.
                checkKey = GetCheckEquip();

                List<TextBox> _txtlist = FindVisualChildren<TextBox>(ListEqupParam, "txtValue");
                foreach (string ckey in strCheckKey)
                {
                    foreach (TextBox box in _txtlist)
                    {
                        // Pairs a hex key with its box by comparing the box's numeric Tag with the
                        // number that Common.GetHexToValue returns for the key.
                        if (Convert.ToInt32(box.Tag).ToString() == Common.Common.GetHexToValue(ckey).ToString())
                        {
                            // The text is set first and then read back trimmed, so a value that is
                            // blank after trimming is neither saved nor sent.
                            box.Text = strSetValue;
                            lblMsg.Content = "正在设定 " + box.Tag.ToString();
                            strParamValue = box.Text.Trim();

                            if (!string.IsNullOrEmpty(strParamValue))
                            {
                                // Saves the value in the fpidf column for this key. The data is
                                // then encoded with DataX2, whereas the alarm window uses
                                // DataX10X2, before StrToByte converts it.
                                EquipOperator.UpdateEquipParamSet("fpidf", strParamValue, ckey);
                                strData = this._commonFun.DataX2(strParamValue);

                                strData = this._commonFun.StrToByte(strData);
                                sendcommand = string.Empty;

                                //执行发送命令
                                senddatacrc = Common.CRC.DataCRC(ckey + SysSetting.orderPIDF + strData).ToUpper();

                                // senddatacrc is the device key, the SysSetting.orderPIDF command
                                // and the converted data, passed through Common.CRC.DataCRC and
                                // upper-cased. An empty result is not queued.
                                if (!string.IsNullOrEmpty(senddatacrc))
                                {
                                    //纪录数据，做为处置判断
                                    SysSetting.strSendBufferList.Add(senddatacrc);

                                    SysSetting.strSendBufferList.Add(senddatacrc);
                                }

                            }
                        }
                    }
                }
                // Rebinds the current page from the shared collection once every key has been
                // handled.
                BindEquipParam();

            }));
        }


        private void btnCheckAll_Click(object sender, RoutedEventArgs e)
        {
            // If any box is checked, the button clears all of them. If none is checked, it checks
            // all of them.
            GetCheckEquip();
            // The flag is recomputed from the live ticks instead of being kept from the previous
            // click, so boxes ticked by hand in between are taken into account.
            _boolSelectAll = strCheckKey.Count > 0;
            CheckAllEquip();
        }

        /// <summary>
        /// 全选
        /// </summary>
        private void CheckAllEquip()
        {
            // Works as a toggle. When the flag is false, every generated box is ticked and the
            // flag is set; when it is true, every box is cleared, the flag is reset and the list's
            // row selection is cleared too.
            if (!_boolSelectAll)
            {
                _boolSelectAll = true;
                foreach (var cb in FindVisualChildren<CheckBox>(ListEqupParam, "CBID"))
                {
                    cb.IsChecked = true;
                }
            }
            else
            {
                _boolSelectAll = false;
                foreach (var cb in FindVisualChildren<CheckBox>(ListEqupParam, "CBID"))
                {
                    cb.IsChecked = false;
                }

                ListEqupParam.UnselectAll();
            }
        }
        /// <summary>
        /// 取消选择设备
        /// </summary>
        public void unCheckAll()
        {
            // Clears every tick and the row selection, then focuses the list. Any failure is
            // logged and not rethrown.
            try
            {
                #region
                foreach (var cb in FindVisualChildren<CheckBox>(ListEqupParam, "CBID"))
                {
                    cb.IsChecked = false;
                }

                ListEqupParam.UnselectAll();
                ListEqupParam.Focus();
                #endregion
            }
            catch (Exception ex)
            {
                this._log.Error("执行后取消选择 出错-" + ex.Message);
            }
        }

        private void btnFresh_Click(object sender, RoutedEventArgs e)
        {
            // Re-reads the current page without changing the page number.
            BindEquipParam();
        }
    }
}
