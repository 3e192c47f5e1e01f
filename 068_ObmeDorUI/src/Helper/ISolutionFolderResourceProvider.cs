/*
 * Declares a parameterless solution folder resource lookup, returned as a possibly empty Maybe.
 */
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper;

public interface ISolutionFolderResourceProvider
{
    Maybe<SolutionFolderResource> FindSolutionFolderResource();
}
