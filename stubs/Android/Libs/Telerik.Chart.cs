// Stand-in for Telerik UI for Xamarin.Android charts (Com.Telerik.Widget.Chart.*, Com.Telerik.Widget.Palettes): chart views hold their series, axes and palette and draw nothing.
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Com.Telerik.Widget.Chart.Engine.Databinding;
using Com.Telerik.Widget.Chart.Visualization.CartesianChart.Axes;
using Com.Telerik.Widget.Chart.Visualization.CartesianChart.Series;
using Com.Telerik.Widget.Chart.Visualization.PieChart;
using Com.Telerik.Widget.Palettes;

namespace Com.Telerik.Widget.Chart.Engine.Databinding
{
    /// <summary>Reads one value (category, value ...) from a data item.</summary>
    public abstract class DataPointBinding : Java.Lang.Object
    {
        /// <summary>
        /// Nothing in this stub calls GetValue, so bindings and series Data are only held. The real
        /// chart reads every data item through them to lay out its series.
        /// </summary>
        public abstract Java.Lang.Object GetValue(Java.Lang.Object p0);
    }
}

namespace Com.Telerik.Widget.Chart.Visualization.Common
{
    public abstract class ChartSeries : Java.Lang.Object
    {
        public IEnumerable Data { get; set; }
    }

    public abstract class RadChartViewBase : View
    {
        protected RadChartViewBase(Context context) : base(context) { }
        protected RadChartViewBase(Context context, IAttributeSet attrs) : base(context, attrs) { }

        /// <summary>
        /// Every view starts with an empty palette, so each entry read from it has Fill and Stroke
        /// 0. The real chart view comes with a palette of theme colours.
        /// </summary>
        public ChartPalette Palette { get; set; } = new ChartPalette();
    }
}

namespace Com.Telerik.Widget.Chart.Visualization.PieChart
{
    public class SliceStyle : Java.Lang.Object
    {
        public int FillColor { get; set; }
        public int StrokeColor { get; set; }
        public float StrokeWidth { get; set; }
        public int ArcColor { get; set; }
        public float ArcWidth { get; set; }
    }

    public class PieSeries : Visualization.Common.ChartSeries
    {
        public DataPointBinding ValueBinding { get; set; }
        public IList<SliceStyle> SliceStyles { get; set; }
    }

    public class DoughnutSeries : PieSeries
    {
        public float InnerRadiusFactor { get; set; }
    }

    public class RadPieChartView : Visualization.Common.RadChartViewBase
    {
        public RadPieChartView(Context context) : base(context) { }
        public RadPieChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IList<PieSeries> Series { get; } = new List<PieSeries>();
    }
}

namespace Com.Telerik.Widget.Chart.Visualization.CartesianChart.Axes
{
    public abstract class CartesianAxis : Java.Lang.Object
    {
        public int LineColor { get; set; }
        public int LabelTextColor { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class CategoricalAxis : CartesianAxis { }

    public class LinearAxis : CartesianAxis { }
}

namespace Com.Telerik.Widget.Chart.Visualization.CartesianChart.Series
{
    public abstract class CartesianSeries : Visualization.Common.ChartSeries { }
}

namespace Com.Telerik.Widget.Chart.Visualization.CartesianChart.Series.Categorical
{
    public abstract class CategoricalSeries : CartesianSeries
    {
        public DataPointBinding CategoryBinding { get; set; }
        public DataPointBinding ValueBinding { get; set; }
    }

    public class BarSeries : CategoricalSeries
    {
        public bool AreBarsRounded { get; set; }
        public float RoundBarsRadius { get; set; }
        public float MaxBarWidth { get; set; }
    }
}

namespace Com.Telerik.Widget.Chart.Visualization.CartesianChart
{
    public class RadCartesianChartView : Visualization.Common.RadChartViewBase
    {
        public RadCartesianChartView(Context context) : base(context) { }
        public RadCartesianChartView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public CartesianAxis HorizontalAxis { get; set; }
        public CartesianAxis VerticalAxis { get; set; }
        public IList<CartesianSeries> Series { get; } = new List<CartesianSeries>();
    }
}

namespace Com.Telerik.Widget.Palettes
{
    public class PaletteEntry : Java.Lang.Object
    {
        public PaletteEntry() { }
        public PaletteEntry(PaletteEntry source) { Fill = source.Fill; Stroke = source.Stroke; }

        public int Fill { get; set; }
        public int Stroke { get; set; }
    }

    /// <summary>Colours per series family ("Bar", "Pie" ...) and series index.</summary>
    public class ChartPalette : Java.Lang.Object
    {
        readonly Dictionary<string, List<PaletteEntry>> families = new Dictionary<string, List<PaletteEntry>>();

        public ChartPalette() { }

        public ChartPalette(ChartPalette source)
        {
            foreach (var f in source.families) families[f.Key] = f.Value.ConvertAll(e => new PaletteEntry(e));
        }

        public PaletteEntry GetEntry(string family) => GetEntry(family, 0);

        public PaletteEntry GetEntry(string family, int index)
        {
            if (!families.TryGetValue(family, out var entries)) families[family] = entries = new List<PaletteEntry>();
            while (entries.Count <= index) entries.Add(new PaletteEntry());
            return entries[index];
        }
    }
}

// The app imports these namespaces of the library without using a type from them.
namespace Com.Telerik.Widget.Chart.Engine { public class ChartEngine : Java.Lang.Object { } }
namespace Com.Telerik.Widget.Chart.Visualization.Behaviors { public class ChartSelectionBehavior : Java.Lang.Object { } }
namespace Com.Telerik.Widget.Input { public class RadNumberView : Java.Lang.Object { } }
namespace Com.Telerik.Widget.Data { public class DataSourceInfo : Java.Lang.Object { } }
