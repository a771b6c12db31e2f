/*
 * Sets up the WPF application and chooses its UI language before any window opens. The constructor
 * configures log4net. Startup then opens a console when SysSetting._IsTestCom is set, hooks the
 * UI, task and app-domain unhandled-exception events, and loads the language dictionary. Only
 * after that does it show a MonitorCB window. GetLanguage reads the DefaultLanguage setting, falls
 * back to "en-us", and calls UpdateLanguage2, which replaces the application's merged dictionaries
 * with the loaded one. The exception handlers only log through the shared _log logger, and the UI
 * and task handlers also mark their exceptions as handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using TCS.Common;
using log4net;

namespace TCS
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Gives this GUI process a console window; it is called only in test-com mode, so the
        /// startup banner below has somewhere to print.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole();
        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();
        /// <summary>
        /// A per-instance logger named after App; every exception handler and the startup catch
        /// write through it.
        /// </summary>
        private ILog _log = LogManager.GetLogger(typeof(App));
        public App()
        {
            // With no arguments, XmlConfigurator reads the log4net section of the application
            // configuration file; doing it in the constructor means logging works before OnStartup
            // runs.
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Runs the startup steps in a fixed order: console, exception hooks, language, then the
        /// first window.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                if (SysSetting._IsTestCom)
                {
                    AllocConsole();
                    Shell.WriteLine("注意：启动程序...");
                    Shell.WriteLine("/tWritten by Sample Writer");
                    Shell.WriteLine("{0}：{1}", "警告", "这是一条警告信息。");
                    Shell.WriteLine("{0}：{1}", "错误", "这是一条错误信息！");
                    Shell.WriteLine("{0}：{1}", "注意", "这是一条需要的注意信息。");
                    Shell.WriteLine("");
                }
                //未捕获异常UI处理
                DispatcherUnhandledException += App_DispatcherUnhandledException;
                //未捕获异常异步Task
                TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
                //未捕获异常非UI
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // The language dictionary must be in Application.Current.Resources before windows
                // that read keys from it are built, as TCSStopMsgBox does in its constructor.
                GetLanguage();

                MonitorCB monitor = new MonitorCB();
                monitor.Show();
                
            }
            catch (Exception ex)
            {
                // Any failure during startup is logged with its message and stack trace and then
                // swallowed.
                _log.Error(ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #region 多语言
        /// <summary>
        /// Resolves the language code and applies it. For example, a setting of " en-us " is
        /// trimmed to "en-us", while an empty setting or a read that throws also ends as "en-us".
        /// </summary>
        private void GetLanguage()
        {
            // Reset first so that if reading the setting throws, the fallback below sees an empty
            // value rather than an earlier one.
            TCS.Common.SysSetting.SysLanuage = string.Empty;
            try
            {
                TCS.Common.SysSetting.SysLanuage = TCS.Properties.Settings.Default.DefaultLanguage.Trim();
            }
            catch (Exception)
            {

            }
            TCS.Common.SysSetting.SysLanuage = string.IsNullOrEmpty(TCS.Common.SysSetting.SysLanuage) ? "en-us" : TCS.Common.SysSetting.SysLanuage;

            UpdateLanguage2();
        }

        /// <summary>
        /// Writes the current SysLanuage back to the user settings and persists it; any failure is
        /// ignored.
        /// </summary>
        private void SaveLanguage()
        {
            try
            {
                TCS.Properties.Settings.Default.DefaultLanguage = TCS.Common.SysSetting.SysLanuage;
                TCS.Properties.Settings.Default.Save();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Moves an already merged language dictionary to the end of MergedDictionaries. WPF
        /// searches later merged dictionaries first, so its keys override equal keys elsewhere.
        /// </summary>
        public static void UpdateLanguage()
        {
            List<ResourceDictionary> canBeloadedResources = new List<ResourceDictionary>();

            foreach (ResourceDictionary d in System.Windows.Application.Current.Resources.MergedDictionaries)
            {
                canBeloadedResources.Add(d);
            }

            var requestedLanguage = string.Format("Language\\{0}.xaml", SysSetting.SysLanuage);

            // Equals is ordinal and case-sensitive, so the Source must read exactly like
            // "Language\en-us.xaml".
            var resourceDictionary =
                canBeloadedResources.FirstOrDefault(
                    d => d.Source.OriginalString.Equals(requestedLanguage));

            if (resourceDictionary == null)
            {
                requestedLanguage = "Language\\en-us.xaml";
                resourceDictionary =
                    canBeloadedResources.FirstOrDefault(
                        d => d.Source.OriginalString.Equals(requestedLanguage));
            }

            // If neither the requested nor the English dictionary is merged, nothing changes.
            if (resourceDictionary != null)
            {
                System.Windows.Application.Current.Resources.MergedDictionaries.Remove(resourceDictionary);
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
        }

        /// <summary>
        /// Loads "Language\&lt;code&gt;.xaml" as a compiled resource and makes it the only merged
        /// dictionary.
        /// </summary>
        public static void UpdateLanguage2()
        {
            //用来加载语言包，这个不开放给用户用
            ResourceDictionary MergedDictionary = null;
            try
            {
                //预先读入语言包。

                MergedDictionary = Application.LoadComponent(new Uri("Language\\" + SysSetting.SysLanuage + ".xaml", UriKind.Relative)) as ResourceDictionary;
            }
            catch (Exception ex)
            {
                // On a load failure the user sees the exception text, and the current dictionaries
                // stay as they were.
                MessageBox.Show(ex.Message);
            }

            //如果不为空  那么就把资源文件一加入。
            //进行清理
            if (MergedDictionary != null)
            {
                // Clear drops every merged dictionary, not only an earlier language, so afterwards
                // the new language dictionary is the sole merged one.
                if (Application.Current.Resources.MergedDictionaries.Count > 0)
                    Application.Current.Resources.MergedDictionaries.Clear();

                Application.Current.Resources.MergedDictionaries.Add(MergedDictionary);
            }
        }

        #endregion

        #region 异常
        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            //异常捕获处理 防止总体程序异常退出。
            try
            {
                // Setting Handled stops the dispatcher from ending the application for this
                // exception; only the message is logged, without the stack trace.
                e.Handled = true;
                _log.Error("UI线程异常:" + e.Exception.Message);
            }
            catch (Exception ex)
            {
                _log.Error("UI线程发生致命错误！" + ex.Message);
            }
        }

        /// <summary>
        /// Logs a non-UI exception. Logging here cannot stop the runtime from terminating when
        /// IsTerminating is true.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            if (e.IsTerminating)
            {
                // The two prefixes are concatenated with no separator, so a terminating exception
                // logs both texts back to back before its message.
                sb.Append("非UI线程发生致命错误");
            }
            sb.Append("非UI线程异常：");
            if (e.ExceptionObject is Exception)
            {
                sb.Append(((Exception)e.ExceptionObject).Message);
            }
            else
            {
                // A thrown object that is not an Exception is appended through its ToString.
                sb.Append(e.ExceptionObject);
            }
            _log.Error(sb.ToString());
        }
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            // Marking the exception observed keeps the runtime's unobserved-task-exception policy
            // from escalating it.
            e.SetObserved();
            _log.Error("Task线程异常：" + e.Exception.Message);
        }
        #endregion
    }
}
