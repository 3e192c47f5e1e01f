/*
 * Gives IResourceHistoryReference a type switch that runs the revision handler or the checkpoint
 * handler and returns that handler's result.
 */
using System;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Portal.Controllers
{
    public static class ResourceHistoryReferenceExtensions
    {
        [Pure]
        public static T Match<T>(
            this IResourceHistoryReference reference,
            [InstantHandle] Func<RevisionReference, T> revision,
            [InstantHandle] Func<CheckpointReference, T> checkpoint)
        {
            switch (reference)
            {
                case RevisionReference reviRef:
                    return revision(reviRef);

                case CheckpointReference cpRef:
                    return checkpoint(cpRef);

                // A null reference or any other implementation lands here and throws, rather than
                // returning a default.
                default:
                    throw new ArgumentOutOfRangeException(nameof(reference), reference, null);
            }
        }
    }
}
