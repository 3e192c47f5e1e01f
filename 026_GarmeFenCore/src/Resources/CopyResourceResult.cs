/*
 * Pairs a prepared resource set with a map from old resource ids to new ones. Both values are
 * given once at construction and only read afterwards.
 */
namespace GarmeFen.Core.Resources
{
    using System;
    using System.Collections.Generic;

    public class CopyResourceResult
    {
        public CopyResourceResult(IPreparedResourceSet resourceSet,
                                  IReadOnlyDictionary<Guid, Guid> oldToNewResourceIdMap)
        {
            this.ResourceSet = resourceSet;
            this.OldToNewResourceIdMap = oldToNewResourceIdMap;
        }

        public IPreparedResourceSet ResourceSet { get; }
        /// <summary>
        /// Keys are ids before copying and values are ids after. The dictionary passed in is stored
        /// by reference.
        /// </summary>
        public IReadOnlyDictionary<Guid, Guid> OldToNewResourceIdMap { get; }
    }
}
