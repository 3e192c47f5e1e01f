/*
 * Adds a flexible relationship state to a pipeline unless an equivalent one already exists, in
 * which case the existing state is returned.
 */
using System.Linq;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    public class FlexibleRelationshipImporter : IFlexibleRelationshipImporter
    {
        private readonly IRelationshipNameGenerator _nameGenerator;
        private readonly IPipelineRelationshipMutator _relationshipMutator;
        private readonly IFlexibleRelationshipComparer _relationshipComparer;

        public FlexibleRelationshipImporter(IRelationshipNameGenerator nameGenerator,
            IPipelineRelationshipMutator relationshipMutator,
            IFlexibleRelationshipComparer relationshipComparer)
        {
            _nameGenerator = nameGenerator;
            _relationshipMutator = relationshipMutator;
            _relationshipComparer = relationshipComparer;
        }

        public IFlexibleRelationshipState ImportRelationship(IPipeline pipeline,
            IFlexibleRelationshipState relationship)
        {
            // Hydrating against the target pipeline makes the comparison see the relationship as
            // that pipeline would.
            var importedRelationship = _relationshipComparer
                .HydrateRelationship(pipeline, relationship);
            var equivalentRelationship =
                _relationshipComparer.FindEquivalent(pipeline, importedRelationship);
            // When an equivalent exists, nothing is named or added, and the caller receives the
            // pipeline's stored state instead of its own.
            if (equivalentRelationship != null)
                return equivalentRelationship;

            // The name is generated from the relationship and the default-culture names of all
            // relationships already in the pipeline.
            importedRelationship.Name = _nameGenerator.GenerateRelationshipName(
                importedRelationship, 
                pipeline.AllRelationships.Select(r => r.Name.DefaultCultureValue));
            
            // The state passed in is added and returned as the same instance.
            _relationshipMutator.AddFlexibleRelationship(pipeline, relationship);
            return relationship;
        }
    }
}
