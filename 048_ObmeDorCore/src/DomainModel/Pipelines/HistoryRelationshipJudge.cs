/*
 * Decides whether a cube relationship points at a history pipeline. It resolves the relationship's
 * primary-key pipeline and asks the history step provider for that pipeline's history step.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using Pelvazo.Utilities;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    /// <inheritdoc />
    [SingleInstance(As = [typeof(IHistoryRelationshipJudge)])]
    public class HistoryRelationshipJudge : IHistoryRelationshipJudge
    {
        private readonly IHistoryStepProvider _historyPipelineLocator;

        /// <summary>
        /// Instantiate a <see cref="HistoryRelationshipJudge"/>.
        /// </summary>
        /// <param name="historyStepProvider">Repository for getting a pipeline's history step.</param>
        public HistoryRelationshipJudge(IHistoryStepProvider historyStepProvider)
        {
            _historyPipelineLocator = historyStepProvider;
        }

        /// <inheritdoc />
        public bool IsRelationshipToHistoryPipeline(ICubeRelationship relationship)
        {
            var primaryKeyPipeline = relationship.ResolvePrimaryKey();
            // The lookup goes through Safe on the resolved pipeline, and the answer is true
            // exactly when a non-null step comes back.
            var historyStep = primaryKeyPipeline.Safe(_historyPipelineLocator.GetHistoryStep);
            if (historyStep is not null)
            {
                return true;
            }

            return false;
        }
    }
}
