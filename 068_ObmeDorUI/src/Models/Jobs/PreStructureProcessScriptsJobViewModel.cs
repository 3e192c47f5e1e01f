/*
 * Groups the script jobs that run before structure processing under one parallel aggregate node.
 * Each script job is turned into a child through the injected factory.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Models.Jobs
{
    public class PreStructureProcessScriptsJobViewModel : ParallelAggregateJobViewModel
    {
        private readonly IParallelStructureScriptsJob _parallelScriptsJob;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

        public override Enum Code => CommonJobCode.PreStructureScripts;

        /// <summary>
        /// The Id is only the type name, so all instances of this node share it.
        /// </summary>
        public override string Id => GetType().ToString();

        protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs
        {
            get
            {
                foreach (var structureScriptJob in _parallelScriptsJob.ProcessScriptJobs)
                    yield return _processScriptJobViewModelFactory.CreateViewModel(structureScriptJob);
            }
        }
    }
}
