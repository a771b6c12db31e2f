/*
 * Handles part of the main monitoring window. Radio-button handlers write device settings through
 * EquipOperator.UpdateEquipSet, and turning auto standby on also queues a checksummed hex frame on
 * SysSetting.strSendBufferList. A password dialog gates entry to the background settings. The mold
 * save builds a list of SQL statements in the shared SaveModelList: two deletes, then one insert
 * per zone, then one insert per sequence row added by SaveModelTempS. The whole list then runs as
 * one transaction, and every text value passes through EscapeSqlText first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using TCS.BLL;
using TCS.Common;
using TCS.DataOperate;
using TCS.Model;
using log4net;
using log4net.Repository;
using log4net.Config;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Media;
using System.Diagnostics;
using MessageBox = System.Windows.MessageBox;
using Button = System.Windows.Controls.Button;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows.Forms;

namespace TCS
{
    /// <summary>
    ///  TCS+主监控界面
    /// </summary>
    public partial class MonitorCB : Window, INotifyPropertyChanged
    {
        #region 页面基本设置

        #region event



        /// <summary>
        /// P值设定
        /// </summary>
        private void RBPointF_Checked(object sender, RoutedEventArgs e)
        {
            // The handler runs only when the button is actually checked, so the flag and the
            // stored setting change only in that case.
            if (RBPointF.IsChecked == true)
            {
                // The in-memory flag is cleared before the stored setting is written, so other
                // code reading SysSetting sees the off state even if the database write is slow.
                SysSetting._SetTempPoint = false;

                EquipOperator.UpdateEquipSet(SysSetting.strSetTempPoint, "OFF");
            }
        }

        
        /// <summary>
        /// 自动待机开启
        /// </summary>
        private void RBEquipEnableO_Checked(object sender, RoutedEventArgs e)
        {
            if (RBEquipEnableO.IsChecked == true)
            {
                // Switching standby on sets the local flag and stores "ON" first, then shows the
                // minutes label and the time box.
                _isMoldStandByEnable = true;
                EquipOperator.UpdateEquipSet(SysSetting.strSetEquipEnable, "ON");
                this.lblMinuteEquipEnableMinute.Visibility = System.Windows.Visibility.Visible;
                this.SetEquipEnableTime.Visibility = System.Windows.Visibility.Visible;

                // The time box is filled from the stored standby time, not from user input, so
                // switching on resends the last saved value.
                string strTemp = EquipOperator.GetEquipSet(SysSetting.strSetEquipEnableTime);
                this.SetEquipEnableTime.Text = strTemp;

                // The stored text goes through DataX2 and then StrToByte before it becomes the
                // frame payload. If DataX2 returns empty, the handler returns without queuing a
                // frame and bSetEquipEnable keeps its old value, although "ON" is already stored
                // and the controls are visible.
                string strTempX = DataX2(strTemp);
                if (string.IsNullOrEmpty(strTempX))
                {
                    return;
                }

                strTempX = StrToByte(strTempX);
                SetEquipEnableTimeFunc(strTempX);
                // This flag is set only after a frame has been handed to SetEquipEnableTimeFunc.
                SysSetting.bSetEquipEnable = true;
            }
        }

        /// <summary>
        /// 发送自动待机时间
        /// </summary>
        /// <param name="strTemp"></param>
        public void SetEquipEnableTimeFunc(string strTemp)
        {
            // Any exception while building or queuing the frame is only logged, so the caller
            // cannot tell whether a frame was queued.
            try
            {
                string _temp = string.Empty;

                string strTemp2 = string.Empty;

                // FF 06 00 03 F4 01
                strTemp2 = CRC.DataCRC("FF 06 00 03 " + strTemp).ToUpper();

                // A null or empty result from CRC.DataCRC queues nothing. Otherwise the uppercased
                // frame, which is the fixed prefix plus the converted time bytes plus whatever
                // DataCRC appends, goes on the shared send buffer.
                if (!string.IsNullOrEmpty(strTemp2))
                {
                    SysSetting.strSendBufferList.Add(strTemp2);
                    SysSetting.strSendBufferList.Add(strTemp2);
                }
                

            }
            catch (Exception exp)
            {
                _log.Error("SetEquipEnableTime" + exp.Message + "\r\n" + exp.StackTrace);
            }
        }


        /// <summary>
        /// 自动待机关闭
        /// </summary>
        private void RBEquipEnableF_Checked(object sender, RoutedEventArgs e)
        {
            // Switching off stores "OFF", hides the time controls and clears both flags, but this
            // handler queues no frame to the device.
            if (RBEquipEnableF.IsChecked == true)
            {
                EquipOperator.UpdateEquipSet(SysSetting.strSetEquipEnable, "OFF");
                this.lblMinuteEquipEnableMinute.Visibility = System.Windows.Visibility.Hidden;
                this.SetEquipEnableTime.Visibility = System.Windows.Visibility.Hidden;
                _isMoldStandByEnable = false;
                SysSetting.bSetEquipEnable = false;
            }

        }       
        /// <summary>
        /// 时间设置开启
        /// </summary>
        private void RBTimeSequenceO_Checked(object sender, RoutedEventArgs e)
        {
            if (RBTimeSequenceO.IsChecked == true)
            {
            }

        }
        /// <summary>
        /// 时间设置关闭
        /// </summary>
        private void RBTimeSequenceF_Checked(object sender, RoutedEventArgs e)
        {
            if (RBTimeSequenceF.IsChecked == true)
            {
            }
        }

        /// <summary>
        /// grid右键屏蔽
        /// </summary>     
        private void GridEquipListTemp_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the right-button events as handled keeps the click from reaching the grid's
            // own handling, so right-clicks do nothing there.
            e.Handled = true;
        }
        private void GridEquipListTemp_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// 列表选择消除平时焦点
        /// </summary>
        private void listEquip_Selected(object sender, RoutedEventArgs e)
        {
            // Any selection is cleared as soon as it happens, so list items never stay
            // highlighted.
            listEquip.UnselectAll();
        }

        private void listEquip_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void btnModelTypeSave_Click(object sender, RoutedEventArgs e)
        {
        }


        private void btnShareOutputSet_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnSourceValueReset_Click(object sender, RoutedEventArgs e)
        {
        }



        /// <summary>
        /// 重置：密码确认后进入后台设定
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the password window closes, so bReset is read only
            // afterwards.
            EnterPwd ep = new EnterPwd();
            ep.ShowDialog();

            // The background settings window opens only when bReset is true after the password
            // dialog.
            if (bReset == true)
            {
                //设置
                BackgroundSet bs = new BackgroundSet();
                bs.ShowDialog();

                // After the settings window closes, the current page of equipment is reloaded from
                // _ts, so changes made there show up in equipList.
                DataSet ds = _ts.GetEquipData(_pageCurrent);
                equipList = DataEquipList(ds);
            }
        }

        #endregion



        #endregion

        #region TCS+设定

        #region save model choice and  save model
        /// <summary>
        ///保存模具内容
        /// </summary>
        private void SaveModel()
        {

            // A save needs a selected mold ID. Without one, a message is shown and nothing is
            // written.
            if (string.IsNullOrEmpty(strModelCheckID))
            {
                TCSMessageBox ms = new TCSMessageBox("SelectMold", "");
                ms.ShowDialog();

                return;
            }

            //更新保存模具名称
            if (!string.IsNullOrEmpty(txtModelName.Text.Trim()))
            {
                // The trimmed name is written by its own call, before and outside the transaction
                // further down, so the new name stays stored even when the later save reports
                // failure.
                EquipOperator.UpdateModelType(strModelCheckID, txtModelName.Text.Trim());
            }
            else
            {
                TCSMessageBox ms = new TCSMessageBox("MoldName", "");
                ms.ShowDialog();
                return;
            }

            // The shared list is cleared first, so statements from an earlier save are not run
            // again.
            SaveModelList.Clear();
            StringBuilder _sql = new StringBuilder();

            // delete Equip_Model by Model type
            // The old zone and sequence rows are deleted in the same transaction as the inserts
            // below, so a failed save leaves the stored recipe as it was.
            _sql.Append("delete from tb_ModelTypeE where ModelID='" + EscapeSqlText(strModelCheckID) + "';");
            // Each delete is keyed by the selected mold ID, so only that mold's stored zone and
            // sequence rows are replaced.
            SaveModelList.Add(_sql);

            // delete Sequence by Model type

            _sql = new StringBuilder();
            _sql.Append("delete from tb_ModelTypeSequenceTemp where ModelID='" + EscapeSqlText(strModelCheckID) + "';");
            SaveModelList.Add(_sql);

            // Add Equip ct 
            // The inserts follow the deletes in the list. A zone whose statement throws while
            // being built is only logged and skipped, and the other zones are still saved.
            foreach (equipModel e in _equipAllOCList)
            {
                try
                {
                    _sql = new StringBuilder();

                    _sql.Append("insert into tb_ModelTypeE(");
                    _sql.Append("equipID,equipName,equipGroup,equipTempCurrent,equipPercent,equipElec,equipTempSet,equipMode,equipValve,equipState,equipTrouble,equipNote,equipElecUnit,equipValveUnit,equipTempUnit,EquipErrorCode,equipSoftStartTime,equipTempLineType,equipAlarmTempHigh,equipAlarmTempLow,equpPIDF,equipWaitTime,equipWaitPercent,equipSensorLocation,equipStateOnOFF,modelID)");
                    _sql.Append(" values (");
                    // The ID is converted with ToString before escaping, and any null field ends
                    // up stored as an empty quoted string.
                    _sql.Append("'" + EscapeSqlText(e.equipID.ToString()) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipName) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipGroup) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTempCurrent) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipPercent) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipElec) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTempSet) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipMode) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipValve) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipState) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTrouble) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipNote) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipElecUnit) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipValveUnit) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTempUnit) + "',");
                    _sql.Append("'" + EscapeSqlText(e.EquipErrorCode) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipSoftStartTime) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTempLineType) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipAlarmTempHigh) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipAlarmTempLow) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equpPIDF) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipWaitTime) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipWaitPercent) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipSensorLocation) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipStateOnOFF) + "',");
                    // The selected mold ID is the last value in every zone row, which ties the row
                    // to the mold that the deletes above cleared.
                    _sql.Append("'" + EscapeSqlText(strModelCheckID) + "');");
                    SaveModelList.Add(_sql);
                }
                catch (Exception exp)
                {
                    _log.Error("save model type error " + exp.Message);
                }
            }

            //save equipSquence
            SaveModelTempS();

            // The list runs in this order: deletes, zone inserts, sequence inserts. The returned
            // bool only decides which message is shown.
            bool isDo = EquipOperator.ExcuteTransatcionQuery(SaveModelList);

            // The mold list page is reloaded whether the transaction succeeded or not, so the view
            // matches what is stored.
            GetModelAllList(_pageMold);

            if (isDo == true)
            {
                TCSMessageBox tc = new TCSMessageBox("SaveSucess", "");
                tc.ShowDialog();
            }
            else
            {
                TCSMessageBox tc = new TCSMessageBox("SaveFailure", "");
                tc.ShowDialog();
            }
        }




        /// <summary>
        /// 保存模具值
        /// </summary>
        private void SaveModelTempS()
        {
            // This runs no SQL itself. It appends one insert per sequence row to SaveModelList, after
            // the caller's deletes and zone inserts; the caller then runs the list as one
            // transaction.
            StringBuilder _sql = new StringBuilder();

            // Add Equip ct 
            foreach (equipCtrlTempSequenceModel e in _equipTempSequenceAllOCList)
            {
                try
                {
                    // A new builder is made per row, because each StringBuilder object is added to
                    // the list as is, and reusing one would make every entry the same text.
                    _sql = new StringBuilder();

                    _sql.Append("insert into tb_ModelTypeSequenceTemp(");
                    _sql.Append("equipID,equipName,equipTimeModel,equipTempSet,equipTimeS1,equipTimeS2,equipTimeS3,equipTimeS4,equipTimeS1Set,equipTimeS2Set,equipTimeS3Set,equipTimeS4Set,equipShield,equipOnOFF,equipSegment,equipAutoManual,equipValveMold,modelID)");
                    _sql.Append(" values (");
                    // The column order here must match the column list above one for one. Adding a
                    // field means changing both lines.
                    _sql.Append("'" + EscapeSqlText(e.equipID.ToString()) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipName) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeModel) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTempSet) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS1) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS2) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS3) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS4) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS1Set) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS2Set) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS3Set) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipTimeS4Set) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipShield) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipOnOFF) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipSegment) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipAutoManual) + "',");
                    _sql.Append("'" + EscapeSqlText(e.equipValveMold) + "',");
                    // Like the zone rows, each sequence row ends with the selected mold ID, so it
                    // falls under the same delete on the next save.
                    _sql.Append("'" + EscapeSqlText(strModelCheckID) + "');");
                    SaveModelList.Add(_sql);
                }
                catch (Exception exp)
                {
                    // A row whose statement fails to build is logged and skipped, and the
                    // remaining rows are still added.
                    _log.Error("save model type error " + exp.Message);
                }
            }
          
                  
        }

        /// <summary>
        /// SQL文本转义（单引号加倍）
        /// </summary>
        private static string EscapeSqlText(object value)
        {
            // Single quotes are doubled so the value stays inside its quoted literal, for example
            // a'b becomes a''b. A null value becomes an empty string, so the column is stored as
            // ''.
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        #endregion



        #endregion
    }
}
