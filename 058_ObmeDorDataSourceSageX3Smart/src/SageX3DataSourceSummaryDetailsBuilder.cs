// Written from its subclass SageX3CloudDataSourceSummaryDetailsBuilder (constructor, the overridable connection
// rows and AppliesTo) and the NAV connector's summary builder: the summary of a Sage X3 SQL Server or Oracle data
// source: its connection settings ("metadata" and "sql" categories, SageX3*DataSourceSettingCategories), its
// companies, and the financial dimensions it has pipelines for (those the data source recorded).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions;
using ObmeDor.FinancialDimensionsUI;
using ObmeDor.ModelUpdating;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.DataSource.SageX3.Smart
{
    public class SageX3DataSourceSummaryDetailsBuilder : IDataSourceSummaryDetailsBuilder
    {
        private readonly IDataSourceSettingsSummaryBuilder _dataSourceSettingsSummaryBuilder;
        /// <summary>
        /// Supplies the dimension names and codes; it is read only in GetSelectedDimensions, which
        /// intersects them with the data source's record.
        /// </summary>
        private readonly ISageX3Dimensions _financialDimensionsProvider;

        public SageX3DataSourceSummaryDetailsBuilder(
            IDataSourceSettingsSummaryBuilder dataSourceSettingsSummaryBuilder,
            ISageX3FinancialDimensionPipelineResolver financialDimensionPipelineResolver,
            ISageX3Dimensions financialDimensionsProvider)
        {
            _dataSourceSettingsSummaryBuilder = dataSourceSettingsSummaryBuilder;
            _financialDimensionsProvider = financialDimensionsProvider;
        }

        /// <summary>
        /// Virtual so a subclass can serve other packages; here it yields the SQL Server and Oracle
        /// packages, in that order.
        /// </summary>
        public virtual IEnumerable<DataSourcePackageId> AppliesTo
        {
            get
            {
                yield return SageX3Packages.SageX3MsSqlServerPackageId;
                yield return SageX3Packages.SageX3OraclePackageId;
            }
        }

        public async IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary(IConfiguredDataSource resource,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // All connection rows are gathered first and then returned as a single table node.
            yield return new TableNode(await ToList(BuildConnectionSettingSummaries(resource), cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Rows from the metadata category come before those from the sql category. A subclass can
        /// override this to change the connection rows.
        /// </summary>
        protected virtual async IAsyncEnumerable<PropertyRowNode> BuildConnectionSettingSummaries(IConfiguredDataSource resource)
        {
            await foreach (var row in _dataSourceSettingsSummaryBuilder.BuildFromCategory("metadata", resource).ConfigureAwait(false))
            {
                yield return row;
            }

            await foreach (var row in _dataSourceSettingsSummaryBuilder.BuildFromCategory("sql", resource).ConfigureAwait(false))
            {
                yield return row;
            }
        }

        public async IAsyncEnumerable<ISummaryNode> BuildExtraSummary(IConfiguredDataSource resource,
            [EnumeratorCancellation] CancellationToken cancellationToken = default)
        {
            // Companies are yielded first as their own table, then the financial dimensions
            // category.
            var companies = await ToList(_dataSourceSettingsSummaryBuilder.BuildFromCategory("companies", resource, cancellationToken), cancellationToken)
                .ConfigureAwait(false);
            // The companies table is yielded even when its category has no rows.
            yield return new TableNode(companies);

            var dimensions = await GetSelectedDimensions(resource, cancellationToken).ConfigureAwait(false);
            // With at least one dimension, the heading holds a single row listing each dimension.
            // For example, code SAL named Sales becomes an item identified by SAL whose text is
            // Sales. With none, only the heading is shown.
            yield return dimensions.Any()
                ? new CategoryNode(SageX3SmartText.FinancialDimensions_Heading, new TableNode(new[]
                {
                    new PropertyRowNode(
                        SageX3SmartText.SelectedFinancialDimensions,
                        new ListNode(dimensions.Select(d => new IdentifiedNode(d.Code.Value, new StringNode(d.Name)))))
                }))
                : new CategoryNode(SageX3SmartText.FinancialDimensions_Heading);
        }

        /// <summary>The source's dimensions the data source recorded as enabled financial dimensions with a pipeline; none when the source can't be read.</summary>
        private async Task<IReadOnlyList<SageX3Dimension>> GetSelectedDimensions(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
        {
            try
            {
                // The recorded codes are those of financial dimensions that are enabled and have a
                // created pipeline.
                var recorded = dataSource.KnownSourceDimensions.SourceDimensions
                    .Where(d => d.DimensionType == SourceDimensionType.Financial && d.IsEnabled && d.CreatedPipeline != null)
                    .Select(d => new SageX3DimensionCode(d.Id))
                    .ToList();

                // Dimensions are kept in the order the source lists them, and a recorded code the
                // source no longer returns is left out. List.Contains compares codes with their
                // Equals.
                var dimensions = await _financialDimensionsProvider.GetDimensions(dataSource, cancellationToken).ConfigureAwait(false);
                return dimensions.Where(d => recorded.Contains(d.Code)).ToList();
            }
            catch
            {
                // Any exception, cancellation included, ends up here. An unreadable source then
                // shows the heading without dimensions instead of failing the summary.
                return new List<SageX3Dimension>();
            }
        }

        /// <summary>
        /// Drains the async sequence into a list, passing the token through WithCancellation.
        /// </summary>
        private static async Task<List<T>> ToList<T>(IAsyncEnumerable<T> items, CancellationToken cancellationToken)
        {
            var list = new List<T>();
            await foreach (var item in items.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                list.Add(item);
            }

            return list;
        }
    }
}
