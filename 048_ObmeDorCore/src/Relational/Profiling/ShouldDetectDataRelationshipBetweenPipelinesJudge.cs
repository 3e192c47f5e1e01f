/*
 * Decides whether data-based relationship detection should run between a foreign-key pipeline and
 * a primary-key pipeline. It says no only when both pipelines load from the same data source and
 * that source reports it provides all relationships. In every other case it says yes.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.Source;
using System.Linq;
using Pelvazo.Collections;

namespace ObmeDor.Core.Relational.Profiling
{
  internal class ShouldDetectDataRelationshipBetweenPipelinesJudge : IShouldDetectDataRelationshipBetweenPipelinesJudge
  {
    readonly Dictionary<DomainObjectId, IConfiguredDataSource> _pipelineToDataSourceLookup;

    public ShouldDetectDataRelationshipBetweenPipelinesJudge(IReadOnlyModel model)
    {
      // Built once from the model's pipelines at construction. ToDictionary throws if two
      // pipelines share an id.
      _pipelineToDataSourceLookup =
        model.AllPipelines.ToDictionary(p => p.Id, GetDataSource);
    }

    static IConfiguredDataSource GetDataSource(IPipeline pipeline)
    {
      // Only table and query loaders have a data source. Every other loader kind maps to null,
      // which later means detection goes ahead.
      return pipeline.Loader.Match(
        dataSourceTableLoader => dataSourceTableLoader.DataSource.Resolve(), 
        dataSourceQueryLoader => dataSourceQueryLoader.DataSource.Resolve(),
        dateSettingsLoader => (IConfiguredDataSource)null,
        dataEntryLoader => (IConfiguredDataSource)null,
        pipelineLoader => (IConfiguredDataSource)null,
        warehouseQueryLoader => (IConfiguredDataSource)null);
    }

    public bool ShouldDetectDataRelationship(IPipeline foreignKey, IPipeline primaryKey)
    {
      var fkDataSource = _pipelineToDataSourceLookup.Get(foreignKey.Id);
      if (fkDataSource == null)
      {
        return true;
      }
      var pkDataSource = _pipelineToDataSourceLookup.Get(primaryKey.Id);
      if (pkDataSource == null)
      {
        return true;
      }

      if (fkDataSource.Id != pkDataSource.Id)
      {
        return true;
      }

      return !fkDataSource.Capabilities.ProvidesAllRelationships;
    }
  }
}
