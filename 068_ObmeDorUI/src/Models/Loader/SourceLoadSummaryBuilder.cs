/*
 * Builds the source-load part of a pipeline summary as one table of property rows, but only for
 * the first two loader variants that Match handles; the other variants yield nothing. Build picks
 * the variant, and CreateDataSourceLoaderSourceLoadSummary wraps the rows in a single TableNode.
 * SourceLoadSettingsProperties starts with the load-type row, then appends rows from one of three
 * helpers chosen by load type. The helpers are iterators, so rows are built, and the load-type
 * switch is evaluated, only when the result is enumerated.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader;

[SingleInstance]
public class SourceLoadSummaryBuilder
{
    /// <summary>
    /// Match takes one function per loader variant, in a fixed order. The first two variants share
    /// the data-source summary, and the other four return empty arrays, so callers get an empty
    /// sequence rather than null.
    /// </summary>
    public IEnumerable<ISummaryNode> Build( IPipelineState state )
    {
        return state.Loader.Match( loader => CreateDataSourceLoaderSourceLoadSummary( loader ),
            loader => CreateDataSourceLoaderSourceLoadSummary( loader ), _ => [],
            _ => [], _ => [], _ => []);
    }

    private static IEnumerable<ISummaryNode> CreateDataSourceLoaderSourceLoadSummary( IFromDataSourceLoaderState loader )
    {
        // Yields exactly one table. Its rows, and any ArgumentOutOfRangeException for an unlisted
        // load type, appear only when the caller enumerates the result.
        yield return new TableNode( SourceLoadSettingsProperties( loader ) );
    }

    private static IEnumerable<ITableRowNode> SourceLoadSettingsProperties( IFromDataSourceLoaderState loader )
    {
        // The load-type row always comes first, so OneTime and FullRefresh still give a one-row
        // table.
        var rows = new List<ITableRowNode>
        {
            new PropertyRowNode( ModellerText.IncrementalSourceLoadType,
                new ValueNode( loader.SourceLoadType.GetLocalized() ) )
        };
        // AddRange below enumerates the chosen lazy sequence at once. An enum value not listed
        // here throws rather than giving a partial table.
        IEnumerable<ITableRowNode> settings = loader.SourceLoadType switch
        {
            SourceLoadType.Auto => AutoLoadSettingsSummary( loader.AutoLoadSettings ),
            SourceLoadType.Incremental => IncrementalLoadSettingsSummary( loader ),
            SourceLoadType.OneTime => [],
            SourceLoadType.Partitioned => PartitionedLoadSettingsSummary( loader.PartitionConfiguration ),
            SourceLoadType.FullRefresh => [],
            _ => throw new ArgumentOutOfRangeException( nameof(loader.SourceLoadType), loader.SourceLoadType, null )
        };
        rows.AddRange( settings );
        return rows;
    }

    /// <summary>
    /// Column rows appear only for non-empty names, while the deletes and active-range rows always
    /// appear. With both names empty this yields two rows, and with both set it yields four.
    /// </summary>
    private static IEnumerable<ITableRowNode> AutoLoadSettingsSummary( AutoLoadSettings? autoLoadSettings )
    {
        if( !String.IsNullOrEmpty( autoLoadSettings.CreatedDateColumnName ) )
        {
            yield return new PropertyRowNode( PipelineText.Label_CreatedDateColumn,
                new ValueNode( autoLoadSettings.CreatedDateColumnName ) );
        }

        if( !String.IsNullOrEmpty( autoLoadSettings.ModifiedDateColumnName ) )
        {
            yield return new PropertyRowNode( PipelineText.Label_ModifiedDateColumn,
                new ValueNode( autoLoadSettings.ModifiedDateColumnName ) );
        }

        yield return new PropertyRowNode( PipelineText.Label_HasDeletes,
            new BooleanNode( autoLoadSettings.HasDeletes ) );
        yield return new PropertyRowNode( PipelineText.Label_ActiveDataRange,
            new ValueNode( autoLoadSettings.ActiveDataRange.GetLocalized() ) );
    }

    /// <summary>
    /// Rows come in this order: the override flag; the three timestamp rows, only when override is
    /// on and both nested settings exist; capture-deletes for the first Match variant; then the
    /// bulk partition rows. An overriding loader of that variant, with first-load partitioning off
    /// and a Month period, gives 1 + 3 + 1 + 1 = 6 rows.
    /// </summary>
    private static IEnumerable<ITableRowNode> IncrementalLoadSettingsSummary( IFromDataSourceLoaderState loader )
    {
        yield return new PropertyRowNode( PipelineText.Loader_OverrideDataSourceIncrementalSettings,
            new BooleanNode( loader.OverrideSourceIncrementalSettings ) );
        if( loader?.OverrideSourceIncrementalSettings == true )
        {
            var settings = loader.ConfiguredSourceIncrementalSettings;
            if( settings is not null )
            {
                var setting = settings.IncrementalLoadSettings;
                if( setting is not null )
                {
                    yield return new PropertyRowNode( ModellerText.TimestampIncrementalLoadSettings_ColumnName,
                        new ValueNode( setting.ColumnName ) );
                    yield return new PropertyRowNode( ModellerText.TimestampIncrementalLoadSettings_ComparisonOperator,
                        new ValueNode( setting.ComparisonOperator.GetLocalized() ) );
                    yield return new PropertyRowNode( ModellerText.TimestampIncrementalLoadSettings_LastValueExpression,
                        new StringNode( setting.LastValueExpression ) );
                }
            }
        }

        // The second variant maps to null, and the check below keeps that from becoming a row.
        var propertyRowNode = loader.Match( dataSourceTableLoader => new PropertyRowNode(
            PipelineText.Loader_CaptureSourceDeletes, new BooleanNode( dataSourceTableLoader.CaptureSourceDeletes ) ),
            _ => null );
        if( propertyRowNode != null )
        {
            yield return propertyRowNode;
        }
        foreach( var incrementalPartitionSummary in BulkIncrementalPartitionSummary( loader
                    .BulkIncrementalPartitionConfiguration ) )
        {
            yield return incrementalPartitionSummary;
        }
    }

    /// <summary>
    /// The column and period rows follow Enabled, but the start-of-year row depends only on
    /// PartitionPeriod, so a Year period adds it even when Enabled is false.
    /// </summary>
    private static IEnumerable<ITableRowNode> BulkIncrementalPartitionSummary(BulkIncrementalPartitionConfiguration bulkIncrementalPartition)
    {
        yield return new PropertyRowNode( PipelineText.Loader_PartitionFirstLoad,
            new BooleanNode( bulkIncrementalPartition.Enabled ) );
        if( bulkIncrementalPartition.Enabled )
        {
            yield return new PropertyRowNode( ModellerText.PartitionConfiguration_PartitionColumn,
                new ValueNode( bulkIncrementalPartition.PartitionColumnName ) );
            yield return new PropertyRowNode( ModellerText.PartitionConfiguration_PartitionPeriod,
                new ValueNode( bulkIncrementalPartition.PartitionPeriod.GetLocalized() ) );
        }

        if( bulkIncrementalPartition.PartitionPeriod == PartitionPeriod.Year )
        {
            yield return new PropertyRowNode( ModellerText.PartitionConfiguration_StartOfYear,
                new ValueNode( bulkIncrementalPartition.StartOfYear.GetLocalized() ) );
        }
    }

    /// <summary>
    /// Always yields four rows, plus a fifth start-of-year row when the period is Year. Size and
    /// active partitions use their default ToString text.
    /// </summary>
    private static IEnumerable<ITableRowNode> PartitionedLoadSettingsSummary( PartitionConfiguration? partitionConfiguration )
    {
        yield return new PropertyRowNode( ModellerText.PartitionConfiguration_PartitionColumn,
            new ValueNode( partitionConfiguration.PartitionColumnName ) );
        yield return new PropertyRowNode( ModellerText.PartitionConfiguration_PartitionPeriod,
            new ValueNode( partitionConfiguration.PartitionPeriod.GetLocalized() ) );
        yield return new PropertyRowNode( ModellerText.PartitionConfiguration_PartitionSize,
            new ValueNode( partitionConfiguration.PartitionSize.ToString() ) );
        yield return new PropertyRowNode( ModellerText.PartitionConfiguration_ActivePartitions,
            new ValueNode( partitionConfiguration.ActivePartitions.ToString() ) );
        if( partitionConfiguration.PartitionPeriod == PartitionPeriod.Year )
        {
            yield return new PropertyRowNode( ModellerText.PartitionConfiguration_StartOfYear,
                new ValueNode( partitionConfiguration.StartOfYear.GetLocalized() ) );
        }
    }
}
