/*
 * Declares finding the model resource above a given resource, as a Maybe that may be empty.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IResourceModelAncestorService{
    Maybe<IModelResource> FindAncestorModelResource(IResource resource);
}
