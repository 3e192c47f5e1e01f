// Written from the interface's callers: NAV's data source adds the company column (DynamicsNavSchema.CompanyColumnName)
// to the tables kept per company; the other pipelines' company columns are found by that name as well.
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsNav.Api;

namespace ObmeDor.DataSource.DynamicsNav.Smart.CompanyColumn
{
    [SingleInstance(As = new[] { typeof(IPipelineCompanyColumnProvider) })]
    public class PipelineCompanyColumnProvider : IPipelineCompanyColumnProvider
    {
        private readonly IPipelineColumnSearch _pipelineColumnSearch;

        public PipelineCompanyColumnProvider(IPipelineColumnSearch pipelineColumnSearch)
        {
            _pipelineColumnSearch = pipelineColumnSearch;
        }

        public IColumn GetCompanyColumn(IPipeline pipeline) => _pipelineColumnSearch.GetColumn(pipeline, DynamicsNavSchema.CompanyColumnName);
    }
}
