/*
 * Finds the nearest SolutionFolderResource above any resource passed in, by handing it and the
 * injected insecure resource service to FindResourceInAncestors; nothing is cached, so each call
 * searches again.
 */
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Helper
{
    public class GlobalSolutionFolderResourceProvider : IGlobalSolutionFolderResourceProvider
    {
        private readonly IInsecureResourceService _insecureResourceService;

        public GlobalSolutionFolderResourceProvider(IInsecureResourceService insecureResourceService)
        {
            _insecureResourceService = insecureResourceService;
        }

        public Maybe<SolutionFolderResource> FindSolutionFolderResource(Resource resource)
        {
            return resource.FindResourceInAncestors<SolutionFolderResource>(_insecureResourceService);
        }
    }
}
