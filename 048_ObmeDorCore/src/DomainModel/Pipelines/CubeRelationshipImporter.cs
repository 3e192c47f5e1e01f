/*
 * Adds a cube relationship state to a pipeline unless an equivalent one is already there. It uses
 * the comparer to search, the hydrater to wrap the state in a relationship object, the name
 * generator to pick a name, and the mutator to record the state in the pipeline.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class CubeRelationshipImporter : ICubeRelationshipImporter
    {
        private readonly ICubeRelationshipComparer _cubeRelationshipComparer;
        private readonly IRelationshipNameGenerator _relationshipNameGenerator;
        private readonly IPipelineRelationshipMutator _relationshipMutator;
        private readonly ICubeRelationshipHydrater _cubeRelationshipHydrater;
        private readonly IPipelineReferenceFactory _pipelineReferenceFactory;

        public CubeRelationshipImporter(
            ICubeRelationshipComparer cubeRelationshipComparer,
            IRelationshipNameGenerator relationshipNameGenerator,
            IPipelineRelationshipMutator relationshipMutator,
            ICubeRelationshipHydrater cubeRelationshipHydrater,
            IPipelineReferenceFactory pipelineReferenceFactory)
        {
            _cubeRelationshipComparer = cubeRelationshipComparer;
            _relationshipNameGenerator = relationshipNameGenerator;
            _relationshipMutator = relationshipMutator;
            _cubeRelationshipHydrater = cubeRelationshipHydrater;
            _pipelineReferenceFactory = pipelineReferenceFactory;
        }
        
        public ICubeRelationshipState ImportRelationship(IPipeline pipeline, ICubeRelationshipState relationship)
        {
            var existing = _cubeRelationshipComparer.FindEquivalent(pipeline, relationship);

            // An equivalent relationship wins: it is returned as it is, and the passed state is
            // neither renamed nor added.
            if (existing != null)
            {
                return existing;    
            }

            var hydrated = _cubeRelationshipHydrater.Hydrate(relationship, _pipelineReferenceFactory);

            // The name is assigned on the hydrated object and is generated against the
            // default-culture names of every relationship already in the pipeline.
            hydrated.Name = _relationshipNameGenerator.GenerateRelationshipName(
                hydrated,
                pipeline.AllRelationships.Select(r => r.Name.DefaultCultureValue));


            // The state passed in, not the hydrated object, is what gets added and returned.
            _relationshipMutator.AddCubeRelationship(pipeline, relationship);

            return relationship;
        }        
    }
}
