/*
 * Answers whether looking up the referenced pipeline through the given remote columns can
 * introduce duplicates; the columns arrive as a read-only list.
 */
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.Core.DomainModel.Validation.Pipeline
{
    public interface ILookupMappingsIntroduceDuplicatesJudge
    {
        bool LookupMappingsIntroduceDuplicates(IPipeline referencedPipeline, 
                                               IReadOnlyList<IRemoteColumnReference> remoteColumns);
    }
}
