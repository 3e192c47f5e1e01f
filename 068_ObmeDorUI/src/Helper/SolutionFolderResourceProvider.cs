/*
 * Finds the SolutionFolderResource above one resource fixed at construction, searching on first
 * request and reusing that result.
 */
using System;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    public class SolutionFolderResourceProvider : ISolutionFolderResourceProvider
    {
        private readonly Lazy<Maybe<SolutionFolderResource>> _modelResource;

        public SolutionFolderResourceProvider(Resource resource, IInsecureResourceService insecureResourceService)
        {
            // Lazy runs the search on the first Value read only; later calls get the same Maybe.
            _modelResource = new Lazy<Maybe<SolutionFolderResource>>(() => resource.FindResourceInAncestors<SolutionFolderResource>(insecureResourceService));
        }

        public Maybe<SolutionFolderResource> FindSolutionFolderResource()
        {
            return _modelResource.Value;
        }

    }
}
