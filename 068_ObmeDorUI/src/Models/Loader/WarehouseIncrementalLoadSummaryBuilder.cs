/*
 * Builds the warehouse incremental-load part of a pipeline summary as a single table. The table
 * holds two rows taken from the pipeline state itself, followed by rows from a per-loader helper
 * chosen by Match. The data-source helper emits the incremental types only when its override flag
 * is set, while the other four helpers always emit the default and quick incremental type rows.
 * Build is an iterator, so no state is read until the result is enumerated.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Localization;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Source;
using ObmeDor.Core.IncrementalLoad;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.UI.Localization;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace ObmeDor.UI.Models.Loader;

[SingleInstance]
public class WarehouseIncrementalLoadSummaryBuilder
{
    public IEnumerable<ISummaryNode> Build( IPipelineState state )
    {
        // Both flags are cast to bool, and these two rows lead the table for every loader variant.
        List<ITableRowNode> rows =
        [
            new PropertyRowNode( PipelineText.PerformWarehouseIncrementalLoad, new BooleanNode(
                ( bool )state.PerformWarehouseIncrementalLoad ) ),
            new PropertyRowNode( PipelineText.ContextEditor_Database_ShouldMaterialize_SynchronizeDeletes,
                new BooleanNode( ( bool )state.SynchronizeDeletes ) )
        ];
        // Match gets one function per variant, in order, and the first two share the data-source
        // helper. AddRange enumerates the chosen helper's lazy sequence at once.
        rows.AddRange( state.Loader.Match( loader => FromDataSourceLoaderWarehouseIncrementalLoad( loader ),
            loader => FromDataSourceLoaderWarehouseIncrementalLoad( loader ),
            loader => FromDateSettingsLoaderWarehouseIncrementalLoad( loader ),
            loader => FromDataEntryLoaderWarehouseIncrementalLoad( loader ),
            loader => FromPipelineLoaderWarehouseIncrementalLoad( loader ),
            loader => FromWarehouseQueryLoaderWarehouseIncrementalLoad( loader ) ) );
        yield return new TableNode( rows.ToArray() );
    }

    /// <summary>
    /// Yields one row when override is off and three when it is on. The configured settings are
    /// read only on the override path.
    /// </summary>
    private static IEnumerable<ITableRowNode> FromDataSourceLoaderWarehouseIncrementalLoad(
        IFromDataSourceLoaderState loader )
    {
        yield return new PropertyRowNode( PipelineText.Loader_OverrideDataSourceIncrementalSettings,
            new BooleanNode( loader.OverrideWarehouseIncrementalSettings ) );
        if( loader.OverrideWarehouseIncrementalSettings )
        {
            ConfiguredWarehouseAndCubeIncrementalSettings settings = loader.ConfiguredWarehouseIncrementalSettings;
            yield return new PropertyRowNode( ModellerText.IncrementalLoad_DefaultIncrementalType,
                new ValueNode( settings.DefaultIncrementalType.GetLocalized() ) );
            yield return new PropertyRowNode( ModellerText.IncrementalLoad_QuickIncrementalType,
                new ValueNode( settings.QuickIncrementalType.GetLocalized() ) );
        }
    }

    /// <summary>
    /// This helper and the next three yield the same two rows from their own loader type. They
    /// differ only in parameter type, which matches the third to sixth Match branches.
    /// </summary>
    private static IEnumerable<ITableRowNode> FromDateSettingsLoaderWarehouseIncrementalLoad(
        IFromDateSettingsLoaderState loader )
    {
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_DefaultIncrementalType,
            new ValueNode( loader.DefaultIncrementalType.GetLocalized() ) );
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_QuickIncrementalType,
            new ValueNode( loader.QuickIncrementalType.GetLocalized() ) );
    }

    private static IEnumerable<ITableRowNode> FromDataEntryLoaderWarehouseIncrementalLoad(
        FromDataEntryLoaderState loader )
    {
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_DefaultIncrementalType,
            new ValueNode( loader.DefaultIncrementalType.GetLocalized() ) );
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_QuickIncrementalType,
            new ValueNode( loader.QuickIncrementalType.GetLocalized() ) );
    }

    private static IEnumerable<ITableRowNode> FromPipelineLoaderWarehouseIncrementalLoad(
        IFromPipelineLoaderState loader )
    {
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_DefaultIncrementalType,
            new ValueNode( loader.DefaultIncrementalType.GetLocalized() ) );
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_QuickIncrementalType,
            new ValueNode( loader.QuickIncrementalType.GetLocalized() ) );
    }

    private static IEnumerable<ITableRowNode> FromWarehouseQueryLoaderWarehouseIncrementalLoad(
        IFromWarehouseQueryLoaderState loader )
    {
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_DefaultIncrementalType,
            new ValueNode( loader.DefaultIncrementalType.GetLocalized() ) );
        yield return new PropertyRowNode( ModellerText.IncrementalLoad_QuickIncrementalType,
            new ValueNode( loader.QuickIncrementalType.GetLocalized() ) );
    }
}
