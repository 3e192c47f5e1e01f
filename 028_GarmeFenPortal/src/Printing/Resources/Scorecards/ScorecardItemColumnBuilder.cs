/*
 * Produces one printed cell of a scorecard row by pairing a column name with a string value from
 * the item's view model. Text columns copy the matching item property. Trend and Status become
 * icon URLs from the icon provider, chosen from the item's validity, rollup and value state. Any
 * other column name yields an empty string.
 */
namespace GarmeFen.Portal.Printing.Resources.Scorecards
{
    using Portal.Models;
    using Pelvazo.Text;
    using Pages.Printing;

    public class ScorecardItemColumnBuilder : IScorecardItemColumnBuilder
    {
        private readonly IScorecardIconUrlProvider iconProvider;

        public ScorecardItemColumnBuilder(IScorecardIconUrlProvider iconProvider)
        {
            this.iconProvider = iconProvider;
        }

        public ScorecardItemColumnPrintModel Build(ScorecardItemViewModel item, string columnName)
        {
            return new ScorecardItemColumnPrintModel
            {
                Name = columnName,
                Value = GetValue(item, columnName)
            };
        }

        private string GetValue(ScorecardItemViewModel item, string columnName)
        {
            // Matching is exact and case-sensitive, so a column such as Weight or a differently
            // cased name produces an empty string.
            switch (columnName)
            {
                case "Name":
                    return item.Name;
                case "Actual":
                    return item.Actual;
                case "Target":
                    return item.Target;
                case "Anchor":
                    return item.Anchor;
                case "Variance":
                    return item.Variance;
                case "Previous":
                    return item.Previous;
                case "Trend":
                    return GetTrendImageUrl(item);
                case "Status":
                    return GetStatusImageUrl(item);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Checks run in order. A hidden rollup gives null, meaning no icon, ahead of an invalid
        /// item's warning. Non-KPI rollups use the icon set with the rollup value, or the unknown
        /// icon when there is no value. Other items use the status color, or the unknown icon when
        /// it is null or empty.
        /// </summary>
        private string GetStatusImageUrl(ScorecardItemViewModel item)
        {
            if (item.IsRollupHidden)
            {
                return null;
            }

            if (!item.IsValid)
            {
                return iconProvider.Warning;
            }

            if (item.IsNonKpiRollup)
            {
                if (!item.RollupValue.HasValue)
                {
                    return iconProvider.UnknownStatus;
                }

                return iconProvider.GetStatusIndicator(item.StatusIcons, item.RollupValue.Value);
            }

            if (item.StatusColor.IsNullOrEmpty())
            {
                return iconProvider.UnknownStatus;
            }

            return iconProvider.GetStatusIndicator(item.StatusColor);
        }

        /// <summary>
        /// A hidden rollup gives no icon. Without a trend value the result is a warning when the
        /// trend is invalid and the unknown icon otherwise. Any item that has a trend value gets an
        /// arrow from its color and value, whether or not IsTrendValid is set.
        /// </summary>
        private string GetTrendImageUrl(ScorecardItemViewModel item)
        {
            if (item.IsRollupHidden)
            {
                return null;
            }

            if (!item.TrendValue.HasValue)
            {
                if (!item.IsTrendValid)
                {
                    return iconProvider.Warning;
                }

                return iconProvider.UnknownTrend;
            }

            return iconProvider.GetTrendArrow(item.TrendColor, item.TrendValue.Value);
        }
    }
}
