using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Processing;

// The state helper the class's primary constructor calls (no file held it): the four OData jobs as one
// group, as PublishModelRolesJobViewModel.JobStateProvider groups its role jobs.
public partial class PublishODataModelRolesJobViewModel
{
    private static IJobGroupStateProvider JobStateProvider(PublishODataModelRolesJob publishODataModelRolesJob,
        RestrictODataSqlUserJob restrictODataSqlUserJob, PublishODataSqlUserJob publishODataSqlUserJob,
        IPublishODataSchemaJob publishODataSchemaJob) =>
        new ParallelJobGroupStateProvider(new JobGroup(
            [restrictODataSqlUserJob, publishODataSqlUserJob, publishODataModelRolesJob, publishODataSchemaJob]));
}
