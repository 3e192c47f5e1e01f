/*
 * Narrows all org hierarchies of a data source to the ones whose code appears in the selection
 * given at construction. The result keeps the provider's order, does not repeat a hierarchy for
 * duplicate selection entries, and is materialized with ToList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public class DynamicsAxSelectedOrgHierarchiesProvider : IDynamicsAxSelectedOrgHierarchiesProvider, IDynamicsAxAppliedOrgHierarchiesProvider
    {
        private readonly IDynamicsAxOrgHierarchies orgHierarchiesProvider;
        private readonly IEnumerable<long> selection;

        public DynamicsAxSelectedOrgHierarchiesProvider(
            IDynamicsAxOrgHierarchies orgHierarchiesProvider,
            IEnumerable<long> selection)
        {
            this.orgHierarchiesProvider = orgHierarchiesProvider;
            this.selection = selection;
        }

        public async Task<IEnumerable<DynamicsAxOrgHierarchy>> GetSelectedOrgHierarchies(
            IConfiguredDataSource dataSource, 
            CancellationToken cancellationToken)
        {
            var allDimensions = await orgHierarchiesProvider.GetOrgHierarchies(dataSource, cancellationToken).ConfigureAwait(false);
            // Contains walks the selection once per hierarchy, so a lazily produced selection is
            // enumerated repeatedly; the cast to long is what is compared against the selected
            // ids.
            return allDimensions.Where(d => selection.Contains((long)d.Code)).ToList();
        }
    }
}
