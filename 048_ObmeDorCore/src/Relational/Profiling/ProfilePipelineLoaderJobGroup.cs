/*
 * Bundles one data-source-table pipeline with its preview job and the profile job that consumes
 * the preview's output. Jobs lists them preview first, then profile, the order in which the
 * profile job depends on them.
 */
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.Jobs;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Relational.Profiling
{
public class ProfilePipelineLoaderJobGroup : IJobGroup
{
    public ProfilePipelineLoaderJobGroup(IPipeline<IFromDataSourceTableLoader> pipeline,
                                         IPreviewLoaderJob previewLoaderJob,
                                         IProfileLoaderJob profileLoaderJob)
    {
        Pipeline = pipeline;
        PreviewLoaderJob = previewLoaderJob;
        ProfileLoaderJob = profileLoaderJob;
    }

    public IPipeline<IFromDataSourceTableLoader> Pipeline { get; private set; }

    public IPreviewLoaderJob PreviewLoaderJob { get; private set; }

    public IProfileLoaderJob ProfileLoaderJob { get; private set; }

    /// <summary>
    /// A fresh two-item list is built on each read.
    /// </summary>
    public IReadOnlyList<IJob> Jobs => GetJobs().ToList();

    private IEnumerable<IJob> GetJobs()
    {
        yield return PreviewLoaderJob;
        yield return ProfileLoaderJob;
    }
}
}
