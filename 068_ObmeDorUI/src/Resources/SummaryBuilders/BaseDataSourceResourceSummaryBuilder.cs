/*
 * Builds the summary tree for a data source resource. BuildAsync reads identity fields from the
 * item and wraps a node sequence in a DataSourceResourceNode. That sequence is the design notes,
 * then the resource-specific rows from the derived builder, then a common section. The common
 * section is produced lazily by CommonSummary. The setting categories and the summary context are
 * fetched once per summary and shared by the connection details, advanced and additional settings
 * sections, so those sections render against the same package categories and culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Helper;
using ObmeDor.UI.Localization;
using ObmeDor.UI.Models.DataSource;
using ObmeDor.UI.Models.Shared;
using Pelvazo.Text;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Resources.SummaryBuilders;

/// <summary>
/// Summary builder for all data source resources.
/// </summary>
/// <typeparam name="T">The type of the data source resource.</typeparam>
public abstract class BaseDataSourceResourceSummaryBuilder<T> : AsyncResourceSummaryBuilder<T>
    where T : ModellerResource<IDataSourceState>, IDataSourceResource
{
    private readonly IDataSourcePropertiesSummaryBuilder dataSourcePropertiesSummaryBuilder;
    private readonly IUserParameterProviderSummaryBuilder userParameterSummaryBuilder;
    private readonly IDataSourceSettingSummaryBuilder settingSummaryBuilder;
    /// <summary>
    /// When this gives no categories (null), connection details fall back to one flat table and no
    /// additional settings are emitted.
    /// </summary>
    private readonly IDataSourceSettingCategoriesProvider dataSourceSettingCategoriesProvider;
    private readonly IResourceIconProvider iconProvider;
    private readonly ICultureProvider cultureProvider;
    /// <summary>
    /// Creates the context that every setting summary call reads; it is built once per summary in
    /// CommonSummary, using the content culture.
    /// </summary>
    private readonly IDataSourceSummaryContextProvider contextProvider;
    /// <summary>
    /// Consulted only when no gateway is assigned, to decide whether an explicit "none" gateway
    /// entry is shown.
    /// </summary>
    private readonly IDataSourceSupportsDataGatewaysJudge supportsDataGateways;
    private readonly IDataGatewayRepository gatewayRepository;
    /// <summary>
    /// Supplies the organization id that scopes the gateway lookup, so the name is resolved within
    /// the resource's organization.
    /// </summary>
    private readonly IResourceOrganizationResolver organizationResolver;

    protected BaseDataSourceResourceSummaryBuilder(
        IDataSourcePropertiesSummaryBuilder dataSourcePropertiesSummaryBuilder,
        IUserParameterProviderSummaryBuilder userParameterSummaryBuilder,
        IDataSourceSettingSummaryBuilder settingSummaryBuilder,
        IDataSourceSettingCategoriesProvider dataSourceSettingCategoriesProvider,
        IResourceIconProvider iconProvider,
        ICultureProvider cultureProvider,
        IDataSourceSummaryContextProvider contextProvider,
        IDataSourceSupportsDataGatewaysJudge supportsDataGateways,
        IDataGatewayRepository gatewayRepository,
        IResourceOrganizationResolver organizationResolver)
    {
        this.dataSourcePropertiesSummaryBuilder = dataSourcePropertiesSummaryBuilder;
        this.userParameterSummaryBuilder = userParameterSummaryBuilder;
        this.settingSummaryBuilder = settingSummaryBuilder;
        this.dataSourceSettingCategoriesProvider = dataSourceSettingCategoriesProvider;
        this.iconProvider = iconProvider;
        this.cultureProvider = cultureProvider;
        this.contextProvider = contextProvider;
        this.supportsDataGateways = supportsDataGateways;
        this.gatewayRepository = gatewayRepository;
        this.organizationResolver = organizationResolver;
    }

    /// <summary>
    /// Builds the resource summary asynchronously.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <param name="resourceProvider">The resource provider.</param>
    /// <param name="cancellationToken">The cancellation token.</param>
    /// <returns>
    /// The summary of a <see cref="Resource" />.
    /// </returns>
    protected override async Task<IResourceNode> BuildAsync(
        T item,
        ISummaryResourceProvider resourceProvider,
        CancellationToken cancellationToken)
    {
        // The same icon URL is passed to the node as its additional resource icon.
        var iconUrl = iconProvider.GetIconUrl(item.Properties);
        var resourceProperties = item.Properties.ExtendedProperties.OfTypeOrDefault<DataSourceResourceProperties>();
        var dataSourceId = resourceProperties.DataSourceId;
        var resourceName = item.Name.DefaultCultureValue;
        var packageId = resourceProperties.PackageId;
        var resourceDescription = item.Description.DefaultCultureValue;
        var additionalResourceIconUrl = iconUrl;
        // Despite the name, this holds the whole ordered node list, not only the design notes; the
        // async sequence is fully materialized here so the node receives a fixed array.
        var designNotes = await ResourceSummary(item, resourceProvider)
            .ToArrayAsync(cancellationToken)
            .ConfigureAwait(false);

        return new DataSourceResourceNode(
            dataSourceId,
            resourceName,
            packageId,
            resourceDescription,
            additionalResourceIconUrl,
            designNotes);
    }

    private IAsyncEnumerable<ISummaryNode> ResourceSummary(
        T item,
        ISummaryResourceProvider resourceProvider)
    {
        // Order matters for display: design notes first, then the derived builder's rows, both
        // synchronous, then the async common section appended last. The token given to
        // ToArrayAsync reaches CommonSummary through its EnumeratorCancellation parameter.
        return
            item.DesignNotes()
                .Concat(ResourcePropertiesSummary(item))
                .ToAsyncEnumerable()
                .Concat(CommonSummary(item, resourceProvider));
    }

    /// <summary>
    /// Resource specific summary
    /// </summary>
    protected abstract IEnumerable<ISummaryNode> ResourcePropertiesSummary(T item);

    private async IAsyncEnumerable<ISummaryNode> CommonSummary(
        IDataSourceResource dataSource,
        ISummaryResourceProvider resourceProvider,
        [EnumeratorCancellation] CancellationToken cancellationToken = default)
    {
        // Looked up by package id and shared by both the connection details and the additional
        // settings sections below.
        var categories =
            dataSourceSettingCategoriesProvider.GetCategories(
                dataSource.Data.PackageId);

        ISummaryNode? summaryNode = null;

        // Awaited before the first node is yielded, so nothing is emitted until the context
        // exists.
        var context =
            await contextProvider.CreateSummaryContext(
                    dataSource,
                    resourceProvider,
                    cultureProvider.ContentCulture,
                    cancellationToken)
                .ConfigureAwait(false);

        // The connection details category is always emitted, even when it ends up holding only the
        // architecture row.
        summaryNode =
            new CategoryNode(
                DataSourceText.ConnectionDetails,
                ConnectionDetailsSummary(dataSource, categories, context, cancellationToken));

        yield return summaryNode;

        foreach (var summary in
                 dataSourcePropertiesSummaryBuilder.Build(
                     dataSource.Data))
        {
            summaryNode = summary;
            yield return summaryNode;
        }

        // The rows are materialized with ToArray so Category can test for emptiness; an empty
        // result yields nothing, so no empty Advanced Settings header appears.
        foreach (var summary in
                 Category(
                     DataSourceText.Header_AdvancedSettings,
                     settingSummaryBuilder.AdvancedSettingSummary(context).ToArray()))
        {
            summaryNode = summary;
            yield return summaryNode;
        }

        foreach (var summary in
                 userParameterSummaryBuilder.Build(dataSource.Data))
        {
            summaryNode = summary;
            yield return summaryNode;
        }

        // Same pattern as advanced settings: the Additional Sources category only appears when the
        // data source has a code or at least one sub-resource.
        foreach (var summary in
                 Category(
                     DataSourceText.Header_AdditionalSources,
                     MultipleDataSource(dataSource, resourceProvider).ToArray()))
        {
            summaryNode = summary;
            yield return summaryNode;
        }

        foreach (var summary in
                 AdditionalSettingsSummary(categories, context))
        {
            summaryNode = summary;
            yield return summaryNode;
        }
    }

    private IEnumerable<ISummaryNode> ConnectionDetailsSummary(
        IDataSourceResource dataSource,
        IDataSourceSettingCategories? categories,
        DataSourceSummaryContext context,
        CancellationToken cancellationToken)
    {
        // This row is present in both layouts below.
        var architectureSummary = new PropertyRowNode(
            DataSourceText.ProcessorArchitecture,
            new ValueNode(dataSource.Data.ProcessorArchitecture.GetLocalized()));

        // Maps the nullable gateway node into a Maybe that holds zero or one row, so it can be
        // appended or turned into its own table without a null check.
        var dataGatewaySummary =
            DataGatewaySummary(dataSource, context, cancellationToken).Maybe(
                summary => new PropertyRowNode(
                    DataSourceText.DataGateway,
                    summary));

        // Without categories, everything goes into one table: the gateway row if any, the
        // architecture row, then the basic setting rows.
        if (categories == null)
        {
            var basicSummary =
                settingSummaryBuilder.BasicSettingSummary(context);

            return
            [
                new TableNode(
                    dataGatewaySummary
                        .Append(architectureSummary)
                        .Concat<ITableRowNode>(basicSummary))
            ];
        }

        // With categories, the gateway and architecture rows each get their own table. Connection
        // setting categories are grouped by caption, so categories sharing a caption merge into
        // one table. For example, captions "A", "A", null give a CategoryNode "A" holding the rows
        // of both categories plus an uncaptioned table, in order of first appearance.
        return
            dataGatewaySummary.Select(r => new TableNode(r))
                .Append(
                    new TableNode(
                        architectureSummary))
                .Concat<ISummaryNode>(
                    categories.ConnectionSettings
                        .GroupBy(
                            c => c.Caption,
                            c => settingSummaryBuilder.BuildFromCategory(context, c.Category))
                        .Select(ExtractCategory));
    }

    /// <summary>
    /// A null caption key yields a bare table; any other key wraps the flattened rows of the
    /// group's categories in a titled category.
    /// </summary>
    private static ISummaryNode ExtractCategory(
        IGrouping<string?, IEnumerable<ITableRowNode>> grouping)
    {
        return grouping.Key != null
                   ? new CategoryNode(
                       grouping.Key,
                       new TableNode(grouping.Flatten()))
                   : (ISummaryNode)new TableNode(grouping.Flatten());
    }

    private ISummaryNode? DataGatewaySummary(
        IDataSourceResource dataSource,
        DataSourceSummaryContext context,
        CancellationToken cancellationToken)
    {
        // The gateway id travels as the value string under the key "dataGateway", with the display
        // name as caption.
        ValueNode Gateway(Guid id, string caption) =>
            new(id.ToString())
            {
                Key = "dataGateway",
                Caption = caption
            };

        // An assigned gateway is named from the repository; if the lookup returns nothing, the
        // name stored on the data source is used instead.
        if (dataSource.Data.DataGatewayId.OrNull() is { } gatewayId)
        {
            var organizationId = organizationResolver.OrganizationId(dataSource.Properties);
            var name = gatewayRepository.Get(
                           gatewayId,
                           organizationId,
                           cancellationToken)?.Name ??
                       dataSource.Data.DataGatewayName;

            return Gateway((Guid)gatewayId, name);
        }

        // With no gateway assigned, a data source that can use gateways shows an empty-GUID "none"
        // entry, so the absence of a gateway is visible; otherwise no gateway row is produced.
        if (supportsDataGateways.SupportsDataGateways(context.Metadata, dataSource.Data.Settings, dataSource.StoredFile))
        {
            return Gateway(Guid.Empty, DataSourceText.DataGateway_None);
        }

        return null;
    }

    private static IEnumerable<ITableRowNode> MultipleDataSource(
        IDataSourceResource dataSource,
        ISummaryResourceProvider resourceProvider)
    {
        // The code row appears only when the code has content.
        if (dataSource.Data.Code.Value.IsNotEmpty())
        {
            yield return new PropertyRowNode(
                DataSourceText.Code,
                new StringNode((string)dataSource.Data.Code));
        }

        // Sub-resources are fetched as the same resource type T, and are listed only when there is
        // at least one.
        var additionalDataSources =
            resourceProvider
                .GetSubResources<T>(dataSource.Id);

        if (additionalDataSources.Any())
        {
            // Entries are sorted by their default-culture name before being listed.
            ISummaryNode nameSummary =
                new ListNode(
                    additionalDataSources
                        .Select(
                            d =>
                                new DomainObjectNameNode(
                                    d.Data.Id,
                                    d.Name.DefaultCultureValue))
                        .OrderBy(
                            d =>
                                d.Name),
                    false);

            yield return new PropertyRowNode(
                DataSourceText.AdditionalDataSources,
                nameSummary);
        }
    }

    private IEnumerable<ISummaryNode> AdditionalSettingsSummary(
        IDataSourceSettingCategories? categories,
        DataSourceSummaryContext context)
    {
        // A null categories object produces no nodes.
        foreach (var category in
                 categories?.AdditionalSettings ?? [])
        {
            // Unlike connection settings, these are not grouped by caption, so two categories with
            // the same caption produce two separate nodes.
            var summary = new TableNode(settingSummaryBuilder.BuildFromCategory(context, category.Category));

            // A captioned category is wrapped in a titled CategoryNode; an uncaptioned one is
            // emitted as its bare table.
            ISummaryNode node = category.Caption switch
                                {
                                    null => summary,
                                    _ => new CategoryNode(category.Caption!, summary)
                                };

            yield return node;
        }
    }

    private static Maybe<CategoryNode> Category(
        string caption,
        IReadOnlyList<ITableRowNode> summary)
    {
        // Returns an empty Maybe for no rows, so callers iterating it emit nothing rather than an
        // empty category.
        return summary.Any()
                   ? new CategoryNode(caption, new TableNode(summary))
                   : default;
    }
}
