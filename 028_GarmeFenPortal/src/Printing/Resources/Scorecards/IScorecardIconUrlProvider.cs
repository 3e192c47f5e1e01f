/*
 * Supplies scorecard icon URLs: fixed warning and unknown icons, status indicators by color or by
 * icon set and rollup value, and trend arrows by color and trend.
 */
using GarmeFen.Core;
using GarmeFen.Resources.Scorecards;

namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
	public interface IScorecardIconUrlProvider
    {
		string Warning { get; }
		string UnknownStatus { get; }
		string UnknownTrend { get; }
		string GetStatusIndicator(string color);
		string GetStatusIndicator(StatusIconSet statusIcons, double rollupValue);
		string GetTrendArrow(string color, double trend);
    }
}
