/*
 * Measures scorecard HTML into a scorecard measurement.
 */
using GarmeFen.Portal.Printing.Resources.Scorecards;

namespace GarmeFen.Portal.Printing.Phantom.Measurer
{
    public interface IScorecardHtmlMeasurer
    {
        ScorecardMeasurement MeasureScorecard(string html);
    }
}
