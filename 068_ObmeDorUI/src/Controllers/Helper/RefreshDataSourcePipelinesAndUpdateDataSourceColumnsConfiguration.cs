/*
 * Sets up a data source refresh to target each pipeline in the model whose loader treats the given
 * data source as primary. Data source columns are updated for every one of those pipelines.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating.Jobs;

namespace ObmeDor.UI.Controllers.Helper;

public class RefreshDataSourcePipelinesAndUpdateDataSourceColumnsConfiguration : IRefreshAndUpdateDataSourceColumnsConfiguration
{
    private readonly IReadOnlyModel _model;
    private readonly IConfiguredDataSource _dataSource;

    public RefreshDataSourcePipelinesAndUpdateDataSourceColumnsConfiguration(IReadOnlyModel model, IConfiguredDataSource dataSource)
    {
        _model = model;
        _dataSource = dataSource;
    }

    /// <summary>
    /// Evaluated lazily, so the model's pipelines are filtered again each time the sequence is
    /// enumerated.
    /// </summary>
    public IEnumerable<IPipeline> TargetPipelines => _model.AllPipelines.Where(p => p.Loader.IsPrimaryDataSource(_dataSource));

    public bool ShouldUpdateDataSourceColumns(IPipeline pipeline)
    {
        return true;
    }
}
