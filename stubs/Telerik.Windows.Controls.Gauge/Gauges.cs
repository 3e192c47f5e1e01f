// Stand-in for the Telerik WPF gauge elements (commercial, not served): scales, ranges and
// indicators as plain WPF controls with the properties the portal's KPI gauges (028 Kpis/Gauges)
// read and set. A scale keeps its indicators and ranges as logical children, so
// LogicalTreeHelper.FindLogicalNode finds a named indicator inside it.
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls.Gauges
{
    /// <summary>A control over a value range (Min to Max) holding indicators and coloured ranges.</summary>
    public class RangedControl : Control
    {
        public RangedControl()
        {
            Indicators.CollectionChanged += OnChildrenChanged;
            Ranges.CollectionChanged += OnChildrenChanged;
        }

        public double Min { get; set; }
        public double Max { get; set; } = 100;
        public ObservableCollection<UIElement> Indicators { get; } = new ObservableCollection<UIElement>();
        public ObservableCollection<RangeBase> Ranges { get; } = new ObservableCollection<RangeBase>();

        protected override IEnumerator LogicalChildren
        {
            get
            {
                foreach (var i in Indicators) yield return i;
                foreach (var r in Ranges) yield return r;
            }
        }

        private void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                return;
            if (e.OldItems != null)
                foreach (var o in e.OldItems) RemoveLogicalChild(o);
            if (e.NewItems != null)
                foreach (var n in e.NewItems) AddLogicalChild(n);
        }
    }

    /// <summary>A scale: ticks every MajorTickStep (with MiddleTicks and MinorTicks between) and labels.</summary>
    public class ScaleBase : RangedControl
    {
        public double MajorTickStep { get; set; } = 10;
        public int MiddleTicks { get; set; } = 1;
        public int MinorTicks { get; set; } = 1;
        public TickProperties MajorTick { get; } = new TickProperties();
        public TickProperties MiddleTick { get; } = new TickProperties();
        public TickProperties MinorTick { get; } = new TickProperties();
        public LabelProperties Label { get; } = new LabelProperties();
        public ObservableCollection<UIElement> Ticks { get; } = new ObservableCollection<UIElement>();
        public ObservableCollection<UIElement> Labels { get; } = new ObservableCollection<UIElement>();
    }

    /// <summary>The scale of a numeric read-out.</summary>
    public class NumericScale : ScaleBase
    {
    }

    /// <summary>How the ticks of one kind are drawn.</summary>
    public class TickProperties
    {
        public double TickWidth { get; set; } = 1;
        public Brush Background { get; set; }
    }

    /// <summary>How the scale's labels are drawn: colour, size and number format.</summary>
    public class LabelProperties
    {
        public Brush Foreground { get; set; }
        public double FontSize { get; set; } = 12;
        public string Format { get; set; }
    }

    /// <summary>A coloured band of the scale from Min to Max.</summary>
    public class RangeBase : Control
    {
        public double Min { get; set; }
        public double Max { get; set; }
    }

    public class LinearRange : RangeBase
    {
    }

    public class RadialRange : RangeBase
    {
    }

    /// <summary>An element that shows a value on the scale.</summary>
    public class IndicatorBase : Control
    {
        public double Value { get; set; }
    }

    public class Needle : IndicatorBase
    {
    }

    public class Marker : IndicatorBase
    {
    }

    public class LinearBar : IndicatorBase
    {
    }

    /// <summary>An indicator whose background shows the state of its value.</summary>
    public class StateIndicator : IndicatorBase
    {
    }

    /// <summary>A read-out of the value as text in Format.</summary>
    public class NumericIndicator : IndicatorBase
    {
        public string Format { get; set; }
    }
}
