/*
 * Creates pipeline-creation jobs that all share one model and one pipeline factory, with the table
 * and data source passed in on each call. CreatePipelineJob returns a job that always attempts
 * creation. CreateOptionalPipelineJob returns one that first checks whether the data source
 * contains the table.
 */
using Pelvazo.DataSource.Api.Common.Schema;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public class CreateSourcePipelineJobFactory : ICreateSourcePipelineJobFactory
    {
        private readonly IModel _model;
        private readonly IOldPipelineFactory _pipelineFactory;

        public CreateSourcePipelineJobFactory(IModel model, IOldPipelineFactory pipelineFactory)
        {
            _model = model;
            _pipelineFactory = pipelineFactory;
        }

        public ICreatePipelineJob CreatePipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource) => new CreateSourcePipelineJob(tableId, _pipelineFactory, _model, dataSource);

        public ICreatePipelineJob CreateOptionalPipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource) => new CreateOptionalSourcePipelineJob(tableId, _pipelineFactory, _model, dataSource);
    }
}
