/*
 * Builds pipeline-creation jobs for a Sage X3 data source from dependencies supplied once through
 * the constructor. Each call returns a new job that receives the same model and pipeline factory,
 * so jobs made by one instance add their pipelines to the same model. The table job gets only the
 * table, data source, factory and model. The dimensions job also gets the SQL generator, the
 * column and pipeline search services, the column name generator and the schema.
 */
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;
using Pelvazo.DataSource.Api.Common.Schema;

namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    public class SageX3CreatePipelineJobFactory : ISageX3CreatePipelineJobFactory
    {
        private readonly IModel _model;
        private readonly IQuerySqlGenerator _querySqlGenerator;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;
        private readonly ISageX3ConfigurableSourceColumnNameGenerator _sourceColumnNameGenerator;
        private readonly IModelPipelineSearch _modelPipelineSearch;
        private readonly ISageX3DataSourceSchema _sageX3Schema;
        private readonly IOldPipelineFactory _pipelineFactory;

        public SageX3CreatePipelineJobFactory(
            IModel model,
            IQuerySqlGenerator querySqlGenerator,
            IPipelineColumnSearch pipelineColumnSearch,
            ISageX3ConfigurableSourceColumnNameGenerator sourceColumnNameGenerator,
            IModelPipelineSearch modelPipelineSearch,
            ISageX3DataSourceSchema sageX3Schema, IOldPipelineFactory pipelineFactory)
        {
            _model = model;
            _querySqlGenerator = querySqlGenerator;
            _pipelineColumnSearch = pipelineColumnSearch;
            _sourceColumnNameGenerator = sourceColumnNameGenerator;
            _modelPipelineSearch = modelPipelineSearch;
            _sageX3Schema = sageX3Schema;
            _pipelineFactory = pipelineFactory;
        }

        public ICreatePipelineJob CreateSageX3PipelineJob(VirtualTableId tableId, IConfiguredDataSource dataSource)
        {
            // Only constructs the job; the pipeline is created when the returned job runs.
            return new CreateSageX3SourcePipelineJob(tableId, _pipelineFactory, _model, dataSource);
        }

        public ICreateDimensionsPipelineJob CreateSageX3DimensionsPipelineJob(IConfiguredDataSource dataSource)
        {
            // Arguments are passed by position, so their order must match the
            // CreateSageX3DimensionsPipelineJob constructor.
            return new CreateSageX3DimensionsPipelineJob(
                _model, dataSource, _pipelineFactory, _querySqlGenerator, _pipelineColumnSearch,
                _sourceColumnNameGenerator, _modelPipelineSearch, _sageX3Schema);
        }
    }
}
