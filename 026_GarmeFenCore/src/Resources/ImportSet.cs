/*
 * Immutable pair returned together: a disconnected resource set and the resources found to be
 * invalid.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Resources;

public class ImportSet
{
    public ImportSet(DisconnectedResourceSet disconnectedResourceSet, IEnumerable<Resource> invalidResources)
    {
        DisconnectedResourceSet = disconnectedResourceSet;
        InvalidResources = invalidResources;
    }

    public DisconnectedResourceSet DisconnectedResourceSet { get; }
    public IEnumerable<Resource> InvalidResources { get; }
}
