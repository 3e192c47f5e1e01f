/*
 * Decides whether any part of a lookup's path points at a relationship that cannot be resolved or
 * whose primary key reference is absent or invalid; an empty path gives false.
 */
using System.Linq;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Validation.Transform
{
  using IRelationship = Pipelines.IRelationship;

  [SingleInstance(As = new[] { typeof(ILookupHasMissingRelationshipOrPipelinesJudge) })]
  internal class LookupHasMissingRelationshipOrPipelinesJudge : ILookupHasMissingRelationshipOrPipelinesJudge
  {
    public bool LookupHasMissingRelationshipOrPipelines(IHydratedLookupSettings lookup)
    {
      return
        lookup
        .LookupPath.Any(RelationshipOrPipelineMissing);
    }

    private static bool RelationshipOrPipelineMissing(ILookupPathPart pathPart)
    {
      var relationship = pathPart.RelationshipReference.Resolve();

      // The null-conditional makes a null relationship read as a missing key, and || stops before
      // IsValid is read on a null reference.
      return relationship?.PrimaryKeyReference == null || !relationship.PrimaryKeyReference.IsValid;
    }
  }
}
