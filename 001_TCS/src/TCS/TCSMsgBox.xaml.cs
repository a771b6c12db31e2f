/*
 * Shows a small modal-style prompt whose texts are chosen by a flag string passed to the
 * constructor. Each flag has an English branch, taken when SysSetting._SysLanuage is exactly "E",
 * and a Chinese branch for any other value. Most flags become one-button notices: btnSurePwd is
 * hidden and btnCancel is relabelled "OK". "SaveModel" and "Exit" keep both buttons as
 * confirmations. The user's answer goes into the static MonitorCB._bOK, which is set to true by
 * btnSurePwd and false by btnCancel before the window closes, so callers read it once the box is
 * gone.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TCS;
using TCS.Common;

namespace TCS
{
    /// <summary>
    /// TCSMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class TCSMsgBox : Window
    {
        /// <summary>
        /// Picks the title, message and button texts for strFlag. A flag that matches no case,
        /// including null, leaves every text as the XAML defines it.
        /// </summary>
        public TCSMsgBox(string strFlag)
        {
            InitializeComponent();
            switch (strFlag)
            {
                // A replace-confirmation with both buttons kept, so the user's choice reaches
                // MonitorCB._bOK as true for OK and false for Cancel.
                case "SaveModel":
                    // The comparison is exact and case-sensitive; "e", an empty string or null all
                    // take the Chinese branch.
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Data set exists,do you wish to replace data set?";
                        this.btnCancel.Content = "Cancel";
                        this.btnSurePwd.Content = "OK";
                    }
                    else
                    {
                        // The title and buttons keep their Chinese XAML texts.
                        this.lblTitle.Content = "数据已存在，是否替换？";
                    }
                    break;
                // A one-button notice. Because the visible button is btnCancel relabelled "OK",
                // dismissing it always leaves MonitorCB._bOK false.
                case "ImportModel":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "No data inside,Please reselect!";
                        this.btnCancel.Content = "OK";
                        // Hidden, unlike Collapsed, still reserves the button's layout space, so
                        // the remaining button keeps its XAML position.
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "此模具型号无数据，请重新选择！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Asks the user to choose a mold; like every single-button case below, its only
                // visible button sets MonitorCB._bOK to false.
                case "SelectMold":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please select a mold!";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "请选择一个模具型号！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Asks for a mold name before saving can go on.
                case "MoldName":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please input the Mold Name!";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "请输入模具型号名称！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Case labels match ordinally, so callers must pass this exact spelling,
                // "SaveSucess", for the success notice to appear.
                case "SaveSucess":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Save successful!";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "模具型号保存成功！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Reports a failed save, using the same button layout as the success notice.
                case "SaveFailure":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Save failed!";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "模具型号保存失败！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // A close-confirmation that relabels both buttons in both languages. By contrast,
                // the Chinese branch of "SaveModel" keeps the XAML button texts.
                case "Exit":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Do you need to close pragram？";
                        this.btnCancel.Content = "Cancel";
                        this.btnSurePwd.Content = "OK";
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "确定需要关闭程序吗？";
                        this.btnCancel.Content = "取消";
                        this.btnSurePwd.Content = "确定";
                    }
                    break;
                // The 45 to 999 range exists only as message text; nothing in this class checks a
                // value against it.
                case "TempValue":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set the temperature from 45 to 999 degrees centigrade!";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "温度值请设置 45-999 之间的数据";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Output percentage notice for values outside 0 to 100.
                case "Output":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set output voltage percentage from 0 to 100% !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "输出比率请设置 0-100 之间的数据";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // High-deviation alarm notice, range 1 to 99 degrees; "UnderTemp" below is the
                // matching low-deviation text.
                case "OverTemp":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set high deviation alarm value from 1 to 99 degrees centigrade !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "高温报警值 请设置 1-99 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                case "UnderTemp":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set low deviation alarm value from 1 to 99 degrees centigrade !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "低温报警值 请设置 1-99 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                case "PID":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set PID value from 1 to 49 !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "PID值 请设置 1-49 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Standby time in minutes, 1 to 999; "StandbyPercent" below uses the same numeric
                // range for a ratio.
                case "StandbyTime":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set standby time from 1 to 999 minutes !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "待机时间设定值 请设置 1-999 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                case "StandbyPercent":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set standby ratio from 1 to 999% !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "待机比率设定值 请设置 1-999 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Soft-start time notice, 1 to 9 minutes.
                case "SoftStart":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set soft start time from 1 to 9 minutes !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "软启动时间 请设置 1-9 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // Remote standby time notice, also 1 to 9 minutes.
                case "EquipStandbyTime":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set remote standby time from 1 to 9 minutes !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "注塑待机时间 请设置 1-9 之间的数据！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
                // The English text gives only the range 1 to 144 and does not name the quantity,
                // while the Chinese text is equally generic.
                case "EquipNum":
                    if (SysSetting._SysLanuage == "E")
                    {
                        this.Title = "Caution";
                        this.lblTitle.Content = "Please set value from 1 to 144 !";
                        this.btnCancel.Content = "OK";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        this.Title = "提示";
                        this.lblTitle.Content = "请设置 1 - 144 之间的数值！";
                        this.btnCancel.Content = "确定";
                        this.btnSurePwd.Visibility = Visibility.Hidden;
                    }
                    break;
            }
        }

        /// <summary>
        /// The parameterless form shows the same no-data text as "ImportModel" but keeps both
        /// buttons.
        /// </summary>
        public TCSMsgBox()
        {
            InitializeComponent();
            // Both buttons stay visible, so unlike the "ImportModel" flag, this form can return
            // true as well as false.
            if (SysSetting._SysLanuage == "E")
            {
                this.Title = "Caution";
                this.lblTitle.Content = "No data inside,Please reselect!";
                this.btnCancel.Content = "Cancel";
                this.btnSurePwd.Content = "OK";
            }
            else
            {
                // The title and buttons keep their Chinese XAML texts.
                this.lblTitle.Content = "此模具型号无数据，请重新选择！";
            }
        }

        /// <summary>
        /// Records OK in the static MonitorCB._bOK before closing. The field is shared, so each
        /// dialog overwrites the last answer, and it has to be read before another box is shown.
        /// </summary>
        private void btnSurePwd_Click(object sender, RoutedEventArgs e)
        {
            MonitorCB._bOK = true;
            Close();
        }

        /// <summary>
        /// Records false. In the single-button notices this is the handler behind the button
        /// labelled "OK".
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MonitorCB._bOK = false;
            Close();
        }
    }
}
