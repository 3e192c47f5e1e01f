/*
 * Decides whether two cube relationships are equivalent by delegating to CubeRelationshipHelpers,
 * and finds the first relationship state in a pipeline that is equivalent to a given one.
 */
using System.Linq;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines
{
    [SingleInstance(As = new[] { typeof(ICubeRelationshipComparer) })]
    public class CubeRelationshipComparer : ICubeRelationshipComparer
    {
        public bool AreEquivalent(ICubeRelationshipState left, ICubeRelationshipState right)
        {
            return CubeRelationshipHelpers.AreEquivalent(left, right);
        }

        public ICubeRelationshipState FindEquivalent(IPipeline pipeline, ICubeRelationshipState relationship)
        {
            // Returns null when no state in the pipeline matches.
            return pipeline.State.CubeRelationshipsState.CubeRelationshipStates.FirstOrDefault(r => AreEquivalent(r, relationship));
        }
    }    
}
