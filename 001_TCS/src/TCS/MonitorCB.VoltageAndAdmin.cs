/*
 * Holds the temperature-sequence and voltage-sequence device panels and the admin-mode switch of
 * the monitor window. Device models are looked up by index equipID - 1, so the voltage list must
 * first be filled by InitialListEquipCtrlVoltageSequence before paging or checkbox reads touch it.
 * The voltage list is shown in pages of 48 devices, and checked or disabled devices are collected
 * as two-digit hex keys into shared key lists. Admin mode is granted through a password dialog and
 * reverts to normal user after a 15-minute DispatcherTimer, while a separate button flips the
 * leak-detection flag in SysSetting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using log4net;
using TCS.Common;
using TCS.Controls;
using TCS.Model;

namespace TCS
{
    /// <summary>
    /// MonitorCB.xaml 的交互逻辑
    /// </summary>
    public partial class MonitorCB : Window
    {
        /// <summary>
        /// Rebuilds strHideEquipCTSKey from devices whose equipOnOFF is one of three disable
        /// labels, the third compared upper-cased. Keys are the zero-based id in hex, e.g. equipID
        /// 12 becomes 11 and then "0B". strPreviousHideEquipCTS is only appended to here, in
        /// decimal with a "|" separator, and is not cleared. A null equipOnOFF throws at ToUpper,
        /// and the exception ends up in the log.
        /// </summary>
        private void GetEquipHideCTS()
        {
            try
            {
                strHideEquipCTSKey.Clear();
                foreach (equipCtrlTempSequenceModel item in _equipTempSequenceAllOCList.Where(t => t.equipOnOFF == "屏蔽" || t.equipOnOFF == "Disable" || t.equipOnOFF.ToUpper() == "INHABILITAR").ToList())  // 被屏蔽的設備
                {
                    strHideEquipCTSKey.Add((item.equipID - 1).ToString("X2"));
                    strPreviousHideEquipCTS.Append((item.equipID - 1).ToString()+"|");
                }
            }
            catch (Exception ex)
            {
                this._log.Error("GetEquipHideCTS--" + ex.Message);
            }
        }

        private void btnScanNewTS_Click(object sender, RoutedEventArgs e)
        {
        }

        //打开设备
        private void btnOpenTS_Click(object sender, RoutedEventArgs e)
        {
            CTSOpen();
        }
        //关闭设备
        private void btnCloseTS_Click(object sender, RoutedEventArgs e)
        {
            CTSOFF(); 
        }

        /// <summary>
        /// Tag holds the 1-based device id, so id - 1 indexes the full list. Every checked box
        /// overwrites the four strequipTimeS*Set values, so the last checked box in visual-tree
        /// order decides them.
        /// </summary>
        private void CBID_Checked(object sender, RoutedEventArgs e)
        {
            int id = 0;
            foreach (var item in FindVisualChildren<CheckBox>(listCtrlTempSequenceID, "CBID"))
            {
                if (item.IsChecked == true) //选中设备ID
                {
                    id = Convert.ToInt32(item.Tag.ToString());
                    strequipTimeS1Set = _equipTempSequenceAllOCList[id - 1].equipTimeS1Set;
                    strequipTimeS2Set = _equipTempSequenceAllOCList[id - 1].equipTimeS2Set;
                    strequipTimeS3Set = _equipTempSequenceAllOCList[id - 1].equipTimeS3Set;
                    strequipTimeS4Set = _equipTempSequenceAllOCList[id - 1].equipTimeS4Set;
                }
            }
        }

        #region 温度控制器/电压/状态设置修改界面
        /// <summary>
        /// Creates models for ids 1 to 144 and appends them. Calling it again would add duplicate
        /// ids, which the paging filters would then show twice. It ends by binding the current
        /// page.
        /// </summary>
        private void InitialListEquipCtrlVoltageSequence()
        {
            for (int i = 1; i <= 144; i++)
            {
                equipCtrlVoltageSequenceModel tmp = new equipCtrlVoltageSequenceModel();
                tmp.equipID = i;
                _equipVoltageSequenceAllOCList.Add(tmp);
            }
            BindEquipIDDataVoltage();                   // 绑定数据
            BindEquipStateListViewVoltage();
        }
        /// <summary>
        /// Toggles on the _boolSelectVSAll flag rather than on the boxes' actual state. A box
        /// changed by hand therefore does not change which branch runs next. Only the unselect
        /// branch also clears the ListView's row selection.
        /// </summary>
        private void CheckAllEquipVS()
        {
            if (_boolSelectVSAll == false)      //全选
            {
                _boolSelectVSAll = true;
                foreach (var item in FindVisualChildren<CheckBox>(listCtrlVoltageSequenceID, "CBID"))
                {
                    item.IsChecked = true; //选中设备ID
                }
            }
            else
            {
                _boolSelectVSAll = false;
                foreach (var item in FindVisualChildren<CheckBox>(listCtrlVoltageSequenceID, "CBID"))
                {
                    item.IsChecked = false; //取消选中设备ID
                }
                listCtrlVoltageSequenceID.UnselectAll();
            }
        }
        /// <summary>
        /// Reads the CBID boxes of listCtrlVoltageSequence, not listCtrlVoltageSequenceID, and
        /// refills strCheckCVSKey with 1-based ids in hex, e.g. id 30 gives "1E". This differs from
        /// the zero-based hide keys.
        /// </summary>
        private string GetCheckCVSEquip(string strSetTag = "")
        {
            string _strkey = string.Empty;
            int id;
            var items = FindVisualChildren<CheckBox>(listCtrlVoltageSequence, "CBID");
            try
            {
                strCheckCVSKey.Clear();
                foreach (var item in items)
                {
                    if (item.IsChecked.Value)
                    {
                        id = Convert.ToInt32(item.Tag.ToString());
                        // For the "Temp" and "Percent" tags only, disabled devices are skipped, so
                        // they get no key. Any other tag, including the default empty one, keeps
                        // them.
                        if (strSetTag == "Temp" || strSetTag == "Percent")
                        {
                            if ((_equipVoltageSequenceAllOCList[id - 1].equipOnOFF == "屏蔽") || (_equipVoltageSequenceAllOCList[id - 1].equipOnOFF == "Disable") || (_equipVoltageSequenceAllOCList[id - 1].equipOnOFF.ToUpper() == "INHABILITAR"))
                            {
                                continue;
                            }
                            _strkey = id.ToString("X2");
                        }
                        else
                        {
                            _strkey = id.ToString("X2");
                        }
                        strCheckCVSKey.Add(_strkey);
                    }
                }
            }
            catch
            {
            }
            // Returns the last key added, or an empty string when no box is checked. Exceptions
            // such as a null IsChecked are swallowed, which leaves strCheckCVSKey holding whatever
            // was added before the failure.
            return _strkey;
        }
        //关闭电压
        private void btnClostCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //开启电压
        private void btnOpenCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //修改温控档位
        private void btnTempCtrlCVS_Click(object sender, RoutedEventArgs e)
        {
            ChangeTempCtrl();
        }
        private void btnSettingCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //全选
        private void btnCheckAllCVS_Click(object sender, RoutedEventArgs e)
        {
            CheckAllEquipVS();
        }
        //设置为屏蔽
        private void btnHideCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //有效、启用
        private void btnEnableCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //全量扫描
        private void btnEnableScanNewCVS_Click(object sender, RoutedEventArgs e)
        {
        }
        //电压换页
        #region 电压换页和分页逻辑
        /// <summary>
        /// 电压下一页
        /// </summary>
        private void VoltagebtnNext_Click(object sender, RoutedEventArgs e)
        {
            // The upper limit is 3 because 144 devices at 48 per page fill three pages. Both lists
            // are rebound even when the page does not change.
            if (_pageCurrentVoltage != 3)
            {
                _pageCurrentVoltage++;
            }
            BindEquipIDDataVoltage();
            BindEquipStateListViewVoltage();
        }

        /// <summary>
        /// 电压上一页
        /// </summary>
        private void VoltagebtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_pageCurrentVoltage != 1)
            {
                _pageCurrentVoltage--;
            }
            BindEquipIDDataVoltage();
            BindEquipStateListViewVoltage();
        }

        //Model模式下一页
        private void datapageModelNext_Click(object sender, RoutedEventArgs e)
        {
            // Model pages are limited to 1..2, and GetModelAllList receives the page number.
            if (_pageMold != 2)
            {
                _pageMold++;
            }
            GetModelAllList(_pageMold);
        }

        //Model模式上一页
        private void datapageModelPrev_Click(object sender, RoutedEventArgs e)
        {
            if (_pageMold != 1)
            {
                _pageMold--;
            }
            GetModelAllList(_pageMold);
        }

        #region 电压换页
        /// <summary>
        /// 根据当前页数绑定对应的设备ID名称
        /// </summary>
        private void BindEquipIDDataVoltage()
        {
            BindEquipIDDataVoltage(_pageCurrentVoltage);
        }
        /// <summary>
        /// Page n holds ids (n-1)*48+1 through n*48, so page 2 shows 49..96. Each call sets a new
        /// List as DataContext instead of changing the bound one.
        /// </summary>
        private void BindEquipIDDataVoltage(int ipage)
        {
            List<equipCtrlVoltageSequenceModel> listequipOC = _equipVoltageSequenceAllOCList.Where(t => t.equipID <= ipage * 48 && t.equipID > (ipage - 1) * 48).ToList();

            listCtrlVoltageSequenceID.DataContext = listequipOC;
            pageVoltage.pageGo.Content = ipage.ToString();

        }

        /// <summary>
        /// 根据页数绑定对应的设备状态数据
        /// </summary>
        private void BindEquipStateListViewVoltage()
        {
            BindEquipStateDataVoltage(_pageCurrentVoltage);
        }

        /// <summary>
        /// Uses the same 48-per-page filter as the id column, so both lists show the same devices.
        /// Both methods write the page label.
        /// </summary>
        private void BindEquipStateDataVoltage(int ipage)
        {
            List<equipCtrlVoltageSequenceModel> listequipOC = _equipVoltageSequenceAllOCList.Where(t => t.equipID <= ipage * 48 && t.equipID > (ipage - 1) * 48).ToList();

            listCtrlVoltageSequence.DataContext = listequipOC;
            pageVoltage.pageGo.Content = ipage.ToString();
        }
        #endregion

        #endregion

        #endregion

        private void btnSecondFromMainFun_Click(object sender, RoutedEventArgs e) // 主画面-二次扫描功能
        {
            MonitorCBZoneSlave zoneSlaveWindow = new MonitorCBZoneSlave();
            zoneSlaveWindow.ShowDialog();
        }

        //启用/关闭 漏胶检测
        private void btnStartDetect_Click(object sender, RoutedEventArgs e)
        {
            // The button's current text, compared with the localized StartCurve resource, serves
            // as the on/off state. A mismatch in that resource would always take the stop branch.
            if (btnStartDetect.Content.ToString() == Application.Current.Resources["StartCurve"].ToString())
            {
                btnStartDetect.Content = Application.Current.Resources["StopCurve"].ToString();
                SysSetting.IsLeakDetect = true;
                Console.WriteLine(string.Format("开启漏胶检测：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect,strSetWaitTime));
     
            }
            else
            {
                btnStartDetect.Content = Application.Current.Resources["StartCurve"].ToString();
                SysSetting.IsLeakDetect = false;
                Console.WriteLine(string.Format("关闭漏胶检测：{0}，注塑待机时间 {1}", SysSetting.IsLeakDetect, strSetWaitTime));
            }
        }

        /// <summary>
        /// 管理员模式
        /// </summary>
        private void btn_Admin_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless authority management is enabled. bReset is read after the modal
            // password dialog has closed and decides whether admin mode is granted.
            if (SysSetting._IsAuthorityManage)
            {
                if (!SysSetting.isAdminUser)
                {
                    EnterPwd enterPwd = new EnterPwd();
                    enterPwd.ShowDialog();
                    if (bReset)
                    {
                        btn_Admin.Content = Application.Current.Resources["AdminUser"].ToString();
                        SysSetting.isAdminUser = true;

                        // Each login creates a new 15-minute timer, and its Tick handler drops
                        // admin rights when it fires.
                        AdminOperationTimer = new System.Windows.Threading.DispatcherTimer();
                        AdminOperationTimer.Interval = new TimeSpan(0, 0, 15, 0, 0);
                        AdminOperationTimer.Tick += new EventHandler(AdminOperationTimer_Tick);
                        AdminOperationTimer.Start();
                    }
                }
                else
                {
                    SysSetting.isAdminUser = false;
                    btn_Admin.Content = Application.Current.Resources["NormalUser"].ToString();
                    // The session's timer ends with it, so it cannot expire a later session.
                    if (AdminOperationTimer != null)
                        AdminOperationTimer.Stop();
                }
            }
        }

        /// <summary>
        /// If authority management was switched off before the tick, this branch is skipped. The
        /// timer then keeps ticking every 15 minutes with no effect.
        /// </summary>
        private void AdminOperationTimer_Tick(object sender, EventArgs e)
        {
            if (SysSetting._IsAuthorityManage)
            {
                SysSetting.isAdminUser = false;
                btn_Admin.Content = Application.Current.Resources["NormalUser"].ToString();

                // The timer is stopped and its handler removed, so the expiry runs once.
                AdminOperationTimer.Tick -= new EventHandler(AdminOperationTimer_Tick);
                AdminOperationTimer.Stop();
            }
        }

        private void btnOff_Click(object sender, RoutedEventArgs e)
        {
        }
        
        private void btnOpen_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// Any mouse press on the grid stops CTSControlTimer and detaches its handler. Restarting
        /// it needs the handler attached again.
        /// </summary>
        private void GridSquence_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            CTSControlTimer.Stop();
            CTSControlTimer.Tick -= new EventHandler(CTSControlTimerEvent);
        }
    }
}
