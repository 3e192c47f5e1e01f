/*
 * Groups the post-structure script jobs of a parallel structure-scripts job into one node. The
 * factory turns each process-script job into a child view model, and the base class receives those
 * children through UnorderedChildJobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class PostStructureProcessScriptsJobViewModel : ParallelAggregateJobViewModel
{
    private readonly IParallelStructureScriptsJob _job;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

    public PostStructureProcessScriptsJobViewModel(IParallelStructureScriptsJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
        : base(job, timeFormatter)
    {
        _job = job;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
    }

    public override Enum Code => CommonJobCode.PostStructureScripts;

    public override string Id => GetType().ToString();

    /// <summary>
    /// Select is lazy, so the factory runs again on every enumeration and returns fresh view
    /// models. The order the base class gives these children is not set here.
    /// </summary>
    protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
        _job.ProcessScriptJobs.Select(_processScriptJobViewModelFactory.CreateViewModel);
}
