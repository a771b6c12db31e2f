/*
 * Code-behind for a user control that only loads its XAML layout, with no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace TCS
{
    /// <summary>
    /// ParamSetC.xaml 的交互逻辑
    /// </summary>
    public partial class ParamSetC : UserControl
    {
        public ParamSetC()
        {
            InitializeComponent();
        }
    }
}
