/*
 * Service settings window where an operator sets the serial port, a device count from 1 to 144,
 * and a background picture, each applied through EquipOperator. The constructor fills labels from
 * application resources and shows the stored port name, and a click in the number box opens an
 * on-screen keypad. Changing the port first closes the shared MonitorCB._serialPortCtrl, saves the
 * new setting, then OpenComm reopens the port from stored settings, so the save must come before
 * the reopen for the new port to take effect. Results are shown through TCSMessageBox keys.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TCS.Common;
using TCS.DataOperate;

namespace TCS
{
    /// <summary>
    /// BackgroundSet.xaml 的交互逻辑
    /// </summary>
    public partial class BackgroundSet : Window
    {
        /// <summary>
        /// Holds the process working directory as it was when this window was constructed.
        /// </summary>
        private string pathDes = Directory.GetCurrentDirectory();

        public BackgroundSet()
        {
            InitializeComponent();
            // Every caption is looked up in Application.Current.Resources, so the shown language
            // follows the loaded resource dictionary; a key that is not found gives null, and
            // ToString then throws inside the constructor.
            lblSetCom.Content = Application.Current.Resources["SetComPort"].ToString();
            btn_SureCom.Content = Application.Current.Resources["Confirm"].ToString();
            lblSetNum.Content = Application.Current.Resources["SetNum"].ToString();
            btnSureNum.Content = Application.Current.Resources["Confirm"].ToString();

            lblSetPic.Content = Application.Current.Resources["Setbackground"].ToString();
            btn_Preview.Content = Application.Current.Resources["Preview"].ToString();
            btn_Open.Content = Application.Current.Resources["Browse"].ToString();
            btn_Close.Content = Application.Current.Resources["Return"].ToString();

            // PreviewMouseDown fires on any click in the box, so the keypad opens before the box
            // itself handles the click.
            this.txtNum.PreviewMouseDown += TextBox_MouseDown;
            lblVersion.Content = "Version-" + ConfigurationManager.AppSettings["VersionNo"].ToString();
            
            string com = string.Empty;
            int baud = 0;
            // Only the port name is shown in the combo box; the baud read with it is not displayed
            // here.
            EquipOperator.GetComPort(out com, out baud);
            this.cbCOM.Text = com;
        }

        /// <summary>
        /// 文本框属性设置数字键盘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only txtNum is wired to this handler, but its name is still passed to the keypad and
            // checked again before the result is written back.
            string txtname = ((TextBox)e.Source).Name.ToString();
            if (txtname == "txtNum")
            {
                txtNum.Background = Brushes.YellowGreen;
            }
            // ShowDialog blocks until the keypad closes, so the colour reset and the read of
            // _strValue below run after input has ended.
            FrmKeyboard frmkeyboard = new FrmKeyboard("", txtname);
            frmkeyboard.ShowDialog();
            //恢复背景颜色
            txtNum.Background = Brushes.White;

            // An empty keypad result leaves the box text unchanged.
            if (string.IsNullOrEmpty(frmkeyboard._strValue))
            {
                return;
            }
            //赋值
            if (txtname == "txtNum")
            {
                txtNum.Text = frmkeyboard._strValue;
            }
        }

        /// <summary>
        /// 确定设备数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        //TCSMessageBox Alert Msg: SetNum->EquipNum SaveSucess SaveFailure
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string strnum = txtNum.Text.Trim();
                if(string.IsNullOrEmpty(strnum))
                {
                    TCSMessageBox messageBox = new TCSMessageBox("EquipNum", "");
                    messageBox.ShowDialog();
                    return;
                }
                // Convert.ToInt32 throws on non-numeric text such as "abc", and the catch below
                // shows that with its stack trace; numbers from 1 to 144 inclusive are accepted,
                // so both 0 and 145 show the EquipNum prompt.
                if(Convert.ToInt32(strnum)>=1 && Convert.ToInt32(strnum)<=144)
                {
                    EquipOperator equipOperator = new EquipOperator();
                    // The count is passed as text, and the boolean result picks the success or
                    // failure box.
                    if(equipOperator.UpdateIsEnable(strnum))
                    {
                        TCSMessageBox messageBox = new TCSMessageBox("SaveSucess", "");
                        messageBox.ShowDialog();
                    }
                    else
                    {
                        TCSMessageBox messageBox = new TCSMessageBox("SaveFailure", "");
                        messageBox.ShowDialog();
                    }
                    
                }
                else
                {
                    TCSMessageBox messageBox = new TCSMessageBox("EquipNum", "");
                    messageBox.ShowDialog();
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n" + ex.StackTrace, "Error");
            }
           
        }

        //TCSMessageBox Alert Msg: SavePicture->SaveSucess SaveFailure
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
                openDialog.Title = "please select picture……";
                openDialog.Filter = "Image File|*.jpeg;*.jpg;*.png";
                openDialog.Multiselect = false;
                // ShowDialog returns a nullable bool; only an explicit true continues, so Cancel
                // or closing the dialog changes nothing.
                bool? blResult = openDialog.ShowDialog();
                if (blResult == true)
                {
                    string snowPath = openDialog.FileName;
                    int startIndx = snowPath.LastIndexOf("\\");
                    string filename = snowPath.Substring(startIndx + 1);

                    // The full path is shown, then handed to UpdateSysBackPic; SaveSucess appears
                    // only if that call returns without throwing.
                    txtPicPath.Text = openDialog.FileName;
                    //将文件更新到本地
                    EquipOperator.UpdateSysBackPic(openDialog.FileName);
                    TCSMessageBox messageBox = new TCSMessageBox("SaveSucess", "");
                    messageBox.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialog or the update ends here with the generic
                // SaveFailure box, and the exception details are not shown.
                TCSMessageBox messageBox = new TCSMessageBox("SaveFailure", "");
                messageBox.ShowDialog();               
            }
        }

        private void CopyFile(object obj)
        {
            // Takes a single object so both paths travel together in a CopyFileInfo; any other
            // argument makes paths null, and the next line then throws NullReferenceException.
            CopyFileInfo paths = obj as CopyFileInfo;
            CopyFile(paths.SourcePath, paths.DestPath);
        }

        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="sourcePath"></param>
        /// <param name="destPath"></param>
        private void CopyFile(string sourcePath, string destPath)
        {
            // Copies in 1024-byte chunks, File.Create replaces any existing destination, and the
            // loop stops when Read returns 0; a 10,000-byte file takes nine full reads, one read
            // of 784 bytes, then one empty read.
            FileInfo fileInfo = new FileInfo(sourcePath);
            //创建只读文件流   
            using (FileStream inStream = fileInfo.OpenRead())
            {
                //创建写入流  
                using (FileStream outStream = File.Create(destPath))
                {
                    long fileLength = fileInfo.Length;
                    //创建一个缓冲区   
                    byte[] buf = new byte[1024];
                    //循环取出源文件的内容写入到新文件中去  
                    int length = 0;
                    while (true)
                    {
                        //读取文件  
                        length = inStream.Read(buf, 0, 1024);
                        //判断是否读取结束  
                        if (length == 0) break;
                        //写入指定的文件中去  
                        outStream.Write(buf, 0, length);

                        // Each chunk is flushed and followed by a 1 ms sleep, so the 10,000-byte
                        // example waits through at least ten sleeps and the copy is throttled
                        // rather than run at full speed.
                        outStream.Flush();
                        System.Threading.Thread.Sleep(1);
                    }
                    //关闭输入流/输出流  
                    inStream.Close();
                    outStream.Close();
                }
            }
        }

        /// <summary>
        /// 预览界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Preview_Click(object sender, RoutedEventArgs e)
        {
            // The preview opens modally, so this window stays blocked until the preview closes.
            MainWindowPreview mainWindowPreview = new MainWindowPreview();
            mainWindowPreview.ShowDialog();
        }


        /// <summary>
        /// 返回至servicemenu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btn_SureCom_Click(object sender, RoutedEventArgs e)
        {
            ComSetSave();
        }

        /// <summary>
        /// 保存串口设置
        /// </summary>
        private void ComSetSave()
        {
            try
            {
                string opencommsg = string.Empty;
                string closemsg = string.Empty;
                
                 // The shared port is closed before saving; if closing reports a message, that
                 // message is shown and the method returns without saving.
                 MonitorCB._serialPortCtrl.CloseCom(ref closemsg);
                 if (!string.IsNullOrEmpty(closemsg))
                 {
                     MessageBox.Show(closemsg);
                     return;
                 }
                // SelectionBoxItem is the item the combo box currently displays, and it is taken
                // as the new port name.
                string comport = cbCOM.SelectionBoxItem.ToString();
                string msg = string.Empty;

                // The port name is saved together with the fixed value 115200; OpenComm reads the
                // port back from storage, so the new port is used only if this save succeeds.
                if (EquipOperator.UpdateComSet(comport,"115200",out msg))
                {
                    //提示修改COM参数成功 TCSMessageBox ModifyCOMS
                    TCSMessageBox messageBox = new TCSMessageBox("ModifyCOMS", "");
                    messageBox.ShowDialog();
                    OpenComm(out opencommsg);
                    // Success is judged only by an empty message; when SysSetting._IsIPCtrl is
                    // true, OpenComm returns false with an empty message, so OPENCOMS is still
                    // shown.
                    if (string.IsNullOrEmpty(opencommsg))
                    {
                        TCSMessageBox messageBox1 = new TCSMessageBox("OPENCOMS", "");
                        messageBox1.ShowDialog();
                    }
                    else
                    {
                        TCSMessageBox messageBox1 = new TCSMessageBox("OPENCOMF", "");
                        messageBox1.ShowDialog();
                    }
                }
                else
                {
                    // Only the MessageBox.Show is governed by this if; the ModifyCOMF box below
                    // always shows on failure, so a non-empty msg produces two prompts.
                    if(!String.IsNullOrEmpty(msg))
                        MessageBox.Show(msg);
                        //提示修改COM参数失败  TCSMessageBox ModifyCOMF
                        TCSMessageBox messageBox1 = new TCSMessageBox("ModifyCOMF", "");
                        messageBox1.ShowDialog();
                    // The stored port is unchanged, so the port closed above opens again.
                    OpenComm(out opencommsg);
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere above, including after the port was closed, still reports
                // ModifyCOMF and attempts a reopen whose result is not shown.
                TCSMessageBox messageBox = new TCSMessageBox("ModifyCOMF", "");
                messageBox.ShowDialog();
                string reopenmsg;
                OpenComm(out reopenmsg);
            }
        }

        /// <summary>
        /// 打开串口
        /// </summary>
        /// <returns></returns>
        public bool OpenComm(out string opencommsg)
        {
            // The port and baud opened here come from stored settings, not from the combo box.
            bool retvalue = false;
            opencommsg = "";
            try
            {
                #region 打开串行通信
                string coms = string.Empty;
                int baud;
                EquipOperator.GetComPort(out coms, out baud);
                //打开串口
                MonitorCB._serialPortCtrl.OpenComm(coms, baud);
                #endregion

                #region 检测通信口状态
                // The open state is checked only when SysSetting._IsIPCtrl is false; otherwise
                // retvalue stays false and opencommsg stays empty, even after the open call has
                // run.
                if (!SysSetting._IsIPCtrl)
                {
                    if (MonitorCB._serialPortCtrl._Com.IsOpen)
                    {
                        retvalue = true;
                        opencommsg = "";
                    }
                    else
                    {
                        retvalue = false;
                        // On this path IsOpen is false, so the message always reads "Port
                        // state:False".
                        opencommsg = "Port state:" + MonitorCB._serialPortCtrl._Com.IsOpen;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception from reading settings or opening the port becomes a false result,
                // with the exception text as the message.
                retvalue = false;
                opencommsg = ex.Message;
            }
            return retvalue;
        }
    }


    /// <summary>
    /// 拷贝文件信息
    /// </summary>
    public class CopyFileInfo
    {
        /// <summary>
        /// 源文件路径
        /// </summary>
        public string SourcePath { get; set; }

        /// <summary>
        /// 目标文件路径
        /// </summary>
        public string DestPath { get; set; }
    }
}
