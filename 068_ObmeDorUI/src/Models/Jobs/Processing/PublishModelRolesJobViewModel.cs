/*
 * Builds the status node for publishing a model's roles, whose state comes from the publish job
 * run as a parallel group with an optional restrict-roles job. Messages walks these jobs in a
 * fixed order: restrict failure, drop-old-roles failure, then, for each role job, its user
 * warnings and its failure. Each entry gets an id built from this node's Id plus a distinguishing
 * suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.FSharp.Collections;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Security;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class PublishModelRolesJobViewModel(PublishModelRolesJob job, RestrictModelRolesJob restrictModelRolesJob, Pelvazo.Time.Formatting.TimeFormatter.ITimeFormatter timeFormatter)
    : JobGroupViewModel(JobStateProvider(job, restrictModelRolesJob), timeFormatter)
{
    public override Enum Code => ProcessModelJobCode.PublishRoles;
    public override string Id => GetType().ToString();

    public override IEnumerable<IJobMessageViewModelTreeNode> Messages
    {
        get
        {
            // The restrict job is optional, as in JobStateProvider, so it is tested with ?. before
            // its exception is read.
            if (restrictModelRolesJob?.Exception is not null)
            {
                yield return new JobExceptionViewModel(restrictModelRolesJob.Exception, Id + " RestrictRoles");
            }

            if (job.DropOldModelRolesJob.Exception is not null)
            {
                yield return new JobExceptionViewModel(job.DropOldModelRolesJob.Exception, Id + " DropOldRoles");
            }

            // SeqModule.Indexed pairs each role job with its zero-based position, which keeps
            // exception ids apart when several role jobs fail.
            foreach (var (index, publishRoleJob) in SeqModule.Indexed(job.PublishModelRoleJobs))
            {
                foreach (var message in PublishRoleJobMessages(publishRoleJob, index))
                {
                    yield return message;
                }
            }
        }
    }

    private IEnumerable<IJobMessageViewModelTreeNode> PublishRoleJobMessages(IPublishModelRoleJob publishRoleJob,
        int index)
    {
        // When the job carries no role, a new Guid stands in so the warning ids below can still be
        // formed.
        var roleId = publishRoleJob.Role.Select(r => r.Id).Or(() => Guid.NewGuid());

        // Users are deduplicated by name, so a user listed several times among the errors gives
        // only one warning.
        foreach (IUser userViewModel in publishRoleJob.PublishRoleErrors.DistinctBy(u => u.UserName))
        {
            yield return new JobMessageViewModel(Id + " UserCreateOrUpdateFailed " + userViewModel.UserName + roleId,
                new JobMessage(JobMessageType.Warning,
                    RoleText.UserFailedRolePublishingMessage.FormatWith(userViewModel.UserName)));
        }

        if (publishRoleJob.Exception is not null)
        {
            yield return new JobExceptionViewModel(publishRoleJob.Exception,
                $"{Id} PublishRoleJob {index}");
        }
    }

    /// <summary>
    /// With a restrict job the group holds both jobs, otherwise only the publish job.
    /// </summary>
    private static IJobGroupStateProvider JobStateProvider(PublishModelRolesJob job,
        RestrictModelRolesJob? restrictModelRolesJob) =>
        new ParallelJobGroupStateProvider(new JobGroup(restrictModelRolesJob is not null
            ? [job, restrictModelRolesJob]
            : [job]));
}
