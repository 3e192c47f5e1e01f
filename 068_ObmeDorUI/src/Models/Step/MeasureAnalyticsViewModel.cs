/*
 * Exposes a column's measure analytics to the UI as a plain set of properties. Each getter and
 * setter passes straight through to the wrapped analytics object, so no values are stored here and
 * edits apply to that object at once.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;

namespace ObmeDor.UI.Models.Step;

[UsedInTypeScript]
public class MeasureAnalyticsViewModel
{
    private readonly IMeasureAnalytics _measureAnalytics;

    public MeasureAnalyticsViewModel(IMeasureAnalytics measureAnalytics)
    {
        _measureAnalytics = measureAnalytics;
    }

    public string Name
    {
        get { return _measureAnalytics.Name; }
        set { _measureAnalytics.Name = value; }
    }

    /// <summary>
    /// Enabled and IsHidden are passed through separately, and neither one affects the other here.
    /// </summary>
    public bool Enabled
    {
        get { return _measureAnalytics.Enabled; }
        set { _measureAnalytics.Enabled = value; }
    }

    public string FormatString
    {
        get { return _measureAnalytics.FormatString; }
        set { _measureAnalytics.FormatString = value; }
    }

    public bool IsHidden
    {
        get { return _measureAnalytics.IsHidden; }
        set { _measureAnalytics.IsHidden = value; }
    }

    public MeasureAggregationType AggregationType
    {
        get { return _measureAnalytics.AggregationType; }
        set { _measureAnalytics.AggregationType = value; }
    }
}
