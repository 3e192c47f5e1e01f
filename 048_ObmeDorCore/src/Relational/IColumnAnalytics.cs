/*
 * Mutable form with settable, nullable attribute and measure analytics and a Clone method.
 */
using ObmeDor.Core.Analytics;

namespace ObmeDor.Core.Relational
{
    public interface IColumnAnalytics
    {
        
        IAttributeAnalytics? AttributeAnalytics { get; set; }
        IMeasureAnalytics? MeasureAnalytics { get; set; }
        IColumnAnalytics Clone();
    }
}
