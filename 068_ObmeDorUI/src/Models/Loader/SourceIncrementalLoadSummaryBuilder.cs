/*
 * Turns a pipeline's loader state into summary nodes describing its source incremental load
 * settings. Only the first two loader kinds, both handled as IFromDataSourceLoaderState, produce
 * output, as a single table; every other loader yields nothing. Rows are produced lazily by
 * iterators, so the loader is read when the table's rows are enumerated.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.Source;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Loader;

[SingleInstance]
public class SourceIncrementalLoadSummaryBuilder
{
    /// <summary>
    /// Match takes one handler per loader kind in order; the first two share one method and the
    /// remaining four return an empty sequence.
    /// </summary>
    public IEnumerable<ISummaryNode> Build(IPipelineState state)
        => state.Loader.Match<IEnumerable<ISummaryNode>>(
            FromDataSourceLoaderSourceIncrementalLoad,
            FromDataSourceLoaderSourceIncrementalLoad,
            loaderState => [],
            loaderState => [],
            loaderState => [],
            loaderState => []);

    private static IEnumerable<ISummaryNode> FromDataSourceLoaderSourceIncrementalLoad(IFromDataSourceLoaderState loader)
    {
        yield return new TableNode(SourceIncrementalSettingsProperties(loader));
    }

    /// <summary>
    /// Row order: load type, override flag, optional timestamp settings, then partition rows; with
    /// override off and partitioning disabled this gives exactly three rows.
    /// </summary>
    private static IEnumerable<ITableRowNode> SourceIncrementalSettingsProperties(IFromDataSourceLoaderState loader)
    {
        yield return new PropertyRowNode(ModellerText.IncrementalSourceLoadType,
            new ValueNode(loader.SourceLoadType.GetLocalized()));

        yield return new PropertyRowNode(PipelineText.Loader_OverrideDataSourceIncrementalSettings, new BooleanNode(loader.OverrideSourceIncrementalSettings));

        // Timestamp rows appear only when override is on, configured settings exist and their
        // IncrementalLoadSettings is non-null; otherwise they are silently omitted.
        if (loader is { OverrideSourceIncrementalSettings: true, ConfiguredSourceIncrementalSettings: not null and var sourceIncrementalSettings })
        {
            if (sourceIncrementalSettings.IncrementalLoadSettings is { } settings)
            {
                yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_ColumnName, new ValueNode(settings.ColumnName));
                yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_ComparisonOperator, new ValueNode(settings.ComparisonOperator.GetLocalized()));
                yield return new PropertyRowNode(ModellerText.TimestampIncrementalLoadSettings_LastValueExpression, new StringNode(settings.LastValueExpression));
            }
        }

        foreach (var row in SourcePartitionIncrementalLoadSummary(loader.BulkIncrementalPartitionConfiguration))
        {
            yield return row;
        }
    }

    private static IEnumerable<ITableRowNode> SourcePartitionIncrementalLoadSummary(BulkIncrementalPartitionConfiguration bulkIncrementalPartition)
    {
        // The enabled flag row is always emitted; column and period rows follow only when
        // partitioning is enabled.
        yield return new PropertyRowNode(PipelineText.Loader_PartitionFirstLoad, new BooleanNode(bulkIncrementalPartition.Enabled));

        if (bulkIncrementalPartition.Enabled)
        {
            yield return new PropertyRowNode(ModellerText.PartitionConfiguration_PartitionColumn, new ValueNode(bulkIncrementalPartition.PartitionColumnName));
            yield return new PropertyRowNode(ModellerText.PartitionConfiguration_PartitionPeriod, new ValueNode(bulkIncrementalPartition.PartitionPeriod.GetLocalized()));
        }
    }
}
