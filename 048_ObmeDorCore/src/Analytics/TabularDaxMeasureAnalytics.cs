/*
 * Mutable holder for one DAX measure definition. Its Id is fixed at construction, while the
 * enabled flag, name, expression and format string can be reassigned.
 */
using ObmeDor.Core.DomainModel;

namespace ObmeDor.Core.Analytics;

public class TabularDaxMeasureAnalytics : ITabularDaxMeasureAnalytics
{
    /// <summary>
    /// The tuple assignment sets all five properties from the arguments exactly as given, with no
    /// validation.
    /// </summary>
    public TabularDaxMeasureAnalytics(DaxMeasureId id, DisplayName measureName, string expression, string formatString, bool enabled)
        => (Id, MeasureName, Expression, FormatString, Enabled) = (id, measureName, expression, formatString, enabled);

    public DaxMeasureId Id
    {
        get;
    }

    public bool Enabled
    {
        get;

        set;
    }

    public DisplayName MeasureName
    {
        get;
        set;
    }

    public string Expression
    {
        get;
        set;
    }

    public string FormatString
    {
        get;
        set;
    }
}
