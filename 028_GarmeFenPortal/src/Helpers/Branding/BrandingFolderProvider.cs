/*
 * Returns the branding folder for the current organization, creating it on first use. GetOrCreate
 * resolves the folder's resource name to an id through the resource loader and reads that resource
 * back as a Folder. When no id resolves, it builds a new folder under the organization's root
 * policy and saves it through the repository.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Helpers.Branding
{
    public class BrandingFolderProvider : IBrandingFolderProvider
    {
        private static readonly object _lock = new object();
        
        private readonly IOrganization _organization;
        private readonly IPolicyAccess _policyAccess;
        private readonly IStringParsingResourceLoader _resourceLoader;
        private readonly IInsecureResourceService _insecureResourceService;
        private readonly IResourceRepository _resourceRepository;

        public BrandingFolderProvider(
            IOrganization organization,
            IPolicyAccess policyAccess,
            IStringParsingResourceLoader resourceLoader,
            IInsecureResourceService insecureResourceService,
            IResourceRepository resourceRepository)
        {
            _organization = organization;
            _policyAccess = policyAccess;
            _resourceLoader = resourceLoader;
            _insecureResourceService = insecureResourceService;
            _resourceRepository = resourceRepository;
        }
        
        public Folder GetOrCreate()
        {
            var folderName = BrandingResource.Folder.GetResourceName();

            // The lock is static, so every instance shares it. It serializes the
            // resolve-then-create sequence, so two concurrent callers cannot both miss the folder
            // and each create one.
            lock (_lock)
            {
                return _resourceLoader.ResolvePath(folderName, _organization).Maybe()
                    .Select(id => (Folder)_insecureResourceService.GetResourceForRead(id))
                    .Or(() =>
                    {
                        var folder = new Folder(folderName);
                        // The new folder takes the organization's root policy as its root before
                        // it is saved.
                        var policy = _policyAccess.GetPolicyForRead((Guid)_organization.RootPolicyId);
                        folder.SetRoot(policy);
                        _resourceRepository.SystemCreate(folder);
                        return folder;
                    });
            }
        }
    }
}
