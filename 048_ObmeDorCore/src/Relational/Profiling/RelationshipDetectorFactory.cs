/*
 * Assembles a data-based relationship detector for one model and operation. Long-lived
 * collaborators arrive through the constructor and are stored untouched. Each
 * CreateDataDetectedRelationshipDetector call builds a fresh candidate-detection chain around the
 * given model. It then hands that chain, together with the stored collaborators and the call's
 * context, previewer and options, to a new DataRelationshipDetector.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.Source;

namespace ObmeDor.Core.Relational.Profiling
{
    /// <summary>
    /// Registered per dependency and exposed only as IRelationshipDetectorFactory, so each consumer
    /// that resolves the interface gets its own factory instance.
    /// </summary>
    [InstancePerDependency(As = new []{typeof(IRelationshipDetectorFactory)})]
    class RelationshipDetectorFactory : IRelationshipDetectorFactory
    {
        readonly IDataSourceRelationshipsProvider dataSourceRelationshipsProvider;
        // The field name differs from its type name; it supplies pipelines for data suppliers and
        // is passed on unchanged to the detector.
        readonly IPipelineDataSuppliersProvider pipelinesFromDataSuppliersProvider;
        readonly IRelationshipCandidateProfiler relationshipCandidateProfiler;
        readonly IPipelineTypeJudge pipelineTypeJudge;
        readonly IShouldDetectDataRelationshipBetweenColumnsJudge shouldDetectDataRelationshipBetweenColumnsJudge;
        readonly IRelationshipCandidateScorer relationshipCandidateScorer;
        readonly ICandidateToRelationshipCreator candidateToRelationshipCreator;

        public RelationshipDetectorFactory(IDataSourceRelationshipsProvider dataSourceRelationshipsProvider, 
            IPipelineDataSuppliersProvider pipelinesFromDataSuppliersProvider,
            IRelationshipCandidateProfiler relationshipCandidateProfiler,
            IPipelineTypeJudge pipelineTypeJudge, 
            IShouldDetectDataRelationshipBetweenColumnsJudge shouldDetectDataRelationshipBetweenColumnsJudge,
            IRelationshipCandidateScorer relationshipCandidateScorer,
            ICandidateToRelationshipCreator candidateToRelationshipCreator)
        {
            this.dataSourceRelationshipsProvider = dataSourceRelationshipsProvider;
            this.pipelinesFromDataSuppliersProvider = pipelinesFromDataSuppliersProvider;
            this.relationshipCandidateProfiler = relationshipCandidateProfiler;
            this.pipelineTypeJudge = pipelineTypeJudge;
            this.shouldDetectDataRelationshipBetweenColumnsJudge = shouldDetectDataRelationshipBetweenColumnsJudge;
            this.relationshipCandidateScorer = relationshipCandidateScorer;
            this.candidateToRelationshipCreator = candidateToRelationshipCreator;
        }

        public IDataRelationshipDetector CreateDataDetectedRelationshipDetector(IReadOnlyModel model,
           IWarehouseOperationContext warehouseOperationContext,
           IRelationshipCandidatePreviewer relationshipCandidatePreviewer,
           RelationshipDetectionOptions options)
        {
            // The pipeline-pair judge is built from the model passed in, so a new one is created
            // on each call, while the column judge is the single injected instance shared across
            // calls.
            var pairRelationshipCandidateDetector = new PipelinePairRelationshipCandidateDetector(new ShouldDetectDataRelationshipBetweenPipelinesJudge(model), shouldDetectDataRelationshipBetweenColumnsJudge);
            // The candidate detector wraps the pair detector and also takes the model and the
            // shared pipeline type judge.
            var relationshipCandidateDetector = new RelationshipCandidateDetector(model, pairRelationshipCandidateDetector, pipelineTypeJudge);

            // Arguments go positionally to DataRelationshipDetector's constructor, so their order
            // must match its parameter list.
            return new DataRelationshipDetector(
                        model,
                        warehouseOperationContext, 
                        relationshipCandidatePreviewer, 
                        options, 
                        dataSourceRelationshipsProvider,
                        relationshipCandidateDetector,
                        relationshipCandidateScorer,
                        relationshipCandidateProfiler,
                        candidateToRelationshipCreator,
                        pipelinesFromDataSuppliersProvider);
        }
    }
}
