// Stand-in for LiveCharts.SeriesCollection of the LiveCharts chart library, which NuGet does not
// serve here. TCS only declares a property of this type (MonitorCB.SeriesCollection).
namespace LiveCharts
{
    /// <summary>The series a chart draws.</summary>
    public class SeriesCollection
    {
    }
}
