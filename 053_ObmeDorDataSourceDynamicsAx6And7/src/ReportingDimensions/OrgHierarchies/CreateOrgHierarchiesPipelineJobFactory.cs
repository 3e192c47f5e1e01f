/*
 * Binds the model and pipeline factory given at construction to a data source chosen per call. The
 * job it returns holds only those three references, so jobs made for different data sources share
 * nothing but the model and factory.
 */
using IModel = ObmeDor.Core.DomainModel.IModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;

/// <summary>
/// Each call returns a new job, as CreateDimensionFinancialTagPipelineJobFactory does.
/// </summary>
public class CreateOrgHierarchiesPipelineJobFactory : ICreateOrgHierarchiesPipelineJobFactory
{
    private readonly IModel model;
    private readonly IOldPipelineFactory pipelineFactory;

    public CreateOrgHierarchiesPipelineJobFactory(IModel model, IOldPipelineFactory pipelineFactory)
    {
        this.model = model;
        this.pipelineFactory = pipelineFactory;
    }

    public ICreatePipelineJob CreatePipelineJob(IConfiguredDataSource dataSource) =>
        new CreateOrgHierarchiesPipelineJob(model, dataSource, pipelineFactory);
}
