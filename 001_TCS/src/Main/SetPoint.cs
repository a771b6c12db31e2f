/*
 * Shows a live chart of two temperature series, SV drawn from the public field SetS and PV from
 * SetPV. UpdateData starts a background thread that adds one point to each series about every
 * second, on the window's thread, until WrData.Instance.Status reads false or the form is
 * disposed. Moving the mouse over the chart interpolates the PV value at the pointer's time, shows
 * it in lblCoordinates and moves the chart's cursor lines there. Leaving the chart resets the
 * label. The unit in the label comes from the second flag that UserData.ReadConfig returns, read
 * again on each mouse move and leave.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Main {
    public class SetPoint : System.Windows.Forms.Form {
        /// <summary>
        /// 设定温度
        /// </summary>
        public double SetS = 0;

        /// <summary>
        /// 瞬时温度
        /// </summary>
        public double SetPV = 0;


        public Pen cursorPen;
        /// <summary>
        /// Loop flag for ReadT. UpdateData sets it to true, and it is recomputed after each sample.
        /// </summary>
        private bool tf;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.DataVisualization.Charting.Chart T_SP;
        public System.Windows.Forms.Label lblCoordinates;
        public System.Windows.Forms.Button button2;
        private readonly object _chartLock = new object();
        /// <summary>
        /// Flags from UserData.ReadConfig, where index 1 selects the ℃ unit. When Chart_SP runs
        /// from the constructor the array is still all false, so the label starts with a plain C.
        /// </summary>
        bool[] conf = new bool[2];
        UserData userData = new UserData();
        /// <summary>
        /// InitializeComponent has to run first. The three calls after it use T_SP and
        /// lblCoordinates, which it creates, and Chart_SP looks up series by the names SV and PV
        /// that it gives them.
        /// </summary>
        public SetPoint()
        {
            this.InitializeComponent();
            Chart_SP();
            InitializeUI();
            InitializeChart();
        }

        #region 更新恒温曲线
        /// <summary>
        /// Each call starts a new loop thread. A second call while one is running adds a second
        /// pair of points per second, and both loops share tf. IsBackground lets the process exit
        /// without waiting for the loop.
        /// </summary>
        public void UpdateData()
        {
            tf = true;
            System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(ReadT));
            oThread.IsBackground = true;
            oThread.Start();
        }

        /// <summary>
        /// 读取温度
        /// </summary>
        public void ReadT()
        {
            // The loop stops once WrData.Instance.Status reads false or the window is gone, which
            // is checked after every sample. Exceptions are swallowed; the one-second pause follows
            // every sample, failed or not.
            while (tf)
            {
                try
                {
                    // The points are added on the window's thread, which also paints, hovers and
                    // clears the chart. Suspending updates lets both points be added before either
                    // series redraws. Each point takes its own DateTime.Now.
                    T_SP.Invoke((Action)(() =>
                    {
                        T_SP.Series.SuspendUpdates();
                        T_SP.Series["SV"].Points.AddXY(System.DateTime.Now.ToOADate(), SetS);
                        T_SP.Series["PV"].Points.AddXY(System.DateTime.Now.ToOADate(), SetPV);
                        T_SP.Series.ResumeUpdates();
                    }));
                }
                catch (Exception)
                {

                }
                finally
                {
                    tf = WrData.Instance.Status && !IsDisposed;
                    Thread.Sleep(1000);
                }
            }
        }
        #endregion 更新恒温曲线

        #region 恒温曲线
        /// <summary>
        /// 恒温曲线
        /// </summary>
        public void Chart_SP()
        {
            // 设置坐标轴
            this.T_SP.ChartAreas["ChartArea1"].AxisX.Title = "Time";
            T_SP.ChartAreas["ChartArea1"].AxisY.Title = "Temperature [ C ] ";
            T_SP.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = false; //设置为二维坐标系统

            // 设置序列属性
            T_SP.Series["PV"].ChartType = SeriesChartType.FastLine;
            T_SP.Series["PV"].XValueType = ChartValueType.DateTime; // 设置X轴类型为时间
            T_SP.Series["PV"].MarkerStyle = MarkerStyle.None; // 不显示标记点
            T_SP.Series["PV"].Color = Color.Blue; // 设置序列颜色
            T_SP.Series["PV"].BorderWidth = 2; // 设置线条宽度

            T_SP.Series["SV"].ChartType = SeriesChartType.FastLine;
            T_SP.Series["SV"].XValueType = ChartValueType.DateTime; // 设置X轴类型为时间
            T_SP.Series["SV"].MarkerStyle = MarkerStyle.None; // 不显示标记点
            T_SP.Series["SV"].Color = Color.Red; // 设置序列颜色
            T_SP.Series["SV"].BorderWidth = 2; // 设置线条宽度

            this.T_SP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(223)))), ((int)(((byte)(240)))));
            this.T_SP.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            this.T_SP.BorderlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(26)))), ((int)(((byte)(59)))), ((int)(((byte)(105)))));
            this.T_SP.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            this.T_SP.BorderlineWidth = 0;

            // 设置bar属性
            this.T_SP.ChartAreas[0].CursorX.IsUserEnabled = false;
            // User cursor and selection are switched off here, although the designer switched them
            // on. The cursor lines therefore move only when DrawCursorLines sets their positions.
            this.T_SP.ChartAreas[0].CursorX.IsUserSelectionEnabled = false;
            // 刻度细分为1，CursorX和CursorY细分为1秒的时间间隔
            this.T_SP.ChartAreas[0].CursorX.Interval = 1;
            this.T_SP.ChartAreas[0].CursorX.IntervalOffset = 0;
            this.T_SP.ChartAreas[0].CursorX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            //设置可缩放
            this.T_SP.ChartAreas[0].AxisX.ScaleView.Zoomable = true;
            // 滚动条显示在坐标轴外面
            this.T_SP.ChartAreas[0].AxisX.ScrollBar.IsPositionedInside = false;

            this.T_SP.ChartAreas[0].CursorY.IsUserEnabled = false;
            this.T_SP.ChartAreas[0].CursorY.IsUserSelectionEnabled = false;
            // 刻度细分为1，CursorX和CursorY细分为1秒的时间间隔
            this.T_SP.ChartAreas[0].CursorY.Interval = 1;
            this.T_SP.ChartAreas[0].CursorY.IntervalOffset = 0;
            this.T_SP.ChartAreas[0].CursorY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Auto;
            //设置可缩放
            this.T_SP.ChartAreas[0].AxisY.ScaleView.Zoomable = true;
            // 滚动条显示在坐标轴外面
            this.T_SP.ChartAreas[0].AxisY.ScrollBar.IsPositionedInside = false;
            // conf[1] true means the config file held a line Chinese, which selects the ℃ sign.
            if (conf[1])
            {
                lblCoordinates.Text = "Time: --:--:-- | Value: --.-- ℃"; 
            }
            else
            {
                lblCoordinates.Text = "Time: --:--:-- | Value: --.-- C"; 
            }
        }
        #endregion
        #region 初始化图表界画
        /// <summary>
        /// 初始化图表界画
        /// </summary>
        public void InitializeUI()
        {
            cursorPen = new Pen(Color.Black, 1) { DashStyle = DashStyle.DashDot };
        }

        /// <summary>
        /// 初始化图表
        /// </summary>
        public void InitializeChart()
        {

            // The handlers are attached once, from the constructor. Leaving the chart resets only
            // the label and leaves the cursor lines where they were last set.
            this.T_SP.MouseMove += T_SP_MouseMove;
            this.T_SP.MouseLeave += (s, e) => ClearCursor();
        }
        /// <summary>
        /// 读取温度信息线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void T_SP_MouseMove(object sender, MouseEventArgs e)
        {
            // Any exception is swallowed and leaves the label unchanged. This covers the case of
            // an empty PV series, where GetInterpolatedY reads Points[0] and throws.
            try
            {
                // e.X is relative to the chart. A pointer left of it, or within 10 pixels of its
                // right edge, resets the label and stops.
                if (e.X < 0 || e.X > T_SP.Width - 10)
                {
                    ClearCursor();
                    return;
                }
                // 将鼠标像素坐标转换为X轴数值（时间值）
                double xValue = T_SP.ChartAreas[0].AxisX.PixelPositionToValue(e.X);
                // The X values were added with ToOADate, so the pixel converts back to an OLE
                // Automation date.
                DateTime xTime = DateTime.FromOADate(xValue);
                // 获取最近的数据点坐标
                double yValue = GetInterpolatedY(xTime);
                // The config file is read on every mouse move, so a changed language shows at
                // once.
                conf = userData.ReadConfig();
                if (conf[1])
                    lblCoordinates.Text = $"Time: {xTime:HH:mm:ss} | Value: {yValue:F2} ℃";
                else
                    lblCoordinates.Text = $"Time: {xTime:HH:mm:ss} | Value: {yValue:F2} C";
                DrawCursorLines(xTime, yValue);
            }
            catch { }
        }
        /// <summary>
        /// 编辑器的信息线
        /// </summary>
        /// <param name="targetTime"></param>
        /// <returns></returns>
        public double GetInterpolatedY(DateTime targetTime)
        {
            // The binary search needs the PV points in ascending X order. ReadT keeps that order
            // because it appends each point with the current time.
            var lineSeries = T_SP.Series["PV"];

            // 转换目标时间为OADate
            double target = targetTime.ToOADate();

            // 二分查找更靠近的两个点
            int lowIdx = 0;
            int highIdx = lineSeries.Points.Count - 1;

            // The search ends with lowIdx on the first point whose X is at least the target, and
            // highIdx one below it. For example, with X values 10, 20 and 30 and a target of 25:
            // mid 1 (20 < 25) gives low 2, then mid 2 (30 ≥ 25) gives high 1.
            while (lowIdx <= highIdx)
            {
                int midIdx = (lowIdx + highIdx) / 2;
                if (lineSeries.Points[midIdx].XValue < target)
                {
                    lowIdx = midIdx + 1;
                }
                else
                {
                    highIdx = midIdx - 1;
                }
            }

            // 获取相邻两个点（若超出范围则返回最近点）
            if (highIdx < 0) return lineSeries.Points[0].YValues[0];
            // A target at or before the first point leaves highIdx at -1 and returns the first Y.
            // A target after the last point returns the last Y.
            if (lowIdx >= lineSeries.Points.Count) return lineSeries.Points[lineSeries.Points.Count - 1].YValues[0];

            var p1 = lineSeries.Points[highIdx];
            var p2 = lineSeries.Points[lowIdx];

            // 线性插值计算
            double x1 = p1.XValue; double x2 = p2.XValue;
            double y1 = p1.YValues[0]; double y2 = p2.YValues[0];
            // deltaX is zero only when two neighbouring points share an X value.
            double deltaX = x2 - x1;
            // 精确命中
            if (deltaX == 0) return y1;
            // Continuing the search example with Y values of 100 at X 20 and 110 at X 30: 100 + 10
            // × (25 − 20) / 10 gives 105.
            return y1 + (y2 - y1) * (target - x1) / deltaX;
        }
        /// <summary>
        /// The lines themselves are drawn by the chart from the CursorX and CursorY positions set
        /// here. Any error in setting them is swallowed.
        /// </summary>
        public void DrawCursorLines(DateTime xTime, double yValue)
        {
            using (Graphics g = T_SP.CreateGraphics())
            {
                try
                {
                    // 获取ChartArea实例
                    var chartArea = T_SP.ChartAreas[0];
                    // 转换为OADate时间格式
                    double xPos = xTime.ToOADate();
                    // 固定光标位置
                    T_SP.ChartAreas[0].CursorX.Position = xPos;
                    T_SP.ChartAreas[0].CursorY.Position = yValue;
                }
                catch
                {

                }

            }
        }

        /// <summary>
        /// Resets only the text, and it reads the config again to pick the unit.
        /// </summary>
        public void ClearCursor()
        {
            conf = userData.ReadConfig();
            if (conf[1])
                lblCoordinates.Text = $"Time: --:--:-- | Value: --.-- ℃";
            else
                lblCoordinates.Text = $"Time: --:--:-- | Value: --.-- C";
        }
        #endregion


        /// <summary>
        /// Series[0] and Series[1] are SV and PV, in the order InitializeComponent adds them. ReadT
        /// keeps appending to the emptied series.
        /// </summary>
        public void RefreshChart()
        {
            this.T_SP.Series[0].Points.Clear();
            this.T_SP.Series[1].Points.Clear();
            this.T_SP.Invalidate();   // 刷新图表
        }

        public void lblCoordinates_Click(object sender, EventArgs e)
        {

        }

        public void button2_Click(object sender, EventArgs e)
        {
            // Answering No leaves both series unchanged.
            if (System.Windows.Forms.MessageBox.Show("Confirm clear the chart?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                RefreshChart();

            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the series are made here as Spline with a border width of 0, and
        /// Chart_SP then replaces their type, colour and width. The label text label1 is replaced
        /// by Chart_SP.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetPoint));
            this.panel1 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.lblCoordinates = new System.Windows.Forms.Label();
            this.T_SP = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.T_SP)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.lblCoordinates);
            this.panel1.Controls.Add(this.T_SP);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(708, 364);
            this.panel1.TabIndex = 0;
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button2.Location = new System.Drawing.Point(63, 16);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "Clear chart";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // lblCoordinates
            // 
            this.lblCoordinates.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCoordinates.AutoSize = true;
            this.lblCoordinates.Location = new System.Drawing.Point(321, 21);
            this.lblCoordinates.Name = "lblCoordinates";
            this.lblCoordinates.Size = new System.Drawing.Size(41, 12);
            this.lblCoordinates.TabIndex = 3;
            this.lblCoordinates.Text = "label1";
            this.lblCoordinates.Click += new System.EventHandler(this.lblCoordinates_Click);
            // 
            // T_SP
            // 
            this.T_SP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            chartArea1.AxisX.Enabled = System.Windows.Forms.DataVisualization.Charting.AxisEnabled.True;
            chartArea1.AxisX.LabelStyle.Format = "HH:mm:ss";
            chartArea1.AxisX.LineWidth = 0;
            chartArea1.AxisX.ScrollBar.IsPositionedInside = false;
            chartArea1.AxisX2.LineWidth = 0;
            chartArea1.AxisY.IsStartedFromZero = false;
            chartArea1.AxisY.LineWidth = 0;
            chartArea1.AxisY2.LineWidth = 0;
            chartArea1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(165)))), ((int)(((byte)(191)))), ((int)(((byte)(228)))));
            chartArea1.BackGradientStyle = System.Windows.Forms.DataVisualization.Charting.GradientStyle.TopBottom;
            chartArea1.BackSecondaryColor = System.Drawing.Color.White;
            chartArea1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            chartArea1.CursorX.Interval = 0D;
            chartArea1.CursorX.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Minutes;
            chartArea1.CursorX.IsUserEnabled = true;
            chartArea1.CursorX.IsUserSelectionEnabled = true;
            chartArea1.CursorX.LineColor = System.Drawing.Color.Gray;
            chartArea1.CursorX.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.CursorY.Interval = 0D;
            chartArea1.CursorY.IntervalType = System.Windows.Forms.DataVisualization.Charting.DateTimeIntervalType.Months;
            chartArea1.CursorY.IsUserEnabled = true;
            chartArea1.CursorY.IsUserSelectionEnabled = true;
            chartArea1.CursorY.LineColor = System.Drawing.Color.Gray;
            chartArea1.CursorY.LineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Dash;
            chartArea1.Name = "ChartArea1";
            chartArea1.ShadowColor = System.Drawing.Color.Transparent;
            this.T_SP.ChartAreas.Add(chartArea1);
            legend1.Alignment = System.Drawing.StringAlignment.Far;
            legend1.Docking = System.Windows.Forms.DataVisualization.Charting.Docking.Top;
            legend1.Name = "Legend1";
            this.T_SP.Legends.Add(legend1);
            this.T_SP.Location = new System.Drawing.Point(4, 4);
            this.T_SP.Name = "T_SP";
            series1.BorderWidth = 0;
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series1.Legend = "Legend1";
            series1.MarkerSize = 0;
            series1.Name = "SV";
            series1.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            series2.BorderWidth = 0;
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.Spline;
            series2.Legend = "Legend1";
            series2.MarkerSize = 0;
            series2.Name = "PV";
            series2.XValueType = System.Windows.Forms.DataVisualization.Charting.ChartValueType.DateTime;
            this.T_SP.Series.Add(series1);
            this.T_SP.Series.Add(series2);
            this.T_SP.Size = new System.Drawing.Size(704, 357);
            this.T_SP.TabIndex = 2;
            this.T_SP.Text = "chart2";
            // 
            // SetPoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(709, 361);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SetPoint";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Graph";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.T_SP)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
