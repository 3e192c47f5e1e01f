/*
 * Groups the pre-structure script jobs of a parallel structure-scripts job into one node. It is
 * used by both the configure-model and warehouse-initialization trees. Each script job becomes a
 * child through the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing.Scripts;
using ObmeDor.UI.Jobs;
using ObmeDor.UI.Processing;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing;

public class PreStructureProcessScriptsJobViewModel : ParallelAggregateJobViewModel
{
    private readonly IParallelStructureScriptsJob _job;
    private readonly IProcessScriptJobViewModelFactory _processScriptJobViewModelFactory;

    public PreStructureProcessScriptsJobViewModel(IParallelStructureScriptsJob job, ITimeFormatter timeFormatter, IProcessScriptJobViewModelFactory processScriptJobViewModelFactory)
        : base(job, timeFormatter)
    {
        _job = job;
        _processScriptJobViewModelFactory = processScriptJobViewModelFactory;
    }

    public override Enum Code => CommonJobCode.PreStructureScripts;

    public override string Id => GetType().ToString();

    /// <summary>
    /// Select is lazy, so each enumeration calls the factory again and creates new child view
    /// models. The base class handles these children as unordered.
    /// </summary>
    protected override IEnumerable<IJobViewModelTreeNode> UnorderedChildJobs =>
        _job.ProcessScriptJobs.Select(_processScriptJobViewModelFactory.CreateViewModel);
}
