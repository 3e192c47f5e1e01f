/*
 * Background job that deletes relationships whose primary key side no longer points at a pipeline
 * in the model. It snapshots the model's pipelines into a set, walks each pipeline's
 * relationships, tests each one against that set, and deletes the failing ones through the
 * relationship mutator.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Serilog;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.Jobs;

namespace ObmeDor.UI.Controllers.Helper.Solution
{
    public class RemoveRelationshipsWithMissingPrimaryKeyJob : Job
    {
        private readonly IReadOnlyModel _model;
        private readonly IPipelineRelationshipMutator _relationshipMutator;

        public RemoveRelationshipsWithMissingPrimaryKeyJob(IReadOnlyModel model, IPipelineRelationshipMutator relationshipMutator)
        {
            _model = model;
            _relationshipMutator = relationshipMutator;
        }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.LogAndContinue;

        protected override void PerformAction(ILogger logger, CancellationToken cancellationToken)
        {
            // Built once so that every membership test below is a hash lookup rather than a scan
            // of the pipeline list.
            var allPipelines = _model.AllPipelines.ToHashSet();
            _model.AllPipelines.ForEach(p => RemovePipelineRelationshipsWithMissingPrimaryKey(p, allPipelines));
        }

        private void RemovePipelineRelationshipsWithMissingPrimaryKey(IPipeline pipeline, ISet<IPipeline> allPipelines)
        {
            pipeline.AllRelationships
                    .Where(r => PrimaryKeyDoesNotExist(r, allPipelines))
                    .ForEach(r => _relationshipMutator.DeleteRelationship(pipeline, r.Id));
        }

        private static bool PrimaryKeyDoesNotExist(IRelationship relationship, ISet<IPipeline> allPipelines)
        {
            var primaryKeyPipeline = relationship.ResolvePrimaryKey();

            // A relationship counts as broken both when its primary key resolves to nothing and
            // when it resolves to a pipeline absent from the model's set.
            return primaryKeyPipeline == null || !allPipelines.Contains(primaryKeyPipeline);
        }
    }
}
