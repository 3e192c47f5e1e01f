/*
 * Runs preview and profile jobs for many pipelines in parallel under a set degree of parallelism.
 * Each pipeline group becomes two child definitions: the preview job, limited by its data source
 * constraints plus a shared source-materialize constraint, and the profile job, which depends on
 * that preview job and is limited by a shared result-materialize constraint. Children are marked
 * to continue on error, while the aggregate itself reports Fail as its error behavior.
 */
using ObmeDor.Core.DomainModel.Processing;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Loaders;
using ObmeDor.Core.DomainModel.Preview;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;
using Pelvazo.Utilities;

namespace ObmeDor.Core.Relational.Profiling
{
internal class ProfilePipelineLoadersJob : ParallelAggregateJob, IProfilePipelineLoadersJob
{
    private readonly IJobConstraint _materializeSourceJobConstraint;
    private readonly IJobConstraint _materializeResultJobConstraint;
    private IDataSourceConstraintGenerator _dataSourceConstraintGenerator;

    public ProfilePipelineLoadersJob(IReadOnlyList<ProfilePipelineLoaderJobGroup> profilePipelineJobGroups,
                                     IJobConstraint materializeSourceJobConstraint,
                                     IJobConstraint materializeResultJobConstraint,
                                     IDataSourceConstraintGenerator dataSourceConstraintGenerator,
                                     DegreeOfParallelismSetting degreeOfParallelismSetting)
        : base(degreeOfParallelismSetting)
    {
        _materializeSourceJobConstraint = materializeSourceJobConstraint;
        _materializeResultJobConstraint = materializeResultJobConstraint;
        _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
        ProfilePipelineJobGroups = profilePipelineJobGroups;
    }

    public IReadOnlyList<ProfilePipelineLoaderJobGroup> ProfilePipelineJobGroups { get; }

    protected override IEnumerable<IParallelJobDefinition> Children
    {
        get
        {
            // Constraints for all group pipelines are generated together once per enumeration of
            // Children, then looked up by each group's pipeline.
            var dataSourceConstraints = _dataSourceConstraintGenerator.GetConstraints(ProfilePipelineJobGroups.Select(g => g.Pipeline));

            // Yields two definitions per group, preview then profile: three groups give six
            // children. An empty group list gives none.
            foreach (var jobGroup in ProfilePipelineJobGroups)
            {
                yield return new ParallelPreviewLoaderJobDefinition(jobGroup,
                                                                    dataSourceConstraints[jobGroup.Pipeline],
                                                                    _materializeSourceJobConstraint);

                // The same preview job object is passed here and run by the preview definition
                // above, which is what ties the dependency to the right job.
                yield return new ParallelProfilePipelineJobDefinition(jobGroup.ProfileLoaderJob,
                                                                      jobGroup.PreviewLoaderJob,
                                                                      _materializeResultJobConstraint);
            }
        }
    }

    public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

    /* =============== PREVIEW LOADER ============= */

    private class ParallelPreviewLoaderJobDefinition : IParallelJobDefinition
    {
        private readonly ProfilePipelineLoaderJobGroup _profilePipelineJobGroup;
        /// <summary>
        /// Holds this pipeline's data source constraints as generated in Children; Constraints
        /// appends the shared source-materialize constraint after them.
        /// </summary>
        private readonly IEnumerable<DataSourceJobConstraint> _dataSourceConstraint;
        private readonly IJobConstraint _materializeAllSourcesConstraint;

        public ParallelPreviewLoaderJobDefinition(ProfilePipelineLoaderJobGroup jobGroup,
                                                  IEnumerable<DataSourceJobConstraint> dataSourceConstraints,
                                                  IJobConstraint materializeAllSourcesConstraint)
        {
            _profilePipelineJobGroup = jobGroup;
            _dataSourceConstraint = dataSourceConstraints;
            _materializeAllSourcesConstraint = materializeAllSourcesConstraint;
        }

        public IJob Job => _profilePipelineJobGroup.PreviewLoaderJob;

        /// <summary>
        /// Preview definitions declare no dependencies; only profile definitions depend on another
        /// job.
        /// </summary>
        public IEnumerable<IJob> Dependencies => Enumerable.Empty<IJob>();

        /// <summary>
        /// The sequence is rebuilt on each read; the same source-materialize instance ends every
        /// preview definition's list.
        /// </summary>
        public IEnumerable<IJobConstraint> Constraints => _dataSourceConstraint.Append(_materializeAllSourcesConstraint);

        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }

    /* =============== PROFILE ============= */

    private class ParallelProfilePipelineJobDefinition : IParallelJobDefinition
    {
        private readonly IProfileLoaderJob _profileLoaderJob;
        private readonly IPreviewLoaderJob _previewLoaderJob;
        private readonly IJobConstraint _materializeAllResultsConstraint;

        public ParallelProfilePipelineJobDefinition(IProfileLoaderJob profileLoaderJob,
                                                    IPreviewLoaderJob previewLoaderJob,
                                                    IJobConstraint materializeAllResultsConstraint)
        {
            _profileLoaderJob = profileLoaderJob;
            _previewLoaderJob = previewLoaderJob;
            _materializeAllResultsConstraint = materializeAllResultsConstraint;
        }

        public IJob Job => _profileLoaderJob;

        /// <summary>
        /// Names its own preview job, whose PreviewResult the profile job reads, as its only
        /// dependency.
        /// </summary>
        public IEnumerable<IJob> Dependencies => new []{_previewLoaderJob};

        /// <summary>
        /// The one result-materialize instance is shared by every profile definition.
        /// </summary>
        public IEnumerable<IJobConstraint> Constraints => new []{_materializeAllResultsConstraint};

        public JobErrorBehavior ParallelErrorBehavior => JobErrorBehavior.Continue;
    }
}
}
