/*
 * Groups the script jobs that run after structure processing under one parallel aggregate node.
 * Each script job becomes a child view model through the injected factory.
 */
using System;
using System.Collections.Generic;
using ObmeDor.UICore.JobViewModels;
using ObmeDor.UI.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;

namespace ObmeDor.UI.Models.Jobs
{
    public class PostStructureProcessScriptsJobViewModel : ParallelAggregateJobViewModel
    {
        private readonly IParallelStructureScriptsJob _parallelStructureScriptsJob;
        private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

        public override Enum Code => CommonJobCode.PostStructureScripts;

        public override string Id => GetType().ToString();

        protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs
        {
            get
            {
                // The iterator is lazy, so every enumeration calls the factory again and creates
                // new view models.
                foreach (var structureScriptJob in _parallelStructureScriptsJob.ProcessScriptJobs)
                    yield return _processScriptJobViewModelFactory.CreateViewModel(structureScriptJob);
            }
        }
    }
}
