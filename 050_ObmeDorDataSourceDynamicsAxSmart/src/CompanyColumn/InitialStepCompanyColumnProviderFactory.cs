/*
 * Builds a company-column provider for one pipeline and data source by layering three objects. The
 * injected judge, bound to that pipeline and source, feeds the API CompanyColumnProvider, and that
 * provider is wrapped by InitialStepCompanyColumnProvider. Each Create call builds a new chain,
 * and only the judge is kept between calls.
 */
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart.CompanyColumn;

/// <inheritdoc />
internal class InitialStepCompanyColumnProviderFactory : IInitialStepCompanyColumnProviderFactory
{
    private readonly IPipelineCreatedFromTableJudge _pipelineCreatedFromTableJudge;

    public InitialStepCompanyColumnProviderFactory(IPipelineCreatedFromTableJudge pipelineCreatedFromTableJudge)
    {
        _pipelineCreatedFromTableJudge = pipelineCreatedFromTableJudge;
    }

    /// <inheritdoc />
    public IInitialStepCompanyColumnProvider Create(IPipeline pipeline,
        Core.Source.IConfiguredDataSource dataSource)
    {
        // The same pipeline goes to both the outer provider and the inner judge, so both stay tied
        // to one pipeline.
        return new InitialStepCompanyColumnProvider(
            pipeline: pipeline,
            columnProvider: new Pelvazo.DataSource.DynamicsAx.Api.CompanyColumn.CompanyColumnProvider(
                                new PipelineIsCreatedFromTableJudge(
                                    _pipelineCreatedFromTableJudge,
                                    pipeline,
                                    dataSource
                                )
                            )
        );
    }
}
