/*
 * Builds the summary nodes shown for a data source of the Nav package. Connection info is a single
 * table built from the "general" settings category. The extra summary has two parts: a
 * company-selection category built from the "companies" settings, followed by a
 * financial-dimensions category. Selected dimensions come from a provider assembled from the model
 * and two injected services. If the lookup fails, the dimensions category is emitted with its
 * heading only.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.DataSource.Api.Common;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.ModelUpdating;
using ObmeDor.UICore;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    public class DynamicsNavDataSourceSummaryDetailsBuilder : IDataSourceSummaryDetailsBuilder
    {
        private readonly IDataSourceSettingsSummaryBuilder _dataSourceSettingsSummaryBuilder;
        private readonly IDynamicsNavDimensions _dimensionsProvider;
        private readonly IDynamicsNavFinancialDimensionPipelineResolver _financialDimensionPipelineResolver;
        private readonly IReadOnlyModel _model;

        public DynamicsNavDataSourceSummaryDetailsBuilder(
            IReadOnlyModel model,
            IDataSourceSettingsSummaryBuilder dataSourceSettingsSummaryBuilder,
            IDynamicsNavDimensions dimensionsProvider,
            IDynamicsNavFinancialDimensionPipelineResolver financialDimensionPipelineResolver)
        {
            _dataSourceSettingsSummaryBuilder = dataSourceSettingsSummaryBuilder;
            _dimensionsProvider = dimensionsProvider;
            _financialDimensionPipelineResolver = financialDimensionPipelineResolver;
            _model = model;
        }

        /// <summary>
        /// This is an iterator, so each enumeration yields the one package id afresh and nothing is
        /// cached.
        /// </summary>
        public IEnumerable<DataSourcePackageId> AppliesTo
        {
            get { yield return DynamicsNavPackages.NavPackageId; }
        }

        public async IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary(
            IConfiguredDataSource dataSource,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // All settings rows are gathered into a list before anything is yielded, so callers
            // receive one finished table rather than rows streamed one by one.
            var nodes = await _dataSourceSettingsSummaryBuilder
                .BuildFromCategory("general", dataSource)
                .ToListAsync(cancellationToken)
                .ConfigureAwait(false);

            var tableNode = new TableNode(nodes);
            yield return tableNode;
        }

        /// <summary>
        /// Yields two nodes in a fixed order: the company category, then the financial dimensions.
        /// Because this is an async iterator, the dimension lookup only runs once the consumer asks
        /// for the second node. The inner braces only scope each step's locals.
        /// </summary>
        public async IAsyncEnumerable<ISummaryNode> BuildExtraSummary(
            IConfiguredDataSource dataSource,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            {
                var summaryName = DynamicsNavText.CompanySelection_Heading;
                var tableNode = await CompanyDetails(dataSource, cancellationToken)
                    .ConfigureAwait(false);
                // The company table is wrapped in a category so it appears under the
                // company-selection heading.
                var categoryNode = new CategoryNode(summaryName, new[] { tableNode });

                yield return categoryNode;
            }
            {
                var node = await FinancialDimensions(dataSource, cancellationToken).ConfigureAwait(false);
                yield return node;
            }
        }

        private async Task<TableNode> CompanyDetails(
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            var nodes = await _dataSourceSettingsSummaryBuilder
                .BuildFromCategory("companies", dataSource)
                .ToListAsync(cancellationToken)
                .ConfigureAwait(false);

            return new TableNode(nodes);
        }

        private async Task<ISummaryNode> FinancialDimensions(
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            var selectedDimensions = await GetSelectedDimensions(dataSource, cancellationToken).ConfigureAwait(false);
            // An empty selection, which also covers a failed lookup, gives a category with no
            // children instead of a table holding an empty list.
            return selectedDimensions.Any()
                ? new CategoryNode(
                    DynamicsNavText.FinancialDimensions_Heading,
                    new TableNode(SelectedFinancialDimensions(selectedDimensions)))
                : new CategoryNode(DynamicsNavText.FinancialDimensions_Heading);
        }

        /// <summary>
        /// Produces one property row whose value is a list with one entry per dimension, kept in
        /// input order; for example, dimensions with codes A and B give a two-item list.
        /// </summary>
        private static PropertyRowNode SelectedFinancialDimensions(IEnumerable<IDynamicsNavDimension> dimensions)
        {
            return new PropertyRowNode(
                DynamicsNavText.SelectedFinancialDimensions,
                new ListNode(dimensions.Select(FinancialDimension)));
        }

        private static ISummaryNode FinancialDimension(IDynamicsNavDimension dimension)
        {
            // The code becomes the entry's identifier, and the name is its displayed string.
            return new IdentifiedNode((string)dimension.Code, new StringNode(dimension.Name));
        }

        private async Task<IReadOnlyList<IDynamicsNavDimension>> GetSelectedDimensions(
            IConfiguredDataSource dataSource,
            CancellationToken cancellationToken)
        {
            try
            {
                // The provider is rebuilt on every call from the stored model and services, so no
                // dimension state carries over between summaries.
                var dimensionsProvider = new DynamicsNavExistingDimensionsProvider(
                    _model,
                    _dimensionsProvider,
                    _financialDimensionPipelineResolver);

                var dimensions = await dimensionsProvider.GetSelectedDimensions(dataSource, cancellationToken)
                    .ConfigureAwait(false);
                // Materialising the result lets the Any check and the later Select read the same
                // fixed list rather than running the provider's sequence twice.
                return dimensions.ToList();
            }
            catch
            {
                // Any exception from building or querying the provider ends up here, including a
                // cancellation, because the catch is untyped. The summary then still renders, with
                // an empty dimensions section.
                return new List<IDynamicsNavDimension>();
            }
        }
    }
}
