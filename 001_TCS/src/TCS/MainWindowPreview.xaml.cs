using System;
using System.Windows;
using System.Windows.Media.Imaging;
using TCS.DataOperate;

namespace TCS
{
    /// <summary>
    /// Preview of the background picture chosen in BackgroundSet, read back from the database.
    /// With no picture stored, or one that cannot be read, the window stays empty.
    /// </summary>
    public partial class MainWindowPreview : Window
    {
        public MainWindowPreview()
        {
            InitializeComponent();
            try
            {
                string strFileName;
                EquipOperator.GetSysBackPic(out strFileName);
                if (!string.IsNullOrEmpty(strFileName))
                    imgBackground.Source = new BitmapImage(new Uri(strFileName, UriKind.Absolute));
            }
            catch (Exception)
            {
            }
        }
    }
}
