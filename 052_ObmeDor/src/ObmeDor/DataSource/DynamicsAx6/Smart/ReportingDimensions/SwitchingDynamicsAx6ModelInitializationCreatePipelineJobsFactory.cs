using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.Source;
using ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsAx.Api.Schema;

namespace ObmeDor.DataSource.DynamicsAx6.Smart.ReportingDimensions;

/// <summary>
/// The supporting pipelines an AX 6 org hierarchy needs before its own is made (written from its
/// caller, DynamicsAx6AddOrgHierarchiesJobFactory): DIRPARTYTABLE, then the org hierarchies
/// pipeline, as the last two of the AX 7 model initialization jobs. The release-dependent AX 6
/// dimension pipelines (RTM against R2/R3) are in no file, so none is listed here.
/// </summary>
public class SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory
{
    private readonly ICreateSourcePipelineJobFactory _createSourcePipelineJobFactory;
    private readonly ICreateOrgHierarchiesPipelineJobFactory _createOrgHierarchiesPipelineJobFactory;

    public SwitchingDynamicsAx6ModelInitializationCreatePipelineJobsFactory(ICreateSourcePipelineJobFactory createSourcePipelineJobFactory,
        ICreateOrgHierarchiesPipelineJobFactory createOrgHierarchiesPipelineJobFactory)
    {
        _createSourcePipelineJobFactory = createSourcePipelineJobFactory;
        _createOrgHierarchiesPipelineJobFactory = createOrgHierarchiesPipelineJobFactory;
    }

    public Task<IEnumerable<ICreatePipelineJob>> CreateJobs(IConfiguredDataSource dataSource, CancellationToken cancellationToken)
    {
        return Task.FromResult<IEnumerable<ICreatePipelineJob>>(new[]
        {
            _createSourcePipelineJobFactory.CreatePipelineJob(Ax6And7CommonSchema.DirPartyTable.Id.ToVirtual(), dataSource),
            _createOrgHierarchiesPipelineJobFactory.CreatePipelineJob(dataSource)
        });
    }
}
