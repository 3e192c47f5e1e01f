/*
 * Kinds of trend line a chart can show, with None meaning no trend.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts
{
    public enum ChartTrendType
    {
        None,
        Exponential,
        Linear,
        Logarithmic,
        Power
    }
}
