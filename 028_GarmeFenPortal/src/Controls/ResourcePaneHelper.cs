/*
 * Opens editor panes for new resources and picks their parent folder. OpenNewResourcePane creates
 * a default resource of the requested type and chooses the pane kind through CreateResourcePane.
 * It then climbs from a starting parent to the nearest ancestor that may contain the new resource,
 * and opens the pane in the page's multipane view.
 */
using System;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.UserControls;
using Pelvazo.Query;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Controls
{
    public static class ResourcePaneHelper
    {
        public static void OpenNewResourcePane(Type resourceType, Guid? parentId, object newResourceParameters, string pageKey)
        {
            var resourcePane = 
                CreateResourcePane(
                    new ResourceReference<Resource>(Resource.CreateDefault(resourceType, OrganizationProfile.Current, newResourceParameters)), ResourceControlType.Editor);
            
            var view = MultipaneViewController.ForPageKey(pageKey);

            var activePane = view.ActivePane as ResourcePane;
            // An explicit parentId wins. Without one, the active pane's resource is the starting
            // point, or null when the active pane is not a ResourcePane.
            var parent = parentId == null ? activePane?.ResourceReference.ResourceForRead : PersistenceSettings.Manager.GetResource(parentId.Value);

            var potentialParent = GetClosestContainer(parent, resourcePane.ResourceReference.ResourceForRead);

            // If no container qualifies, the personal folder is used, and failing that the
            // organization's public folder.
            resourcePane.ResourceReference.ResourceForWrite.Parent = potentialParent ?? (OrganizationProfile.Current.PersonalFolder?.Value ?? Organization.CurrentSafe.PublicFolder);

            view.CreatePaneAndSwitch(resourcePane);
        }

        internal static ResourcePane CreateResourcePane(IResourceReference resourceReference, ResourceControlType viewMode)
        {
            if (!ResourceViewIndex.Static[resourceReference.ResourceTypeName].HasReactView) return new WebFormsResourcePane(resourceReference, viewMode);
            return new UserControls.Explorer.ReactResourcePane(resourceReference, viewMode);
        }

        static Resource GetClosestContainer(Resource potentialParent, Resource newChildResource)
        {
            if (potentialParent == null) return null;
            // System content and resources that cannot hold this child are skipped by recursing to
            // their parent; reaching a null parent ends with null.
            if (!ResourceTypeInfoManager.Instance.CanBeChildOf(newChildResource, potentialParent) ||
                potentialParent.IsSystemContent) return GetClosestContainer(potentialParent.Parent, newChildResource);
            return potentialParent;
        }
    }
}
