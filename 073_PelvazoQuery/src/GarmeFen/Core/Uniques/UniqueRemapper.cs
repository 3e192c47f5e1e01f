using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Uniques
{
    /// <summary>
    /// Points the references of a container at the new ids of uniques that were given new ids (old id to new id);
    /// references to any other unique are left as they are.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUniqueRemapper) })]
    public class UniqueRemapper : IUniqueRemapper
    {
        public void Remap(IReadOnlyDictionary<Guid, Guid> remappedUniqueIds, IReferencesContainer referencesContainer)
        {
            foreach (var reference in referencesContainer.RemappableReferences)
            {
                if (remappedUniqueIds.TryGetValue(reference.TargetId, out var newId))
                    reference.Remap(newId);
            }
        }

        /// <summary>Resources that hold no references to uniques are left as they are.</summary>
        public void Remap(IReadOnlyDictionary<Guid, Guid> remappedUniqueIds, Resource resource)
        {
            if (resource is IReferencesContainer referencesContainer)
                Remap(remappedUniqueIds, referencesContainer);
        }
    }
}
