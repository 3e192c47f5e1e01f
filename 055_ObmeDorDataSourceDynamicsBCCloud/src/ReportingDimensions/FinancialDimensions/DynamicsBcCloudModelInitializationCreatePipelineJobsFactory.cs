// Written from its caller (the add-financial-dimensions job factory), like the NAV connector's factory of the
// same shape: the pipelines the dimensions are built from, here the dimension set entries pipeline.
using System.Collections.Generic;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.SqlGraph;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart.ReportingDimensions.FinancialDimensions
{
    public class DynamicsBcCloudModelInitializationCreatePipelineJobsFactory
    {
        private readonly IModel _model;
        private readonly IOldPipelineFactory _pipelineFactory;
        private readonly IQuerySqlGenerator _querySqlGenerator;
        private readonly IPipelineColumnSearch _pipelineColumnSearch;

        public DynamicsBcCloudModelInitializationCreatePipelineJobsFactory(IModel model, IOldPipelineFactory pipelineFactory,
            IQuerySqlGenerator querySqlGenerator, IPipelineColumnSearch pipelineColumnSearch)
        {
            _model = model;
            _pipelineFactory = pipelineFactory;
            _querySqlGenerator = querySqlGenerator;
            _pipelineColumnSearch = pipelineColumnSearch;
        }

        public IEnumerable<ICreatePipelineJob> CreateJobs(IConfiguredDataSource dataSource)
        {
            yield return new CreateBcCloudDimensionSetPipelineJob(_model, dataSource, _pipelineFactory, _querySqlGenerator, _pipelineColumnSearch);
        }
    }
}
