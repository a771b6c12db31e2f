// Stand-in for the DynamicDataDisplay (D3) chart library, which NuGet does not serve. It holds
// only what TCS uses: a plotter that draws line graphs over a date axis, an enumerable data source
// with X/Y mappings, and a fixed-capacity ring array that the graphs follow as it changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    /// <summary>A chart area; its children are the axes and graphs, drawn on one shared scale.</summary>
    public class ChartPlotter : Grid
    {
        private readonly UIElement _mouseNavigation = new UIElement();
        private readonly UIElement _keyboardNavigation = new UIElement();

        public ChartPlotter()
        {
            Children.Add(_mouseNavigation);
            Children.Add(_keyboardNavigation);
        }

        /// <summary>Pans and zooms with the mouse while it is a child of the plotter.</summary>
        public UIElement MouseNavigation { get { return _mouseNavigation; } }

        /// <summary>Pans and zooms with the keys while it is a child of the plotter.</summary>
        public UIElement KeyboardNavigation { get { return _keyboardNavigation; } }

        public LineGraph AddLineGraph<T>(EnumerableDataSource<T> source, Color color, double thickness, string description)
        {
            LineGraph graph = new LineGraph(this, source.GetPoints, new Pen(new SolidColorBrush(color), thickness));
            source.DataChanged += (s, e) => InvalidateGraphs();
            Children.Add(graph);
            return graph;
        }

        /// <summary>The rectangle that holds every point of every graph.</summary>
        internal Rect DataBounds()
        {
            Rect bounds = Rect.Empty;
            foreach (LineGraph g in Children.OfType<LineGraph>())
                foreach (Point p in g.Points())
                    bounds.Union(p);
            return bounds;
        }

        private void InvalidateGraphs()
        {
            foreach (LineGraph g in Children.OfType<LineGraph>())
                g.InvalidateVisual();
        }
    }

    /// <summary>A polyline through the points of a data source.</summary>
    public class LineGraph : FrameworkElement
    {
        private readonly ChartPlotter _plotter;
        private readonly Pen _pen;
        internal readonly Func<IEnumerable<Point>> Points;

        internal LineGraph(ChartPlotter plotter, Func<IEnumerable<Point>> points, Pen pen)
        {
            _plotter = plotter;
            Points = points;
            _pen = pen;
        }

        protected override void OnRender(DrawingContext dc)
        {
            Rect b = _plotter.DataBounds();
            if (b.IsEmpty) return;
            double w = b.Width == 0 ? 1 : b.Width, h = b.Height == 0 ? 1 : b.Height;
            Point? last = null;
            foreach (Point p in Points())
            {
                Point s = new Point((p.X - b.X) / w * ActualWidth, ActualHeight - (p.Y - b.Y) / h * ActualHeight);
                if (last.HasValue) dc.DrawLine(_pen, last.Value, s);
                last = s;
            }
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    /// <summary>Horizontal axis whose values are dates, kept on the chart as days.</summary>
    public class HorizontalDateTimeAxis : FrameworkElement
    {
        public double ConvertToDouble(DateTime dateTime)
        {
            return dateTime.Ticks / (double)TimeSpan.TicksPerDay;
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    /// <summary>Points made from a sequence of items by an X and a Y mapping.</summary>
    public class EnumerableDataSource<T>
    {
        private readonly IEnumerable<T> _data;
        private Func<T, double> _x, _y;

        public EnumerableDataSource(IEnumerable<T> data)
        {
            _data = data;
            INotifyCollectionChanged observable = data as INotifyCollectionChanged;
            if (observable != null)
                observable.CollectionChanged += (s, e) => { if (DataChanged != null) DataChanged(this, EventArgs.Empty); };
        }

        public event EventHandler DataChanged;

        public void SetXMapping(Func<T, double> mapping) { _x = mapping; }
        public void SetYMapping(Func<T, double> mapping) { _y = mapping; }

        public IEnumerable<Point> GetPoints()
        {
            return _data.Select(item => new Point(_x(item), _y(item))).ToList();
        }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Common
{
    /// <summary>A collection of fixed capacity: once full, each added item replaces the oldest.</summary>
    public class RingArray<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly T[] _items;
        private int _start;

        public RingArray(int capacity)
        {
            _items = new T[capacity];
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public int Count { get; private set; }

        public void Add(T item)
        {
            if (Count < _items.Length)
                _items[(_start + Count++) % _items.Length] = item;
            else
            {
                _items[_start] = item;
                _start = (_start + 1) % _items.Length;
            }
            OnChanged();
        }

        public void Clear()
        {
            Array.Clear(_items, 0, _items.Length);
            _start = 0;
            Count = 0;
            OnChanged();
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return _items[(_start + i) % _items.Length];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private void OnChanged()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
