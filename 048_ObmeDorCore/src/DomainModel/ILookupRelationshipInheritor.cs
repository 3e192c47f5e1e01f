/*
 * Given a pipeline and its new hydrated lookup settings, yields the cube relationship states it
 * inherits.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel
{
    public interface ILookupRelationshipInheritor
    {
        IEnumerable<ICubeRelationshipState> InheritRelationships(IPipeline pipeline, IEnumerable<IHydratedLookupSettings> newLookups);
    }
}
