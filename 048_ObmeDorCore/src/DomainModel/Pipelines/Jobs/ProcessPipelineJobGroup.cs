using System.Collections.Generic;
using System.Linq;
using Pelvazo.Collections;
using ObmeDor.Core.Jobs;

namespace ObmeDor.Core.DomainModel.Pipelines.Jobs
{
    /// <summary>
    /// The jobs that process one pipeline: reading its sources, materializing its steps, then its
    /// result. The result job is null and the lists empty when their options are off.
    /// </summary>
    public class ProcessPipelineJobGroup : IJobGroup
    {
        public ProcessPipelineJobGroup(IPipeline pipeline, IMaterializeResultJob? materializeResultJob, IReadOnlyList<IMaterializeStepJob> materializeStepJobs, MaterializeSourceJobGroup materializeSourceJobGroup)
        {
            Pipeline = pipeline;
            MaterializeResultJob = materializeResultJob;
            MaterializeStepJobs = materializeStepJobs;
            MaterializeSourceJobGroup = materializeSourceJobGroup;
        }

        public IPipeline Pipeline { get; }
        public IMaterializeResultJob? MaterializeResultJob { get; }
        public IReadOnlyList<IMaterializeStepJob> MaterializeStepJobs { get; }
        public MaterializeSourceJobGroup MaterializeSourceJobGroup { get; }

        public IReadOnlyList<IJob> Jobs => MaterializeSourceJobGroup.Jobs
            .Concat(MaterializeStepJobs)
            .Concat(new IJob?[] { MaterializeResultJob }.NotNull())
            .ToArray();
    }
}
