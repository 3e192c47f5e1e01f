/*
 * Exposes a tabular DAX measure analytics object as a view model whose properties read and write
 * it directly, so setting a property changes the wrapped object and nothing is held apart from it.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.Analytics;
using ObmeDor.Core.DomainModel;

namespace ObmeDor.UI.Models.Pipeline;

[UsedInTypeScript]
public class TabularAnalyticsViewModel
{
    private ITabularDaxMeasureAnalytics _tabularDaxMeasureAnalytics;

    public TabularAnalyticsViewModel(ITabularDaxMeasureAnalytics tabularDaxMeasureAnalytics)
    {
        _tabularDaxMeasureAnalytics = tabularDaxMeasureAnalytics;
    }

    public Guid Id => _tabularDaxMeasureAnalytics.Id;

    public bool Enabled
    {
        get => _tabularDaxMeasureAnalytics.Enabled;
        set => _tabularDaxMeasureAnalytics.Enabled = value;
    }

    public string MeasureName
    {
        get => _tabularDaxMeasureAnalytics.MeasureName;
        // The incoming string is wrapped in a DisplayName before it is stored, while the getter
        // hands the stored value back as a string.
        set => _tabularDaxMeasureAnalytics.MeasureName = new DisplayName(value);
    }

    public string FormatString
    {
        get => _tabularDaxMeasureAnalytics.FormatString;
        set => _tabularDaxMeasureAnalytics.FormatString = value;
    }

    public string Expression
    {
        get => _tabularDaxMeasureAnalytics.Expression;
        set => _tabularDaxMeasureAnalytics.Expression = value;
    }
}
