/*
 * Decides whether previews of pipelines and data scripts are stale. A pipeline is stale when its
 * own warehouse object is stale. It is also stale when that holds for any pipeline changed by a
 * script that also changes it. A script is stale when any pipeline it modifies or any script it
 * depends on is stale. Warehouse checks go to a state manager chosen by the pipeline's derived
 * materialization mode. Two dictionaries cache results for the life of this instance, so each
 * pipeline's warehouse state is queried at most once.
 */
namespace ObmeDor.Core.DomainModel.Preview
{
  using ObmeDor.Core.IncrementalLoad;
  using ObmeDor.Core.DomainModel.Pipelines;
  using ObmeDor.Core.DomainModel.Pipelines.Jobs;
  using ObmeDor.Core.DomainModel.Processing;
  using ObmeDor.Core.DomainModel.Processing.Scripts;

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;

  internal class WarehousePreviewStateLookup : IWarehousePreviewStateLookup
  {

    private readonly IWarehouseOperationContext _warehouseOperationContext;

    private readonly IScriptsModifyingPipelinesLookup _scriptsModifyingPipelinesLookup;

    private readonly IWarehousePreviewStateManagerFactory _warehousePreviewStateManagerFactory;

    private readonly IWarehouseOperationWithDependenciesFactory _warehouseOperationWithDependenciesFactory;

    /// <summary>
    /// Caches the combined result for pipelines whose own warehouse object was not stale.
    /// </summary>
    private readonly Dictionary<IPipeline, bool> _pipelineStaleLookup;

    /// <summary>
    /// Caches each pipeline's own warehouse check, so repeated questions reuse the first answer.
    /// </summary>
    private readonly Dictionary<IPipeline, bool> _warehouseTableStaleLookup;

    public WarehousePreviewStateLookup(
      IWarehouseOperationContext warehouseOperationContext,
      IScriptsModifyingPipelinesLookup scriptsModifyingPipelinesLookup,
      IWarehousePreviewStateManagerFactory warehousePreviewStateManagerFactory,
      IWarehouseOperationWithDependenciesFactory warehouseOperationWithDependenciesFactory)
    {
      _warehouseOperationContext = warehouseOperationContext;
      _scriptsModifyingPipelinesLookup = scriptsModifyingPipelinesLookup;
      _warehousePreviewStateManagerFactory = warehousePreviewStateManagerFactory;
      _warehouseOperationWithDependenciesFactory = warehouseOperationWithDependenciesFactory;
      _pipelineStaleLookup = new Dictionary<IPipeline, bool>();
      _warehouseTableStaleLookup = new Dictionary<IPipeline, bool>();
    }

    public bool IsPreviewStale(IPipeline pipeline, CancellationToken cancellationToken)
    {
      if (_pipelineStaleLookup.TryGetValue(pipeline, out var isStale))
      {
        return isStale;
      }

      // A stale warehouse object returns true without writing to _pipelineStaleLookup. A later
      // call still returns quickly through the warehouse cache.
      if (IsWarehouseStale(pipeline, cancellationToken))
      {
        return true;
      }

      // For example, if script S modifies A and B, A is stale when B's warehouse object is stale.
      // A may appear in this list itself, but its check comes from the cache.
      var isPipelineStale = GetModifyingPipelineScriptsPipelines(pipeline).Any(
        p => IsWarehouseStale(p, cancellationToken));

      _pipelineStaleLookup[pipeline] = isPipelineStale;
      return isPipelineStale;
    }

    public bool IsPreviewStaleForScript(IDataScript dataScript, CancellationToken cancellationToken)
    {
      // These dependencies come from the factory, which wraps the script's dependency object for
      // preview use.
      var warehouseOperationNodes = _warehouseOperationWithDependenciesFactory.CreateForDataScript(dataScript).Dependencies;

      // Pipelines are checked before dependent scripts, and Any stops at the first stale one.
      // Script results are not cached, but the pipeline results underneath are.
      return dataScript.PipelinesModifiedByScript.Any(p => IsPreviewStale(p, cancellationToken))
        || warehouseOperationNodes.DataScripts.Any(s => IsPreviewStaleForScript(s, cancellationToken));
    }

    private IEnumerable<IPipeline> GetModifyingPipelineScriptsPipelines(IPipeline pipeline)
    {
      // Distinct keeps a pipeline modified by several of these scripts from being checked more
      // than once.
      return _scriptsModifyingPipelinesLookup.GetScriptsModifyingPipeline(pipeline)
        .SelectMany(s => s.PipelinesModifiedByScript)
        .Distinct();
    }

    private bool IsWarehouseStale(IPipeline pipeline, CancellationToken cancellationToken)
    {
      if (_warehouseTableStaleLookup.TryGetValue(pipeline, out var isStale))
      {
        return isStale;
      }

      // The assignment stores and returns the value in one step, so the cache is filled on the
      // first call.
      return _warehouseTableStaleLookup[pipeline] = IsStale(pipeline, cancellationToken);
    }

    private bool IsStale(IPipeline pipeline, CancellationToken cancellationToken)
    {
      // View and TrackChanges both use the view state manager, and Table uses the table one. A new
      // manager is created for each uncached check.
      switch (pipeline.GetDerivedMaterializationMode())
      {
        case WarehouseMaterializationMode.Table:
          return _warehousePreviewStateManagerFactory
            .CreateWarehouseTablePreviewStateManager(_warehouseOperationContext.CommandExecutor)
            .IsStale(pipeline, cancellationToken);
        case WarehouseMaterializationMode.View:
          return _warehousePreviewStateManagerFactory
            .CreateWarehouseViewPreviewStateManager(_warehouseOperationContext.CommandExecutor)
            .IsStale(pipeline, cancellationToken);
        case WarehouseMaterializationMode.TrackChanges:
          return _warehousePreviewStateManagerFactory
            .CreateWarehouseViewPreviewStateManager(_warehouseOperationContext.CommandExecutor)
            .IsStale(pipeline, cancellationToken);
        default:
          // Any other mode throws, naming the method that supplied it.
          throw new ArgumentOutOfRangeException("GetDerivedMaterializationMode");
      }
    }

  }
}
