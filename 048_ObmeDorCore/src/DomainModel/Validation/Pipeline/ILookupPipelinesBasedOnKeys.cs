/*
 * For hydrated lookup settings, finds the pipelines that are matched on their keys and,
 * separately, the pipelines that are not matched on keys. Each pipeline in the second group is
 * paired with a Maybe of its remote column references.
 */
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface ILookupPipelinesBasedOnKeys
    {
        IEnumerable<IPipeline> FindLookupPipelinesBasedOnKeys(IHydratedLookupSettings lookupSettings);

        IEnumerable<(IPipeline pipeline, Maybe<IReadOnlyList<IRemoteColumnReference>> remoteColumnReferences)> FindLookupPipelinesNotBasedOnKeys(IHydratedLookupSettings lookupSettings);
    }
}
