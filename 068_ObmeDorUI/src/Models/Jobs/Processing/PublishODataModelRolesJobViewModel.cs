/*
 * Builds the status node for publishing the OData model roles and lists the failures of its
 * sub-jobs as messages. The order is fixed: restrict SQL user, publish SQL user, each role job
 * tagged by its zero-based index, then the schema publish. An entry appears only for a job whose
 * Exception is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs.Processing;

public partial class PublishODataModelRolesJobViewModel(
    RestrictODataSqlUserJob restrictODataSqlUserJob,
    PublishODataSqlUserJob publishODataSqlUserJob,
    PublishODataModelRolesJob publishODataModelRolesJob,
    IPublishODataSchemaJob publishODataSchemaJob,
    Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter)
    : JobGroupViewModel(JobStateProvider(publishODataModelRolesJob, restrictODataSqlUserJob, publishODataSqlUserJob,
        publishODataSchemaJob), timeFormatter)

{
        
    public override Enum Code => ProcessModelJobCode.PublishODataRoles;
    public override string Id => GetType().ToString();

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // Unlike in the model-roles view, the restrict job here is read without a null check,
            // so it must be supplied.
            if (restrictODataSqlUserJob.Exception is not null)
            {
                yield return new JobExceptionViewModel(restrictODataSqlUserJob.Exception, Id + "RestrictUser");
            }

            if (publishODataSqlUserJob.Exception is not null)
            {
                yield return new JobExceptionViewModel(publishODataSqlUserJob.Exception, Id + "PublishUser");
            }

            // The index is appended to the id so failures from several role jobs stay separate
            // nodes.
            foreach (var (index, job) in SeqModule.Indexed(publishODataModelRolesJob.PublishModelRoleJobs))
            {
                if (job.Exception is not null)
                {
                    yield return new JobExceptionViewModel(job.Exception!, $"{Id}PublishUser_{index}");
                }
            }

            if (publishODataSchemaJob.Exception is not null)
            {
                yield return new JobExceptionViewModel(publishODataSchemaJob.Exception!, Id + "PublishSchema");
            }
        }
    }
}
