/*
 * Produces the org hierarchy entries for the financial dimensions UI of one data source. Build
 * loads the hierarchies from the provider and maps each to a DimensionViewModel. Each entry's
 * IsExisting flag comes from asking the pipeline resolver whether a pipeline was created for that
 * code, and the list is sorted by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.Models
{
    public class OrgHierarchyViewModelBuilder
    {
        private readonly IDynamicsAxOrgHierarchies orgHierarchiesProvider;
        private readonly IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver;

        public OrgHierarchyViewModelBuilder(IDynamicsAxOrgHierarchies orgHierarchiesProvider, IDynamicsAxOrgHierarchyPipelineResolver orgHierarchyPipelineResolver)
        {
            this.orgHierarchiesProvider = orgHierarchiesProvider;
            this.orgHierarchyPipelineResolver = orgHierarchyPipelineResolver;
        }

        public async Task<IReadOnlyList<DimensionViewModel>> Build(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            try
            {
                var orgHierarchies = await orgHierarchiesProvider.GetOrgHierarchies(dataSource, cancellationToken)
                    .ConfigureAwait(false);

                // Id holds the encoded code, while the resolver receives the code cast to long,
                // with one resolver query per hierarchy. The result is sorted with the default
                // string comparer, so null names come first.
                return orgHierarchies.Select(dimension => new DimensionViewModel
                    {
                        Id = dimension.Code.Encode(),
                        Name = dimension.Name,
                        IsExisting = orgHierarchyPipelineResolver.IsPipelineCreated((long)dimension.Code, dataSource)
                    })
                    .OrderBy(r => r.Name)
                    .ToList();
            }
            catch
            {
                // Any failure, including cancellation, yields an empty list instead of an
                // exception, so callers see an error the same way as having no hierarchies.
                return Array.Empty<DimensionViewModel>();
            }
        }
    }
}
