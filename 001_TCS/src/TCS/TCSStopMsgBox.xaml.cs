/*
 * Shows the shutdown-procedure notice, with every text looked up by key in
 * Application.Current.Resources, so it follows whichever language dictionary App last merged. Each
 * key must exist, because the indexer returns null for a missing key and ToString then throws. A
 * sixth line is filled only when SysSetting._SysLanuage is "G" and is blanked otherwise. OK simply
 * closes the window without recording any result, unlike TCSMsgBox.
 */
using System.Windows;
using System.Windows.Controls;
using TCS;
using TCS.Common;

namespace TCS
{
    /// <summary>
    /// TCSStopMsgBox.xaml 的交互逻辑
    /// </summary>
    public partial class TCSStopMsgBox : Window
    {
        public TCSStopMsgBox() 
        {
            InitializeComponent();

            this.Title = System.Windows.Application.Current.Resources["Caution"].ToString();
            this.btnSurePwd.Content = System.Windows.Application.Current.Resources["OK"].ToString();

            lblTitle1.Content = System.Windows.Application.Current.Resources["Shutdownprocedure"].ToString();
            lblTitle2.Content = System.Windows.Application.Current.Resources["WarningDonotturnoffthepowerdirectlywhenshuttingdown"].ToString();
            lblTitle3.Content = System.Windows.Application.Current.Resources["ClickStoponthecomputerinterface"].ToString();
            lblTitle4.Content = System.Windows.Application.Current.Resources["ClickOffonthecomputerinterface"].ToString();
            lblTitle5.Content = System.Windows.Application.Current.Resources["Turnoffthepowersupplyafterthecomputercompletelystops"].ToString();
            
            // The match is exact and case-sensitive, so only "G" shows the extra line.
            if (TCS.Common.SysSetting._SysLanuage == "G")
            {
                lblTitle6.Content = System.Windows.Application.Current.Resources["Turnoffthepowersupplyafterthecomputercompletelystops2"].ToString();
            }
            else
            {
                lblTitle6.Content = string.Empty;
            }
        }

        private void btnSurePwd_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
