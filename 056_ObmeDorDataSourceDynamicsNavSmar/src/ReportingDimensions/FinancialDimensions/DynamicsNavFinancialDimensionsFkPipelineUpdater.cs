/*
 * Decides whether a pipeline built from a financial dimension's entry table needs its dimension
 * foreign keys refreshed, and refreshes them. Both public entry points load every dimension table
 * mapping for the data source and take the first one whose dimension table or entry tables the
 * pipeline was created from. A pipeline qualifies only when such a mapping exists, the pipeline
 * was not built from that mapping's dimension table, and the model already holds at least one
 * pipeline for the dimension table. An update first lets the lookup updater reconfigure that
 * dimension table pipeline's columns when it asks to, then links the given pipeline to the
 * selected dimensions.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions.DimensionLookupPipeline;
using ObmeDor.DataSource.DynamicsNav.Smart.Metadata;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsNav.Smart.ReportingDimensions.FinancialDimensions;

public class DynamicsNavFinancialDimensionsFkPipelineUpdater
{
    private readonly IDimensionTableMappingsProvider _dimensionTableMappingsProvider;
    private readonly IModelPipelineSearch _modelPipelineSearch;
    private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;
    private readonly DynamicsNavDimensionLookupPipelineUpdater _dimensionLookupPipelineUpdater;
    private readonly DynamicsNavFinancialDimensionsRelationshipsUpdater _financialDimensionsRelationshipsUpdater;

    public DynamicsNavFinancialDimensionsFkPipelineUpdater(
        IDimensionTableMappingsProvider dimensionTableMappingsProvider,
        IModelPipelineSearch modelPipelineSearch,
        IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge,
        DynamicsNavDimensionLookupPipelineUpdater dimensionLookupPipelineUpdater,
        DynamicsNavFinancialDimensionsRelationshipsUpdater financialDimensionsRelationshipsUpdater)
    {
        _dimensionTableMappingsProvider = dimensionTableMappingsProvider;
        _modelPipelineSearch = modelPipelineSearch;
        _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
        _dimensionLookupPipelineUpdater = dimensionLookupPipelineUpdater;
        _financialDimensionsRelationshipsUpdater = financialDimensionsRelationshipsUpdater;
    }

    /// <summary>
    /// Mappings are loaded on every call and not kept between calls.
    /// </summary>
    public async Task<bool> ShouldUpdatePipeline(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        CancellationToken cancellationToken)
    {
        var mappings = await _dimensionTableMappingsProvider.GetAllMappings(dataSource, cancellationToken).ConfigureAwait(false);
        var mapping = GetMapping(pipeline, dataSource, mappings);
        return ShouldUpdatePipeline(pipeline, dataSource, mapping);
    }

    public async Task Update(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IDynamicsNavAppliedDimensionsProvider selectedDimensions,
        CancellationToken cancellationToken)
    {
        var mappings = await _dimensionTableMappingsProvider.GetAllMappings(dataSource, cancellationToken).ConfigureAwait(false);
        var mapping = GetMapping(pipeline, dataSource, mappings);

        // Update repeats the whole check, so calling it directly on a pipeline that does not
        // qualify changes nothing.
        if (!ShouldUpdatePipeline(pipeline, dataSource, mapping))
        {
            return;
        }

        await RunUpdate(pipeline, dataSource, selectedDimensions, mapping, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// NotNullWhen(true) tells callers the mapping is non-null whenever this returns true, which
    /// lets Update pass it on without another null check.
    /// </summary>
    private bool ShouldUpdatePipeline(IPipeline pipeline, IConfiguredDataSource dataSource, [NotNullWhen(true)] IDimensionTableMapping? mapping)
    {
        if (mapping == null)
        {
            return false;
        }

        // A pipeline built from the dimension table matches its mapping through the first check in
        // IsMappingForThisPipeline, so it is turned away here and only entry table pipelines go on
        // to be linked.
        if (IsCreatedFromPipeline(pipeline, dataSource, mapping.DimensionTable))
        {
            return false;
        }

        var existingModelPipelines = _modelPipelineSearch.FindExistingPipelines(
            dataSource,
            mapping.DimensionTable);
        return existingModelPipelines.Any();
    }

    private IDimensionTableMapping? GetMapping(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IEnumerable<IDimensionTableMapping> mappings)
    {
        // If no mapping matches, the result is null. If several match, only the first in the
        // provider's order is used.
        return mappings.FirstOrDefault(m => IsMappingForThisPipeline(pipeline, dataSource, m));
    }

    private bool IsMappingForThisPipeline(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IDimensionTableMapping mapping)
    {
        if (IsCreatedFromPipeline(pipeline, dataSource, mapping.DimensionTable))
        {
            return true;
        }

        // Match picks a branch by the mapping's kind. The individual branch tests its single entry
        // table. The nav6 branch tests the TableId of each entry. The nav7 branch tests each entry
        // directly as a table id.
        return mapping.Match(
            individual => IsCreatedFromPipeline(pipeline, dataSource, individual.EntryTable),
            nav6 => nav6.EntryTables.Any(t => IsCreatedFromPipeline(pipeline, dataSource, t.TableId)),
            nav7 => nav7.EntryTables.Any(t => IsCreatedFromPipeline(pipeline, dataSource, t)));
    }

    private bool IsCreatedFromPipeline(IPipeline pipeline, IConfiguredDataSource dataSource, Pelvazo.DataSource.Api.Common.Schema.VirtualTableId tableId)
    {
        return _pipelineCreatedFromTableJudge.IsCreatedFrom(pipeline, tableId, dataSource);
    }

    private async Task RunUpdate(
        IPipeline pipeline,
        IConfiguredDataSource dataSource,
        IDynamicsNavAppliedDimensionsProvider selectedDimensions,
        IDimensionTableMapping mapping,
        CancellationToken cancellationToken)
    {
        // The search runs again because the pipeline set can change between the check and this
        // call. If nothing is found, the method returns without touching the model.
        var existingModelPipelines = _modelPipelineSearch.FindExistingPipelines(
            dataSource,
            mapping.DimensionTable);
        // Only the first pipeline found for the dimension table has its columns reconfigured, even
        // when there are several.
        var dimensionTablePipeline = existingModelPipelines.FirstOrDefault();
        if (dimensionTablePipeline == null)
        {
            return;
        }

        var shouldUpdateDimensionTablePipeline = await
            _dimensionLookupPipelineUpdater.ShouldUpdatePipeline(dimensionTablePipeline, dataSource, selectedDimensions, cancellationToken).ConfigureAwait(false);
        if (shouldUpdateDimensionTablePipeline)
        {
            await _dimensionLookupPipelineUpdater.ConfigureDimensionColumns(dimensionTablePipeline, dataSource, selectedDimensions,
                cancellationToken).ConfigureAwait(false);
        }

        // Linking runs after the column step whether or not that step did anything.
        await _financialDimensionsRelationshipsUpdater.LinkToDimensions(pipeline, dataSource, selectedDimensions, mapping,
            cancellationToken).ConfigureAwait(false);
    }
}
