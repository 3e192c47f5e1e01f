/*
 * Carries the data sources and solutions offered for selection, together with failure, quota,
 * active-count and licence grace-period state, for the TypeScript client.
 */
using Pelvazo.Attributes;
using System.Collections.Generic;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class AllSourcesViewModel
    {
        public IEnumerable<AvailableDataSourceViewModel> DataSources { get; set; }

        public IEnumerable<AvailableSolutionViewModel> Solutions { get; set; }

        public bool HasFailure { get; set; }

        public bool DataSourceQuotaReached { get; set; }

        public int CurrentActiveDataSourceCount { get; set; }

        public int RemainingLicenseGracePeriod { get; set; }
    }
}
