/*
 * Lists the messages of a role-publishing run. First comes any exception from dropping the old
 * model roles. Then, for each role job in order, one warning per distinct failed user is followed
 * by that role job's exception. Messages are produced lazily, each time the property is
 * enumerated.
 */
using System;
using System.Collections.Generic;
using Microsoft.FSharp.Collections;
using Pelvazo.Collections;
using ObmeDor.Core.Security.Warehouse;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Localization;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.Core.Jobs;
using Pelvazo.Text;

namespace ObmeDor.UI.Models.Jobs
{
    public class PublishModelRolesJobViewModel : JobViewModel
    {
        private PublishModelRolesJob _publishModelRolesJob;

        public override Enum Code => ProcessModelJobCode.PublishRoles;
        public override string Id => GetType().ToString();

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                if (_publishModelRolesJob.DropOldModelRolesJob.Exception != null)
                {
                    // The " DropOldModelRolesJob" suffix keeps this Id apart from the per-role
                    // exception ids.
                    yield return new JobExceptionViewModel(_publishModelRolesJob.DropOldModelRolesJob.Exception, $"{Id} DropOldModelRolesJob");
                }

                // SeqModule.Indexed pairs each role job with its zero-based position, with Item1
                // as the index and Item2 as the job. The index makes each role job's exception Id
                // unique.
                foreach (var indexedPublishRoleJob in SeqModule.Indexed(_publishModelRolesJob.PublishModelRoleJobs))
                {
                    var index = indexedPublishRoleJob.Item1;
                    var publishRoleJob = indexedPublishRoleJob.Item2;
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
            // When Role holds a value, its Id is used. Otherwise a new Guid is made, so that role
            // job's warning ids change on every enumeration.
            var roleId = publishRoleJob.Role
                .Select(r => r.Id)
                .Or(() => Guid.NewGuid());
           
            // Repeated errors for the same user name collapse into one warning.
            foreach (var u in publishRoleJob.PublishRoleErrors.DistinctBy(u => u.UserName))
            {
                var messageId = $"{Id} UserCreateOrUpdateFailed {u.UserName}{roleId}";
                yield return new JobMessageViewModel(messageId,
                    new JobMessage(JobMessageType.Warning,
                        RoleText.UserFailedRolePublishingMessage.FormatWith(u.UserName)));
            }

            if (publishRoleJob.Exception != null)
            {
                // The index separates exception ids of different role jobs that share this view
                // model's Id.
                yield return new JobExceptionViewModel(publishRoleJob.Exception, $"{Id} PublishRoleJob {index}");
            }
        }
    }
}
