/*
 * Adapts the pipeline-level judge to the table-only judge interface by fixing one pipeline and one
 * data source. Company column providers get a new instance per call and pass only a virtual table
 * id. The check is delegated unchanged to the inner judge together with the stored pipeline and
 * data source.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    public class PipelineIsCreatedFromTableJudge : IIsCreatedFromTableJudge
    {
        private readonly IPipelineCreatedFromTableJudge _innerJudge;
        private readonly IPipeline _pipeline;
        private readonly IConfiguredDataSource _dataSource;

        public PipelineIsCreatedFromTableJudge(IPipelineCreatedFromTableJudge innerJudge, IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            _innerJudge = innerJudge;
            _pipeline = pipeline;
            _dataSource = dataSource;
        }

        public bool IsCreatedFrom(VirtualTableId tableId)
        {
            return _innerJudge.IsCreatedFrom(_pipeline, tableId, _dataSource);
        }
    }
}
