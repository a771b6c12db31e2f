using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using TCS.Common;


namespace TCS
{
    /// <summary>
    /// EnterPwd.xaml 的交互逻辑
    /// </summary>
    public partial class EnterPwd : Window
    {
        public EnterPwd()
        {
            InitializeComponent();
            // A box closed without the right password leaves bReset false.
            MonitorCB.bReset = false;
            this.Title = Application.Current.Resources["Pleaseinputpassword"].ToString();
            lblTitle.Content = Application.Current.Resources["Passwordforadmin"].ToString();
            btnCancel.Content = Application.Current.Resources["Back"].ToString();
            btnSurePwd.Content = Application.Current.Resources["Enter"].ToString();
            pwdBox.Focus();
            pwdBox.PreviewMouseDown += new MouseButtonEventHandler(pwdBox_PreviewMouseDown);
           
        }

        private void pwdBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the message on touch hides the previous error before a new attempt.
            lblMsg.Content = "";

            // "0" opens the custom touch keyboard. "1" and any other value fall back to the system
            // on-screen keyboard.
            switch (SysSetting._IsOpenOSK)
            {
                case "0":
                    Common.Common.OpenTouchKeyBoard();//自定义键盘
                    break;
                case "1":
                    Common.Common.OpenOSKKeyBoard();
                    break;
                default:
                    Common.Common.OpenOSKKeyBoard();
                    break;
            }
            
           
        }

        
        /// <summary>
        /// 打开触摸屏键盘
        /// </summary>
        public void OpenKeyBoard()
        {
          
            Process pro = new Process();
            
            try
            {
                pro.StartInfo.FileName = "cmd.exe";
                pro.StartInfo.UseShellExecute = false;    //是否使用操作系统shell启动
                pro.StartInfo.RedirectStandardInput = true;   //接受来自调用程序的输入信息
                pro.StartInfo.RedirectStandardOutput = true;  //由调用程序获取输出信息
                pro.StartInfo.RedirectStandardError = true;  //重定向标准错误输出
                pro.StartInfo.CreateNoWindow = true;       //不显示程序窗口

                //启动应用程序
                pro.Start();
                //启动键盘程序
                string cmdPathStr = "osk";
                // osk is started through cmd's standard input. "exit" then ends only cmd, not the
                // keyboard.
                pro.StandardInput.WriteLine(cmdPathStr);
                
               
                //关闭
                pro.StandardInput.WriteLine("exit");
               
              
                //等待命令执行完成，否则会死机
                int timeout = 0;
                // Waits at most about 3 seconds, three 1000 ms waits, for cmd to exit after
                // "exit". ReadToEnd below could block if the process were still running.
                while (!pro.HasExited && timeout < 3)
                {
                    timeout++;
                    pro.WaitForExit(1000);
                }
                string errStr = pro.StandardError.ReadToEnd();
                pro.StandardError.Close();
                if (String.IsNullOrEmpty(errStr))
                {
                    return;
                }
                
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                // The finally block releases the process handle on every path, including the early
                // returns.
                pro.Close();
                pro.Dispose();
            }

        }

        /// <summary>
        /// 确认密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSurePwd_Click(object sender, RoutedEventArgs e)
        {
            
            // Only an exact match, after trimming, with the AdminPassword setting in App.config sets
            // the reset flag and closes the window. A wrong entry keeps the window open and shows
            // the error text.
            if (pwdBox.Password.Trim() == ConfigurationManager.AppSettings["AdminPassword"])
            {
                // MonitorCB.bReset is the result the caller reads after this dialog closes. The
                // constructor sets it false, so only this path leaves it true.
                MonitorCB.bReset = true;
                this.Close();
            }
            else
            {
                MonitorCB.bReset = false;
                lblMsg.Content = Application.Current.Resources["Errorpassword"].ToString();
                
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            MonitorCB.bReset = false;
            this.Close();
        }

        /// <summary>
        /// 回车确认密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pwdBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Enter in the password box behaves the same as pressing the confirm button.
                btnSurePwd_Click(sender, e);
            }
        }
    }
}
