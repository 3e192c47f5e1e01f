using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Preview
{
    /// <summary>
    /// Defines groups of jobs, as they are created for a given pipeline. 
    /// </summary>
    public interface IPreviewPipelineJobGroup
    {
        /// <summary>
        /// The pipeline that every job in this group belongs to.
        /// </summary>
        IPipeline Pipeline { get; }
        IFinalizePreviewJob FinalizePreviewJob { get; }
        /// <summary>
        /// All jobs created for the pipeline, which the finalize job completes.
        /// </summary>
        IEnumerable<IJob> Jobs { get; }
    }
}
