/*
 * Checks and describes the data source count restriction of a license against an access point. The
 * check asks the access point whether the restriction's limit is exceeded. If it is, the check
 * writes a formatted failure reason onto the restriction and reports the restriction as not
 * satisfied. Details formats the same limit and the current count, whether or not the limit is
 * exceeded.
 */
using Pelvazo.Attributes;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions;
using ObmeDor.UI.Localization;
using Pelvazo.Text;

namespace ObmeDor.UI.Resources
{
    [ImplementationFor(typeof(DataSourcesCountRestriction))]
    public class DataSourcesCountRestrictionRenderer : RestrictionRenderer<DataSourcesCountRestriction>
    {
        protected override bool RestrictionSatisfied(DataSourcesCountRestriction restriction, IAccessPoint accessPoint)
        {
            if (accessPoint.DataSourceQuotaExceeded(restriction.Limit))
            {
                // The reason is set only on this branch; the satisfied path leaves FailureReason
                // untouched. The text is formatted with the limit first, then the current count.
                restriction.FailureReason = LicenseText.Failure_DataSourcesCountRestriction.FormatWith(restriction.Limit, accessPoint.GetDataSourceCount());
                return false;
            }

            return true;
        }

        public override string Details(DataSourcesCountRestriction restriction, IAccessPoint accessPoint)
        {
            return LicenseText.Details_DataSourcesCountRestriction.FormatWith(restriction.Limit, accessPoint.GetDataSourceCount());
        }
    }
}
