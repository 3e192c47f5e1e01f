/*
 * Returns the Folder resources found anywhere beneath a given resource, searched through the
 * static secure resource service on behalf of the current user, and registered as one shared
 * instance.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Resources
{
    [SingleInstance(As=new[]{typeof(IDescendantModelFoldersProvider)})]
    public class DescendantModelFoldersProvider : IDescendantModelFoldersProvider
    {
        public IEnumerable<Folder> GetDescendantModelFolders(Guid resourceId)
        {
            return SecureResourceService.Static.SearchDescendantResourcesOfType<Folder>(resourceId, User.CurrentUser);
        }
    }
}
