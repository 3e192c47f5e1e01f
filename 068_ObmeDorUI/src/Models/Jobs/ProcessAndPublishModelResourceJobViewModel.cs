/*
 * Presents a combined process-and-publish job as a node whose children are asked from the shared
 * provider, which builds them from the wrapped job on each read of ChildJobs. Id is the type name
 * alone.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;

namespace ObmeDor.UI.Models.Jobs
{
    public class ProcessAndPublishModelResourceJobViewModel : JobViewModel
    {
        private ProcessAndPublishModelResourceJob _processAndPublishModelResourceJob;
        private IProcessModelResourceJobViewModelProvider _processModelResourceJobViewModelProvider;

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => _processModelResourceJobViewModelProvider.GetChildJobViewModels(_processAndPublishModelResourceJob);

        public override Enum Code => ProcessModelJobCode.ProcessAndPublishModel;
        public override string Id => GetType().ToString();
    }
}
