/*
 * Declares a lookup from a given resource to a solution folder resource, returned as a Maybe that
 * may be empty.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface IGlobalSolutionFolderResourceProvider
{
    Maybe<SolutionFolderResource> FindSolutionFolderResource(Resource resource);
}
