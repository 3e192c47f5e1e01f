/*
 * Runs schema refresh for a set of pipelines as one parallel aggregate job, with each pipeline's
 * work bundled in a job group. The Children property expands every group into up to four parallel
 * job definitions: loader-schema refresh, an optional data-source-column add, step-schema refresh
 * and an optional data-source-key update. One materialize-result constraint is shared by all
 * definitions from a single read, and each pipeline's data source constraints come from a lookup
 * built over every group's pipeline. Its error behavior is Fail, and the modified pipelines it
 * reports are those of its groups.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.ModelUpdating.Jobs
{
    public class RefreshPipelinesAndUpdateDataSourceColumnsJob : ParallelAggregateJob, IModifiedPipelinesProvider
    {
        /// <summary>
        /// Used only to build the materialize-result constraint each time Children is read.
        /// </summary>
        private readonly ModelProcessOptions _modelProcessOptions;
        private readonly IDataSourceConstraintGenerator _dataSourceConstraintGenerator;

        public RefreshPipelinesAndUpdateDataSourceColumnsJob(
            IReadOnlyList<RefreshPipelineAndUpdateDataSourceColumnJobGroup> updatePipelineJobGroups,
            ModelProcessOptions modelProcessOptions,
            IDataSourceConstraintGenerator dataSourceConstraintGenerator,
            DegreeOfParallelismSetting degreeOfParallelismSetting)
            : base(degreeOfParallelismSetting)
        {
            _modelProcessOptions = modelProcessOptions;
            _dataSourceConstraintGenerator = dataSourceConstraintGenerator;
            RefreshAndUpdatePipelineJobGroups = updatePipelineJobGroups;
        }

        /// <summary>
        /// One entry per pipeline, in list order; also the source of ModifiedPipelines.
        /// </summary>
        public IReadOnlyList<RefreshPipelineAndUpdateDataSourceColumnJobGroup> RefreshAndUpdatePipelineJobGroups { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.Fail;

        /// <summary>
        /// Each read creates a new materialize-result constraint and calls the constraint generator
        /// again, so nothing here is cached between reads.
        /// </summary>
        protected override IEnumerable<IParallelJobDefinition> Children
        {
            get
            {
                var materializeResultConstraint = new ParallelMaterializeResultJobConstraint(_modelProcessOptions);
                // The generator receives all groups' pipelines in one call and returns a lookup
                // keyed by pipeline, which each group indexes below.
                var dataSourceConstraints = _dataSourceConstraintGenerator.GetConstraints(RefreshAndUpdatePipelineJobGroups.Select(g => g.Pipeline));

                // SelectMany flattens the per-group definitions; the helper is an iterator, so its
                // lists are built only as the sequence is enumerated.
                return RefreshAndUpdatePipelineJobGroups
                    .SelectMany(jg => CreateJobGroupParallelJobDefinitions(jg, materializeResultConstraint, dataSourceConstraints));
            }
        }

        private IEnumerable<IParallelJobDefinition> CreateJobGroupParallelJobDefinitions(
            RefreshPipelineAndUpdateDataSourceColumnJobGroup jobGroup,
            ParallelMaterializeResultJobConstraint materializeResultConstraint,
            ILookup<IPipeline, DataSourceJobConstraint> dataSourceConstraints)
        {
            // Every group's input-schema job plus every non-null add-column job across all groups,
            // not just this one. With two groups where only one updates columns, the list holds
            // three jobs. The step-schema definition receives this whole list.
            IReadOnlyList<IPipelineJob> preStepSchemaJobs = RefreshAndUpdatePipelineJobGroups
                .Select(g => g.RefreshInputSchemaJob)
                .Concat<IPipelineJob>(RefreshAndUpdatePipelineJobGroups.Select(g => g.AddDataSourceColumnJob).NotNull())
                .ToList();

            // All groups' step-schema jobs, handed to both the loader-schema and step-schema
            // definitions.
            IReadOnlyList<RefreshStepSchemasJob> refreshStepSchemaJobs = RefreshAndUpdatePipelineJobGroups.Select(g => g.RefreshStepSchemasJob).ToList();
            // ILookup returns an empty sequence for a missing key, so a pipeline with no generated
            // constraints gets an empty list rather than an exception.
            IEnumerable<DataSourceJobConstraint> constraintsForJob = dataSourceConstraints[jobGroup.Pipeline].ToList();

            yield return new ParallelRefreshLoaderSchemasJobDefinition(
                jobGroup.RefreshInputSchemaJob,
                refreshStepSchemaJobs,
                materializeResultConstraint,
                constraintsForJob);

            // Groups built without column updating have no add-column job, so no definition is
            // yielded for it.
            if (jobGroup.AddDataSourceColumnJob != null)
            {
                // The add-column definition is given this group's input-schema job alongside its
                // own job.
                yield return new ParallelAddPipelineDataSourceColumnJobDefinition(jobGroup.AddDataSourceColumnJob, jobGroup.RefreshInputSchemaJob);
            }

            yield return new ParallelRefreshStepSchemasJobDefinition(
                jobGroup.RefreshStepSchemasJob,
                refreshStepSchemaJobs,
                preStepSchemaJobs,
                materializeResultConstraint);

            // Likewise, the keys definition exists only for groups that update data source
            // columns, and it is given this group's step-schema job.
            if (jobGroup.UpdateDataSourceKeysJob != null)
            {
                yield return new ParallelUpdatePipelineDataSourceKeysJobDefinition(jobGroup.UpdateDataSourceKeysJob, jobGroup.RefreshStepSchemasJob);
            }
        }

        /// <summary>
        /// One pipeline per group, evaluated lazily from the group list.
        /// </summary>
        public IEnumerable<IPipeline> ModifiedPipelines => RefreshAndUpdatePipelineJobGroups.Select(j => j.Pipeline);
    }
}
