/*
 * Turns a configured data source's setting metadata into labelled summary rows for display.
 * Metadata is fetched by package id. Settings come either from the basic groups (all of them, or
 * one category) or from the advanced list, and are sorted by row and then column. Settings whose
 * disabled condition holds are dropped. Each remaining setting gets a summary node from the
 * injected builder and a label from the content-culture text collection, and becomes a property
 * row; the connection-info summary wraps all basic rows in a single table.
 */
using ObmeDor.ModelUpdating;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Cultures;
using Pelvazo.Collections;
using ObmeDor.Core.DataSources.Localization;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.DataSourceMetadata;
using ObmeDor.UICore;
using Pelvazo.Utilities;
using Pelvazo.Web.Core.Models;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models;

public class MetadataBasedConnectionSummaryDetailsBuilder(
    ILatestDataSourceMetadataProvider metadataProvider,
    ICultureProvider cultureProvider,
    IDataSourceConditionSatisfiedJudge dataSourceConditionSatisfiedJudge,
    IDataSourceSettingSummaryBuilder settingSummaryBuilder,
    ILatestDataSourceTextCollectionProvider dataSourceTextCollectionProvider) : IDataSourceConnectionSummaryDetailsBuilder, IDataSourceSettingsSummaryBuilder, IDataSourceAdvancedSettingsSummaryBuilder {

    public async IAsyncEnumerable<ISummaryNode> BuildConnectionInfoSummary( 
        IConfiguredDataSource dataSource, [EnumeratorCancellation] CancellationToken cancellationToken = default ) {
        
        // Passing null as the category selects every basic setting group rather than filtering to
        // one.
        var settingNodes = await GetBasicSettingNodes(dataSource, null, cancellationToken).ConfigureAwait(false);
        var tableNode = new TableNode(settingNodes.Select(CreateRow));
        // Exactly one node is yielded: a table holding a row for every enabled basic setting.
        yield return tableNode;
    }

    public async IAsyncEnumerable<PropertyRowNode> BuildAdvancedSettingsSummary(
        IConfiguredDataSource dataSource, 
        [EnumeratorCancellation] CancellationToken cancellationToken = default) {
        
        // Advanced settings have no category filter, so every advanced setting is considered.
        var settingNodes = await GetAdvancedSettingNodes(dataSource, cancellationToken).ConfigureAwait(false);

        foreach (var settingNode in settingNodes) {
            yield return CreateRow(settingNode);
        }
    }

    public async IAsyncEnumerable<PropertyRowNode> BuildFromCategory(
        string category, 
        IConfiguredDataSource dataSource, 
        [EnumeratorCancellation] CancellationToken cancellationToken = default) {
        
        // The category must equal a group's Category exactly; if no group matches, nothing is
        // yielded.
        var settingNodes = await GetBasicSettingNodes(dataSource, category, cancellationToken).ConfigureAwait(false);

        foreach (var settingNode in settingNodes) {
            yield return CreateRow(settingNode);
        }
    }

    private async Task<IEnumerable<SettingNode>> GetBasicSettingNodes(IConfiguredDataSource dataSource, string summaryGroup, CancellationToken cancellationToken) {

        var settings = await GetBasicSettings(dataSource, summaryGroup, cancellationToken).ConfigureAwait(false);

        return CreateSettingNodes(settings, dataSource);
    }

    private async Task<IEnumerable<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadata>> GetBasicSettings(IConfiguredDataSource dataSource, string summaryGroup, CancellationToken cancellationToken) {
        
        var metadata = await GetMetadata(dataSource, cancellationToken).ConfigureAwait(false);
        
        // Sorting happens inside each group before flattening, so group order is kept. For
        // example, a group with settings at (row 2, col 1) and (row 1, col 3) yields the row-1
        // setting first, then the next group's settings follow.
        var settings = metadata
            .SettingMetadataDefinitions
            .BasicSettingMetadataGroups
            .Where(g => summaryGroup == null || g.Category == summaryGroup)
            .Select(g => g.Settings)
            .SelectMany(OrderSettings);

        return settings;
    }

    private async Task<IEnumerable<SettingNode>> GetAdvancedSettingNodes(IConfiguredDataSource dataSource, CancellationToken cancellationToken) {
        
        var metadata = await GetMetadata(dataSource, cancellationToken).ConfigureAwait(false);

        // Advanced settings are sorted as one flat list, since they have no groups.
        var settings = OrderSettings(metadata.SettingMetadataDefinitions.AdvancedSettingsMetadata);

        return CreateSettingNodes(settings, dataSource);
    }

    private async Task<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceMetadataModel> GetMetadata(IConfiguredDataSource dataSource, CancellationToken cancellationToken) {
        // Metadata is keyed only by PackageId, so data sources built from the same package share
        // the same setting definitions.
        var metadata = await metadataProvider.GetMetadataAsync(dataSource.PackageId, cancellationToken).ConfigureAwait(false);
        return metadata;
    }

    private static PropertyRowNode CreateRow(SettingNode settingNode) {
        return new PropertyRowNode(settingNode.Label, [settingNode.SummaryNode]);
    }

    /// <summary>
    /// Pairs a localized label with its rendered value until it is turned into a PropertyRowNode.
    /// </summary>
    private record SettingNode(string Label, ISummaryNode SummaryNode);
    
    private IEnumerable<SettingNode> CreateSettingNodes(
        IEnumerable<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadata> settings, 
        IConfiguredDataSource dataSource
    ) {
        // True when a gateway id is present and false otherwise; this flag is fed into the
        // disabled-condition check.
        var hasGateway = dataSource.DataGatewayId.Select(_ => true).Or(false);

        // The text collection is fetched eagerly through a blocking call when this method runs,
        // before any setting is enumerated.
        var textCollection = dataSourceTextCollectionProvider
            .BlockAndGetTextCollectionProvider(dataSource.PackageId)
            .TextCollection(cultureProvider.ContentCulture);

        // The query is lazy: the disabled check and node building run only when callers enumerate
        // it. A setting is excluded when its DisabledCondition is satisfied against the current
        // settings, stored file and gateway flag; NotNull removes entries that came out null.
        return settings
            .Where(settingMetadata => !dataSourceConditionSatisfiedJudge.Satisfies(
                settingMetadata.DisabledCondition,
                dataSource.Settings,
                dataSource.StoredFile,
                hasGateway))
            .Select(s => 
                CreateSummaryNodeForSetting(dataSource, s).Safe(n =>
                    new SettingNode(textCollection.Get(s.LabelKey), n)))
            .NotNull();
    }

    private static IEnumerable<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadata> OrderSettings(IEnumerable<Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadata> settings) {
        // OrderBy is stable, so settings sharing a row and column keep their metadata order.
        return settings.OrderBy(n => n.Row).ThenBy(n => n.Column);
    }

    private ISummaryNode CreateSummaryNodeForSetting(
        IConfiguredDataSource dataSource, 
        Pelvazo.DataSource.Api.Metadata.Model.IDataSourceSettingMetadata settingMetadata) {
        
        var summaryNode = settingSummaryBuilder.Build(settingMetadata, dataSource);
        return summaryNode;
    }
}
