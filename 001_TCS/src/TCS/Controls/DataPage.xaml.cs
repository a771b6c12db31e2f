/*
 * Two WPF pager bars each show a status line with page size, total items and current/total page,
 * and enable Previous and Next according to the current page. Callers supply the page count, item
 * count and current page already computed; `ShowStudyPages` stores them in fields, applies the
 * font size, records the maximum page, and then refreshes the buttons and text through a
 * `DisplayPagingInfo` overload. `DataPageE` also has an overload that binds a list of `equipModel`
 * to a caller's `ListView` and blanks the pager when that list is null or empty. The Previous and
 * Next handlers are attached in the `Loaded` handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using TCS.Model;

namespace TCS.Controls
{
    /// <summary>
    /// DataPage.xaml 的交互逻辑
    /// </summary>
    public partial class DataPage : UserControl
    {
        private bool isStudy = false;
   

        private System.Windows.Controls.ListView grdList = null;
        /// <summary>
        /// Page size shown by the parameterless `DisplayPagingInfo`; `ShowStudyPages` replaces it
        /// with `Num`.
        /// </summary>
        int pageNum = 10; //pageNum表示每页显示的pageNum行
        /// <summary>
        /// Current page for the parameterless `DisplayPagingInfo`; it starts at 1 and is compared
        /// with 1 and `MaxIndex` to decide which buttons are enabled.
        /// </summary>
        private int pIndex = 1;
        private int MaxIndex = 1; //最大页码数
        private int allNum = 0; //总数

        /// <summary>
        /// These three fields feed the status text of the two-argument `DisplayPagingInfo`, so they
        /// must be set before that overload runs.
        /// </summary>
        private int TotalPages = 0;
        private int TotalItemNums=0;
        private int PageCurrent = 0;
        /// <summary>
        /// The constructor sets this to 12; `ShowStudyPages` replaces it with `Num`, which defaults
        /// to 15.
        /// </summary>
        private int _pageSize;
        private int fontsize = 14;
        private System.Windows.Controls.ListView lvData = new ListView();

        public DataPage()
        {
            InitializeComponent();

            _pageSize = 12;
            // The handlers are wired in `Loaded`, where the XAML-named buttons exist. The
            // `RoutedEventArgs` signatures fit `MouseButtonEventHandler` because
            // `MouseButtonEventArgs` derives from `RoutedEventArgs`.
            this.Loaded += (d, e) =>
            {
                this.btnPrev.MouseLeftButtonUp += btnPrev_Click;
                this.btnNext.MouseLeftButtonUp += btnNext_Click;
            };
        }

        /// <summary>
        /// 初始化分頁控件
        /// </summary>
        private void InitDataPage()
        {
            // This copies `fontsize` onto the pager elements, so `fontsize` must be assigned
            // before this runs.
            btnPrev.FontSize = fontsize;
            btnNext.FontSize = fontsize;
            pageGo.FontSize = fontsize;
            tbkRecords.FontSize = fontsize;
        }


        /// <summary>
        /// 计算页码
        /// </summary>
        /// <param name="Pages">总页，数据总数除以设置的每页显示行数</param>
        /// <param name="ItemCount">数据总数</param>
        private void SetMaxIndex(int Pages, int ItemCount)
        {
            // This stores the caller's values as given. No rounding or validation happens here.
            MaxIndex = Pages; //最大页数就是页数
            allNum = ItemCount; //总行数
        }


        /// <summary>
        /// 显示分页信息
        /// </summary>
        /// <param name="Pages"></param>
        /// <param name="ItemNums"></param>
        /// <param name="Cpage"></param>
        /// <param name="FontSize"></param>
        /// <param name="Num"></param>
        public void ShowStudyPages( int Pages, int ItemNums, int Cpage, int FontSize = 14,int Num=15)
        {
            // The fields are filled first because `InitDataPage` and `DisplayPagingInfo` read
            // them, not the parameters.
            pageNum = Num;
            _pageSize = Num;
            TotalPages = Pages;
            TotalItemNums = ItemNums;
            PageCurrent = Cpage;
            fontsize = FontSize;
            fontsize = FontSize;
            isStudy = true;
          
            InitDataPage();

            SetMaxIndex(Pages, ItemNums);
            // Here the buttons follow `Cpage` against `TotalPages`. For example, `Pages`=4,
            // `ItemNums`=47, `Cpage`=1 and `Num`=15 disable Previous, enable Next and show
            // "每页15条，共47条，第 1/4 页". `Cpage`=4 flips both buttons, and `Pages`=1 disables both.
            DisplayPagingInfo(Cpage, TotalPages);
        }

        /// <summary>
        /// 显示分页信息
        /// </summary>
        private void DisplayPagingInfo()
        {
            // Previous is disabled only on exactly page 1, and Next only when `pIndex` equals
            // `MaxIndex`. Any other value, including one past the maximum, leaves that button
            // enabled.
            if (pIndex == 1)
            {
                btnPrev.IsEnabled = false;
            }
            else
            {
                btnPrev.IsEnabled = true;
            }
            if (pIndex == MaxIndex)
            {
                btnNext.IsEnabled = false;
            }

            else
            {
                btnNext.IsEnabled = true;
            }
            tbkRecords.Text = string.Format("每页{0}条，共{1}条，第 {2}/{3} 页", pageNum, allNum, pIndex, MaxIndex);
        }

        /// <summary>
        /// The enabling uses the arguments, but the text reads `PageCurrent` and `TotalPages`.
        /// Callers keep them consistent by passing those same values, as `ShowStudyPages` does.
        /// </summary>
        private void DisplayPagingInfo(int pindex,int maxindex)
        {
            if (pindex == 1)
            {
                btnPrev.IsEnabled = false;
            }
            else
            {
                btnPrev.IsEnabled = true;
            }
            if (pindex == maxindex)
            {
                btnNext.IsEnabled = false;
            }

            else
            {
                btnNext.IsEnabled = true;
            }
            tbkRecords.Text = string.Format("每页{0}条，共{1}条，第 {2}/{3} 页", _pageSize, TotalItemNums, PageCurrent, TotalPages);
        }


        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
        }
    }

    public partial class DataPageE : UserControl
    {
        private bool isStudy = false;


        private System.Windows.Controls.ListView grdList = null;
        /// <summary>
        /// Page size for the parameterless `DisplayPagingInfo`, overwritten by `Num`.
        /// </summary>
        int pageNum = 10; //pageNum表示每页显示的pageNum行
        private int pIndex = 1;
        private int MaxIndex = 1; //最大页码数
        private int allNum = 0; //总数

        private int TotalPages = 0;
        private int TotalItemNums = 0;
        private int PageCurrent = 0;
        private int _pageSize;
        private int fontsize = 14;
        /// <summary>
        /// Holds the `ListView` passed to the data-binding `ShowStudyPages`.
        /// </summary>
        private System.Windows.Controls.ListView lvData = new ListView();

        public DataPageE()
        {
            InitializeComponent();

            _pageSize = 12;
            this.Loaded += (d, e) =>
            {
                this.btnPrev.MouseLeftButtonUp += btnPrev_Click;
                this.btnNext.MouseLeftButtonUp += btnNext_Click;
            };
        }

        /// <summary>
        /// 初始化分頁控件
        /// </summary>
        private void InitDataPage()
        {
            btnPrev.FontSize = fontsize;
            btnNext.FontSize = fontsize;
            pageGo.FontSize = fontsize;
            tbkRecords.FontSize = fontsize;
        }

        /// <summary>
        /// 计算页码
        /// </summary>
        /// <param name="Pages">总页，数据总数除以设置的每页显示行数</param>
        /// <param name="ItemCount">数据总数</param>
        private void SetMaxIndex(int Pages, int ItemCount)
        {
            MaxIndex = Pages; //最大页数就是页数
            allNum = ItemCount; //总行数
        }

        /// <summary>
        /// 显示第一页数据
        /// </summary>
        /// <param name="grd"></param>
        /// <param name="ds"></param>
        /// <param name="Pages"></param>
        /// <param name="ItemNums"></param>
        /// <param name="Cpage"></param>
        /// <param name="FontSize"></param>
        /// <param name="Num"></param>
        public void ShowStudyPages(ListView grd, List<equipModel> ds, int Pages, int ItemNums, int Cpage, int FontSize = 14, int Num = 15)
        {
            pageNum = Num;
            _pageSize = Num;
            // The list reference is stored even when the data is empty, whereas `grdList` is only
            // set for non-empty data.
            lvData = grd;
            TotalPages = Pages;
            TotalItemNums = ItemNums;
            PageCurrent = Cpage;
            fontsize = FontSize;
            fontsize = FontSize;
            isStudy = true;

            InitDataPage();

            // Null or empty data disables both buttons, clears the text and still assigns `ds`, so
            // the list shows nothing. It returns before `SetMaxIndex`, so `MaxIndex` and `allNum`
            // keep their earlier values.
            if (ds == null || ds.Count == 0)
            {
                btnPrev.IsEnabled = false;
                btnNext.IsEnabled = false;
                tbkRecords.Text = "";
                grd.ItemsSource = ds;
                return;
            }
            grdList = grd;
            grd.ItemsSource = ds;
            SetMaxIndex(Pages, ItemNums);
            // This overload reads `pIndex`, `MaxIndex`, `pageNum` and `allNum`. With `pIndex` at 1
            // and `Pages`=4, the text reads "第 1/4 页" whatever `Cpage` is, and Next is disabled
            // only when `Pages` is 1.
            DisplayPagingInfo();
        }

        /// <summary>
        /// 显示分页信息
        /// </summary>
        /// <param name="Pages"></param>
        /// <param name="ItemNums"></param>
        /// <param name="Cpage"></param>
        /// <param name="FontSize"></param>
        /// <param name="Num"></param>
        public void ShowStudyPages(int Pages, int ItemNums, int Cpage, int FontSize = 14, int Num = 15)
        {
            // Same flow as in `DataPage`: store the values, apply the font, record the maximum,
            // then draw using `Cpage`.
            pageNum = Num;
            _pageSize = Num;
            TotalPages = Pages;
            TotalItemNums = ItemNums;
            PageCurrent = Cpage;
            fontsize = FontSize;
            fontsize = FontSize;
            isStudy = true;

            InitDataPage();

            SetMaxIndex(Pages, ItemNums);
            // The buttons follow `Cpage` against `TotalPages` here, not `pIndex`.
            DisplayPagingInfo(Cpage, TotalPages);
        }

        /// <summary>
        /// 显示分页信息
        /// </summary>
        private void DisplayPagingInfo()
        {
            // Only equality with 1 or `MaxIndex` disables a button. Any other page number enables
            // both.
            if (pIndex == 1)
            {
                btnPrev.IsEnabled = false;
            }
            else
            {
                btnPrev.IsEnabled = true;
            }
            if (pIndex == MaxIndex)
            {
                btnNext.IsEnabled = false;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
            tbkRecords.Text = string.Format("每页{0}条，共{1}条，第 {2}/{3} 页", pageNum, allNum, pIndex, MaxIndex);
        }

        /// <summary>
        /// The enabling uses the arguments, while the text uses the `PageCurrent` and `TotalPages`
        /// fields, so both must describe the same page.
        /// </summary>
        private void DisplayPagingInfo(int pindex, int maxindex)
        {
            if (pindex == 1)
            {
                btnPrev.IsEnabled = false;
            }
            else
            {
                btnPrev.IsEnabled = true;
            }
            if (pindex == maxindex)
            {
                btnNext.IsEnabled = false;
            }
            else
            {
                btnNext.IsEnabled = true;
            }
            tbkRecords.Text = string.Format("每页{0}条，共{1}条，第 {2}/{3} 页", _pageSize, TotalItemNums, PageCurrent, TotalPages);
        }

        private void btnFirst_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnPrev_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnLast_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnGo_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
