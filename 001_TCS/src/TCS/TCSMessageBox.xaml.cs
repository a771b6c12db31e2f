/*
 * Shows a caution window whose title, button captions and message are picked by a string flag, and
 * records which button closed it. The constructor looks up every text in the application's
 * resource dictionary, so the shown language follows the loaded resources. Flags fall into
 * confirmation boxes, where Cancel and OK both show, and notice boxes, where only btnCancel shows
 * and carries the OK caption. Both click handlers write the outcome to the instance field bOK and
 * to the static MonitorCB._bOK before closing. The constructor clears the static first, so a true
 * left by an earlier box cannot carry over.
 */
using System.Windows;
using System.Windows.Controls;


namespace TCS
{
    /// <summary>
    /// TCSMessageBox.xaml 的交互逻辑
    /// </summary>
    public partial class TCSMessageBox : Window
    {
        /// <summary>
        /// Result of this box. It is true only after btnSurePwd is clicked and starts false, so
        /// closing by the frame or by btnCancel leaves it false.
        /// </summary>
        public bool bOK;
        /// <summary>
        /// strFlag is matched exactly and case-sensitively against the cases below, so "OpenCOMS"
        /// would fall to default. strMsg defaults to empty and only the OPENCOMF case reads it.
        /// </summary>
        public TCSMessageBox(string strFlag, string strMsg = "")
        {
            // Has to run before the switch, because it builds the XAML controls. btnCancel,
            // btnSurePwd and lblTitle are not created until it returns.
            InitializeComponent();
            // A box closed without either button counts as Cancel.
            MonitorCB._bOK = false;

            // Every recognised flag sets the title from the Caution resource and differs only in
            // the message key and in which buttons stay visible. Each key must be present in the
            // application resources, since the looked-up value is turned into text with ToString.
            switch (strFlag)
            {
                // Confirmation layout: Cancel on btnCancel and OK on btnSurePwd, both visible, so
                // bOK tells the caller yes (true) from no (false).
                case "ModelA":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["IsSureModelA"].ToString(); break;
                // Same layout as ModelA; only the message key differs.
                case "ModelB":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["IsSureModelB"].ToString(); break;
                // A confirmation whose OK answer (bOK true) goes with the dataset-replace
                // question.
                case "SaveModel":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Datasetexistsdoyouwishtoreplacedataset"].ToString(); break;
                // Notice layout: the OK caption is put on btnCancel, so clicking the only visible
                // button leaves bOK false. For a notice box, bOK cannot tell an acknowledgement
                // from a frame close.
                case "ImportModel":
                    Title = Application.Current.Resources["Caution"].ToString();                
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["NodatainsidePleasereselect"].ToString(); 
                    // Hidden, unlike Collapsed, keeps the button's layout space, so the visible
                    // button stays where it sits in the confirmation layout.
                    this.btnSurePwd.Visibility= System.Windows.Visibility.Hidden;
                    break;
                // Notice with a single OK that routes through btnCancel, like ImportModel.
                case "SelectMold":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleaseselectamold"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;     
                // Notice; the visible OK button records false.
                case "MoldName":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["PleaseinputtheMoldName"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;
                // Notice shown after a save. Its layout is identical to SaveFailure, so the
                // message key is the only difference.
                case "SaveSucess":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Savesuccessful"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break; 
                // Notice; the visible OK button records false, the same as SaveSucess.
                case "SaveFailure":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Savefailed"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;  

                // Confirmation: OK sets bOK true, while Cancel or a frame close leaves it false.
                case "Exit":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Doyouneedtocloseprogram"].ToString(); break;
                
                // The reverse of the notice layout: btnCancel is hidden and btnSurePwd stays.
                // Acknowledging this box therefore sets bOK true, unlike every other single-button
                // box here.
                case "BeforeExit":
                   Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["PleasepressStopfirstlythenoffprogram"].ToString();
                    // Only the Cancel button is hidden, so the single visible button is btnSurePwd
                    // with the OK caption.
                    this.btnCancel.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Range notice. The numbers in the key are only part of a resource name, and no
                // value is checked here.
                case"TempValue":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetthetemperaturefrom45to999degreescentigrade"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Range notice with the same notice layout; nothing is validated in this class.
                case "Output":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetoutputvoltagepercentagefrom0to100"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "OverTemp":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesethighdeviationalarmvaluefrom1to99degreescentigrade"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice that mirrors OverTemp apart from the message key.
                case "UnderTemp":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetlowdeviationalarmvaluefrom1to99degreescentigrade"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "PID":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["PleasesetPIDvaluefrom1to49"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;


                // Notice; the visible OK button records false.
                case "StandbyTime":

                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetstandbytimefrom1to999minutes"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "StandbyPercent":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetstandbyratiofrom0to100"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "SoftStart":

                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetsoftstarttimefrom1to9minutes"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "EquipStandbyTime":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetremotestandbytimefrom1to999minutes"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "EquipNum":

                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetvaluefrom1to144"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;


                // Notice. ModifyCOMF and ModifyCOMS share one layout, so the caller sees success
                // and failure only through the message text.
                case "ModifyCOMF":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Modifyportfailed"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false, the same as ModifyCOMF.
                case "ModifyCOMS":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Modifyportsuccessfully"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice. Unlike OPENCOMF, this case ignores strMsg.
                case "OPENCOMS":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Openportsuccessfully"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // The only case that reads strMsg.
                case "OPENCOMF":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    // strMsg is joined straight onto the resource text with no separator. If the
                    // resource reads "Failed" and strMsg is "COM3", the label shows "FailedCOM3".
                    // With the default empty strMsg, the label is just the resource text.
                    this.lblTitle.Content = Application.Current.Resources["Openportfailed"].ToString()+strMsg;
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Shows only the fixed resource text, because strMsg is not read here. Any
                // exception detail passed in does not appear.
                case "exceptionMsg":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["ExceptionMessage"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break; 

                // Notice; the visible OK button records false.
                case "CTSData":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetthetimevaluefrom0.1to999.9"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Notice; the visible OK button records false.
                case "TempPatch":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetthetemperaturevaluefrom-50to50"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;

                // Confirmation: OK sets bOK true, while Cancel or a frame close leaves it false.
                case "SetTempPatchSetConfirm":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    // The key is looked up verbatim, including its space, so a resource entry must
                    // use that exact name.
                    this.lblTitle.Content = Application.Current.Resources["Doyouwanttochangethistemperaturecompensation value"].ToString();
                    break;

                // Notice; the visible OK button records false.
                case "CheckVoltage":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["Pleasesetthevoltagecompensationvaluefrom1to30"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;
                    break;


                // Confirmation: OK sets bOK true, while Cancel or a frame close leaves it false.
                case "CTSManualTSO":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["WantGateOpen"].ToString();
                    break;

                // Confirmation with the same layout as CTSManualTSO; only the message key differs.
                case "CTSManualTSF":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["Cancel"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["WantGateClose"].ToString();
                    break;

                // Notice; the visible OK button records false.
                case "NoRight":
                    Title = Application.Current.Resources["Caution"].ToString();
                    this.btnCancel.Content = Application.Current.Resources["OK"].ToString();
                    this.btnSurePwd.Content = Application.Current.Resources["OK"].ToString();
                    this.lblTitle.Content = Application.Current.Resources["NoRight"].ToString();
                    this.btnSurePwd.Visibility = System.Windows.Visibility.Hidden;                    
                        break;

                // An unknown flag changes nothing. The window keeps the title, captions, label and
                // button visibility from its XAML, and both results stay false unless btnSurePwd
                // is clicked.
                default: break;
            }

        }

        /// <summary>
        /// The only path that produces a true result. In confirmation boxes and BeforeExit this
        /// button is visible; in notice boxes it is hidden.
        /// </summary>
        private void btnSurePwd_Click(object sender, RoutedEventArgs e)
        {
            // This is a static value shared across dialogs. Each new box resets it to false, so
            // after a frame close it reads as Cancel.
            MonitorCB._bOK = true;
            // Both results are written before Close, so they hold the answer by the time the
            // window has closed.
            bOK = true;
            this.Close();
        }

        /// <summary>
        /// Handles both the Cancel button of confirmations and the single OK button of notice
        /// boxes.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Writing false here matches the frame-close case, so every way out except btnSurePwd
            // leaves both results false.
            MonitorCB._bOK = false;
            bOK = false;
            this.Close();
        }

    }
}
