/*
 * Picks the company column from the input schema of a pipeline's first step. Each call wraps the
 * shared judge with this pipeline and data source. A company column provider then chooses the best
 * candidate among the schema's database column names, and the chosen name is mapped back to its
 * schema column.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Relational;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.Primitives;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn
{
    [SingleInstance(As = [typeof(IInitialStepCompanyColumnProvider)])]
    internal class InitialStepCompanyColumnProvider : IInitialStepCompanyColumnProvider
    {
        private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;

        public InitialStepCompanyColumnProvider(IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge)
        {
            _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
        }

        public IColumn GetCompanyColumn(IPipeline pipeline, IConfiguredDataSource dataSource)
        {
            var judge = new PipelineIsCreatedFromTableJudge(_pipelineCreatedFromTableJudge, pipeline, dataSource);
            var provider = new CompanyColumnProvider(judge);

            // First() throws if the pipeline has no steps.
            var sourceSchema = pipeline.Steps.First().InputSchema;
            string candidate = provider.SelectBestCandidate(sourceSchema.Columns.Select(c => c.Name.Database.Value).ToList());
            // A null candidate means no company column was chosen, so null is returned.
            if (candidate == null)
            {
                return null;
            }
            return sourceSchema.GetColumnByName(new DatabaseName(candidate));
        }
    }
}
