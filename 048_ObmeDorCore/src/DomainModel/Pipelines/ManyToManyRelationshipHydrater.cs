/*
 * Builds a ManyToManyRelationship around the given state and factory. It is registered as one
 * shared Autofac instance behind IManyToManyRelationshipHydrater and keeps no fields of its own.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Pipelines;

/// <summary>
/// The implementation of <see cref="IManyToManyRelationshipHydrater" />.
/// </summary>
[SingleInstance(As = new[] { typeof(IManyToManyRelationshipHydrater) })]
public class ManyToManyRelationshipHydrater : IManyToManyRelationshipHydrater
{
    public IManyToManyRelationship Hydrate(IManyToManyRelationshipState manyToManyRelationshipState, IPipelineReferenceFactory pipelineReferenceFactory)
    {
        return new ManyToManyRelationship(manyToManyRelationshipState,pipelineReferenceFactory);
    }
}
