// Stand-in for System.Windows.Forms.DataVisualization, whose Mono build is a skeleton that throws;
// used only off Windows (Main.csproj references the real assembly on Windows). It declares only what
// Main/SetPoint.cs uses and draws the series as lines, with axes, a legend and the two cursors.
// Points may be added from any thread.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AxisEnabled { Auto, True }
    public enum DateTimeIntervalType { Auto, Months, Minutes }
    public enum ChartDashStyle { NotSet, Dash, Solid }
    public enum GradientStyle { None, TopBottom }
    public enum Docking { Top }
    /// <summary>
    /// This stub draws both types as straight segments between points, while the library draws
    /// Spline as a smoothed curve.
    /// </summary>
    public enum SeriesChartType { FastLine, Spline }
    public enum ChartValueType { Auto, DateTime }
    public enum MarkerStyle { None }

    public class Chart : Control, ISupportInitialize
    {
        private const int Ticks = 5;
        private int suspended;

        public Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            ChartAreas = new ChartAreaCollection { Chart = this };
            Legends = new LegendCollection { Chart = this };
            Series = new SeriesCollection { Chart = this };
        }

        public ChartAreaCollection ChartAreas { get; private set; }
        public LegendCollection Legends { get; private set; }
        public SeriesCollection Series { get; private set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderlineColor { get; set; }
        public ChartDashStyle BorderlineDashStyle { get; set; }
        public int BorderlineWidth { get; set; }

        public void BeginInit() { }
        public void EndInit() { Redraw(); }

        internal void Suspend() { Interlocked.Increment(ref suspended); }
        internal void Resume() { if (Interlocked.Decrement(ref suspended) <= 0) { suspended = 0; Redraw(); } }

        // Safe from any thread, and after the window has gone.
        internal void Redraw()
        {
            if (suspended > 0 || IsDisposed || !IsHandleCreated) return;
            try
            {
                if (InvokeRequired) BeginInvoke((MethodInvoker)Invalidate);
                else Invalidate();
            }
            catch (InvalidOperationException) { }
        }

        // The one mapping shared by painting and Axis.PixelPositionToValue: the plot rectangle and both ranges.
        internal RectangleF Scale(out double xMin, out double xMax, out double yMin, out double yMax, out bool dates)
        {
            var plot = new RectangleF(70, 40, Math.Max(1, ClientSize.Width - 110), Math.Max(1, ClientSize.Height - 90));
            var points = Series.SelectMany(s => s.Points.Snapshot()).ToArray();
            dates = Series.Any(s => s.XValueType == ChartValueType.DateTime);
            xMin = points.Length == 0 ? 0 : points.Min(p => p.XValue);
            xMax = points.Length == 0 ? 1 : points.Max(p => p.XValue);
            if (xMax <= xMin) { xMin -= dates ? 1 / 1440.0 : 1; xMax += dates ? 1 / 1440.0 : 1; }
            yMin = points.Length == 0 ? 0 : points.Min(p => p.YValues[0]);
            yMax = points.Length == 0 ? 1 : points.Max(p => p.YValues[0]);
            if (yMax <= yMin) { yMin -= 1; yMax += 1; }
            double step = Math.Pow(10, Math.Floor(Math.Log10((yMax - yMin) / Ticks)));
            step *= (yMax - yMin) / Ticks <= step ? 1 : (yMax - yMin) / Ticks <= 2 * step ? 2 : (yMax - yMin) / Ticks <= 5 * step ? 5 : 10;
            yMin = Math.Floor(yMin / step) * step;
            yMax = Math.Ceiling(yMax / step) * step;
            return plot;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ChartAreas.Count == 0) return;
            var g = e.Graphics;
            // This stub paints only the first area, puts every series into it and never reads
            // Series.ChartArea or Series.Legend, unlike the library, which places each series by
            // those names.
            var area = ChartAreas[0];
            double xMin, xMax, yMin, yMax;
            bool dates;
            var plot = Scale(out xMin, out xMax, out yMin, out yMax, out dates);
            Func<double, float> px = x => plot.Left + (float)((x - xMin) / (xMax - xMin) * plot.Width);
            Func<double, float> py = y => plot.Bottom - (float)((y - yMin) / (yMax - yMin) * plot.Height);

            if (BorderlineWidth > 0)
                using (var pen = new Pen(BorderlineColor, BorderlineWidth) { DashStyle = Dash(BorderlineDashStyle) })
                    g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            if (area.BackGradientStyle == GradientStyle.TopBottom && !area.BackSecondaryColor.IsEmpty)
                using (var brush = new LinearGradientBrush(plot, area.BackColor, area.BackSecondaryColor, LinearGradientMode.Vertical))
                    g.FillRectangle(brush, plot);
            else if (!area.BackColor.IsEmpty)
                using (var brush = new SolidBrush(area.BackColor)) g.FillRectangle(brush, plot);

            using (var grid = new Pen(Color.FromArgb(64, Color.Black)))
            using (var text = new SolidBrush(ForeColor))
            {
                var right = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
                var center = new StringFormat { Alignment = StringAlignment.Center };
                for (int i = 0; i <= Ticks; i++)
                {
                    float x = plot.Left + plot.Width * i / Ticks, y = plot.Bottom - plot.Height * i / Ticks;
                    g.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    g.DrawLine(grid, plot.Left, y, plot.Right, y);
                    g.DrawString(Label(area.AxisX, xMin + (xMax - xMin) * i / Ticks, dates), Font, text, x, plot.Bottom + 4, center);
                    g.DrawString(Label(area.AxisY, yMin + (yMax - yMin) * i / Ticks, false), Font, text, plot.Left - 4, y, right);
                }
                g.DrawString(area.AxisX.Title, Font, text, plot.Left + plot.Width / 2, plot.Bottom + 6 + Font.Height, center);
                g.TranslateTransform(4, plot.Top + plot.Height / 2);
                g.RotateTransform(-90);
                g.DrawString(area.AxisY.Title, Font, text, 0, 0, center);
                g.ResetTransform();
                using (var border = new Pen(area.BorderColor.IsEmpty ? Color.Black : area.BorderColor)) g.DrawRectangle(border, plot.X, plot.Y, plot.Width, plot.Height);

                float legendX = plot.Right;
                // This stub always draws the legend as a row across the top right and ignores
                // Legend.Docking and Legend.Alignment, which the library uses to place it.
                foreach (var series in Series.Reverse())
                {
                    legendX -= g.MeasureString(series.Name, Font).Width + 30;
                    using (var pen = new Pen(LineColor(series), 2)) g.DrawLine(pen, legendX, 14, legendX + 20, 14);
                    g.DrawString(series.Name, Font, text, legendX + 24, 14, new StringFormat { LineAlignment = StringAlignment.Center });
                }
            }

            var clip = g.Clip;
            g.SetClip(plot);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            foreach (var series in Series)
            {
                var points = series.Points.Snapshot();
                if (points.Length < 2) continue;
                using (var pen = new Pen(LineColor(series), series.BorderWidth))
                    g.DrawLines(pen, points.Select(p => new PointF(px(p.XValue), py(p.YValues[0]))).ToArray());
            }
            g.SmoothingMode = SmoothingMode.None;
            DrawCursor(g, area.CursorX, plot, px(area.CursorX.Position), true);
            DrawCursor(g, area.CursorY, plot, py(area.CursorY.Position), false);
            g.Clip = clip;
        }

        private static void DrawCursor(Graphics g, Cursor cursor, RectangleF plot, float at, bool vertical)
        {
            if (double.IsNaN(cursor.Position)) return;
            using (var pen = new Pen(cursor.LineColor, 1) { DashStyle = Dash(cursor.LineDashStyle) })
            {
                if (vertical) g.DrawLine(pen, at, plot.Top, at, plot.Bottom);
                else g.DrawLine(pen, plot.Left, at, plot.Right, at);
            }
        }

        private static string Label(Axis axis, double value, bool date)
        {
            if (date) return DateTime.FromOADate(value).ToString(string.IsNullOrEmpty(axis.LabelStyle.Format) ? "HH:mm:ss" : axis.LabelStyle.Format);
            return value.ToString(string.IsNullOrEmpty(axis.LabelStyle.Format) ? "0.##" : axis.LabelStyle.Format);
        }

        private static Color LineColor(Series series)
        {
            // Here every series without a color shares SteelBlue, whereas the library gives each
            // such series its own color from the chart's palette.
            return series.Color.IsEmpty ? Color.SteelBlue : series.Color;
        }

        private static DashStyle Dash(ChartDashStyle style)
        {
            return style == ChartDashStyle.Dash ? DashStyle.Dash : DashStyle.Solid;
        }
    }

    public class ChartNamedElement
    {
        public string Name { get; set; }
        internal Chart Chart { get; set; }
    }

    public class ChartNamedElementCollection<T> : Collection<T> where T : ChartNamedElement
    {
        internal Chart Chart { get; set; }

        public T this[string name]
        {
            get
            {
                var found = this.FirstOrDefault(e => e.Name == name);
                if (found == null) throw new ArgumentException("No element named " + name);
                return found;
            }
        }

        protected override void InsertItem(int index, T item)
        {
            item.Chart = Chart;
            base.InsertItem(index, item);
            Chart.Redraw();
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea> { }
    public class LegendCollection : ChartNamedElementCollection<Legend> { }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        public void SuspendUpdates() { Chart.Suspend(); }
        public void ResumeUpdates() { Chart.Resume(); }
    }

    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis(this, true);
            AxisX2 = new Axis(this, true);
            AxisY = new Axis(this, false);
            AxisY2 = new Axis(this, false);
            CursorX = new Cursor(this);
            CursorY = new Cursor(this);
            Area3DStyle = new ChartArea3DStyle();
        }

        public Axis AxisX { get; private set; }
        public Axis AxisX2 { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }
        public Cursor CursorX { get; private set; }
        public Cursor CursorY { get; private set; }
        public ChartArea3DStyle Area3DStyle { get; private set; }
        public Color BackColor { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ShadowColor { get; set; }
    }

    public class ChartArea3DStyle
    {
        /// <summary>
        /// Stored but never read in this stub; the library draws the area in 3D when this is true.
        /// </summary>
        public bool Enable3D { get; set; }
    }

    public class Axis
    {
        private readonly ChartArea area;
        private readonly bool horizontal;

        internal Axis(ChartArea area, bool horizontal)
        {
            this.area = area;
            this.horizontal = horizontal;
            LabelStyle = new LabelStyle();
            ScaleView = new AxisScaleView();
            ScrollBar = new AxisScrollBar();
        }

        /// <summary>
        /// Enabled, LineWidth and IsStartedFromZero are only stored here. This stub always draws
        /// the axes and fits the Y range to the data, while the library by default stretches the
        /// range to include zero.
        /// </summary>
        public AxisEnabled Enabled { get; set; }
        public LabelStyle LabelStyle { get; private set; }
        public int LineWidth { get; set; }
        public AxisScrollBar ScrollBar { get; private set; }
        public AxisScaleView ScaleView { get; private set; }
        public bool IsStartedFromZero { get; set; }
        public string Title { get; set; }

        /// <summary>Converts a pixel of the chart control into an axis value (an OADate for date-time X values).</summary>
        public double PixelPositionToValue(double position)
        {
            double xMin, xMax, yMin, yMax;
            bool dates;
            var plot = area.Chart.Scale(out xMin, out xMax, out yMin, out yMax, out dates);
            if (horizontal) return xMin + (position - plot.Left) / plot.Width * (xMax - xMin);
            return yMin + (plot.Bottom - position) / plot.Height * (yMax - yMin);
        }
    }

    public class LabelStyle
    {
        public string Format { get; set; }
    }

    public class AxisScaleView
    {
        /// <summary>
        /// Only stored; this stub has no zooming and no scroll bar.
        /// </summary>
        public bool Zoomable { get; set; }
    }

    public class AxisScrollBar
    {
        public bool IsPositionedInside { get; set; }
    }

    public class Cursor
    {
        private readonly ChartArea area;
        private double position = double.NaN;

        internal Cursor(ChartArea area)
        {
            this.area = area;
            LineColor = Color.Red;
        }

        public double Interval { get; set; }
        public double IntervalOffset { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        /// <summary>
        /// These flags and Interval are only stored, so in this stub the cursor moves only when
        /// Position is set in code. The library lets the user move it and select a range with the
        /// mouse when they are true.
        /// </summary>
        public bool IsUserEnabled { get; set; }
        public bool IsUserSelectionEnabled { get; set; }
        public Color LineColor { get; set; }
        public ChartDashStyle LineDashStyle { get; set; }

        /// <summary>Axis value the cursor line is drawn at; NaN hides it.</summary>
        public double Position
        {
            get { return position; }
            set { position = value; if (area.Chart != null) area.Chart.Redraw(); }
        }
    }

    public class Legend : ChartNamedElement
    {
        public StringAlignment Alignment { get; set; }
        public Docking Docking { get; set; }
    }

    public class Series : ChartNamedElement
    {
        public Series()
        {
            Points = new DataPointCollection(this);
            BorderWidth = 1;
        }

        public string ChartArea { get; set; }
        public string Legend { get; set; }
        public SeriesChartType ChartType { get; set; }
        public ChartValueType XValueType { get; set; }
        public int BorderWidth { get; set; }
        public int MarkerSize { get; set; }
        public MarkerStyle MarkerStyle { get; set; }
        public Color Color { get; set; }
        public DataPointCollection Points { get; private set; }
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public double[] YValues { get; set; }
    }

    /// <summary>Point list guarded by a lock, so a sampler thread can add while the UI paints.</summary>
    public class DataPointCollection
    {
        private readonly Series series;
        private readonly Collections.Generic.List<DataPoint> points = new Collections.Generic.List<DataPoint>();

        internal DataPointCollection(Series series)
        {
            this.series = series;
        }

        public int Count { get { lock (points) return points.Count; } }

        public DataPoint this[int index] { get { lock (points) return points[index]; } }

        public int AddXY(double xValue, double yValue)
        {
            int index;
            lock (points)
            {
                points.Add(new DataPoint { XValue = xValue, YValues = new[] { yValue } });
                index = points.Count - 1;
            }
            if (series.Chart != null) series.Chart.Redraw();
            return index;
        }

        public void Clear()
        {
            lock (points) points.Clear();
            if (series.Chart != null) series.Chart.Redraw();
        }

        internal DataPoint[] Snapshot()
        {
            lock (points) return points.ToArray();
        }
    }
}
