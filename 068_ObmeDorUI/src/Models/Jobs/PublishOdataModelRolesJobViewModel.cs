/*
 * Collects exceptions from OData role publishing. The role jobs are flattened into
 * PublishODataModelRoleJob items, and each item that has an exception yields one exception
 * message. Every message uses this view model's Id, which is the type name.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class PublishOdataModelRolesJobViewModel: JobViewModel
    {
        private PublishODataModelRolesJob _publishOdataModelRolesJob;

        public override Enum Code => ProcessModelJobCode.PublishRoles;
        public override string Id => GetType().ToString();

        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                foreach (var publishRoleJob in _publishOdataModelRolesJob.PublishModelRoleJobs.Flatten<PublishODataModelRoleJob>())
                {
                    // Role jobs without an exception add no message.
                    if (publishRoleJob.Exception != null)
                    {
                        yield return new JobExceptionViewModel(publishRoleJob.Exception, Id);
                    }
                }
            }
        }
    }
}
