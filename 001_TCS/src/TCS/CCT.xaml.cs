/*
 * Plain window whose constructor only loads its XAML layout.
 */
using System.Windows;

namespace TCS
{
    /// <summary>
    /// CCT.xaml 的交互逻辑
    /// </summary>
    public partial class CCT : Window
    {
        public CCT()
        {
            InitializeComponent();
        }
    }
}
