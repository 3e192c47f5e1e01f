namespace GarmeFen.Core.Resources.ImportExport
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GarmeFen.Core.Security;
    using Pelvazo.Text;
    using Pelvazo.Collections;

    #endregion

    /// <summary>
    /// Stamps business-intelligence resources with the active solution licence, and strips content
    /// the licence forbids on import.
    /// </summary>
    public static class LicensingController
    {
        /// <summary>
        /// True if the resource can be modified by the current active license provider
        /// </summary>
        /// <param name="resource"></param>
        /// <returns></returns>
        private static bool CanLicenseBeOverwritten(Resource resource)
        {
            // The check uses the solution name already on the resource, so content owned by
            // another solution is left untouched.
            return
                StaticSolutionsLicensingProvider.Current.CanBeModifiedByActiveLicense(resource.Properties.SolutionName);
        }

        /// <summary>
        /// Sets resource's solution name and license status based on current static licensing provider.  
        /// </summary>
        /// <param name="resource"></param>
        /// <param name="solutionName"></param>
        /// <param name="isLicensed"></param>
        public static void SetSolutionNameAndIsLicensedIfAllowed(Resource resource, string solutionName, bool isLicensed)
        {
            // Double-check that the resource is allowed to be changed from the current license
            if (CanLicenseBeOverwritten(resource))
                SetSolutionNameAndIsLicensed(resource, StaticSolutionsLicensingProvider.Current.GetSolutionName(solutionName), isLicensed);        
        }

        /// <summary>
        /// Performs no permission or licence check, so every caller must have checked first.
        /// </summary>
        private static void SetSolutionNameAndIsLicensed(Resource resource, string finalSolutionName, bool isLicensed)
        {
            resource.Properties.SolutionName = finalSolutionName;
            resource.Properties.Licensed = isLicensed;
        }

        /// <summary>
        /// Folders are skipped and any resource the active licence may not modify is silently
        /// passed over. Created and modified dates and users are overwritten with one publisher and
        /// one timestamp.
        /// </summary>
        public static void LicenseProtectResources(IEnumerable<Resource> resources, string solutionName, string publisherName, bool license)
        {
            // Checked before anything is changed, so a caller without permission changes nothing.
            if (!Permissions.AuthorizedPermissions.CanPerform(OrganizationPermissionAction.LicenseSolution))
                throw new SecurityException("Current user does not have permission to license resources",
                    SecurityText.NoPermissionToLicenseResources);

            // Resolved once so that every resource in the batch gets the same final solution name.
            string finalSolutionName = StaticSolutionsLicensingProvider.Current.GetSolutionName(solutionName);
            // One shared UTC time, so every stamped resource gets identical created and modified
            // dates.
            var now = DateTime.UtcNow;
            // An empty publisher name falls back to the publisher of the active licence.
            var publisher = new User
            {
                Name = publisherName.IsNotEmpty()
                    ? publisherName
                    : StaticSolutionsLicensingProvider.Current.ActiveLicensePublisher.PublisherName
            };

            // Set all allowed resources
            resources.Where(r => !(r is Folder) && CanLicenseBeOverwritten(r)).ForEach(r =>
            {
                // Must go through the private setter, because the licence check has already run in
                // the filter.
                SetSolutionNameAndIsLicensed(r, finalSolutionName, license);
                r.Properties.CreatedBy = publisher;
                r.Properties.ModifiedBy = publisher;
                r.Properties.Created = now;
                r.Properties.Modified = now;
            });
        }

        /// <summary>
        /// Remove disconnected resource items from the set that should not be imported because the license doesn't allow it.
        /// Returns empty folders that were removed.
        /// </summary>
        /// <param name="resourceSet"></param>
        /// <returns></returns>
        public static IEnumerable<Resource> RemoveUnlicensedContent(this DisconnectedResourceSet resourceSet)
        {

            // Before removing unlicensed resources, grab the empty folders so we can restore them later - this gets folders
            // that are empty BEFORE the removal.  We lose any information about what folders were empty before because of
            // external resources (since those can't be imported).
            IEnumerable<Resource> emptyFolders = resourceSet.AllResourceItems.Where(r => r.Resource is Folder && !r.HasNonFolderDescendants)
                                                                                .Select(r => r.Resource).ToList();


            // Only the resources removed by this step are returned. Folders pruned on the next
            // line are not included.
            IEnumerable<Resource> removedResources = resourceSet.RemoveWhere(r => !r.Resource.IsLicensedToView);

            // Remove empty folders if they aren't in the list we're keeping.  Also, we check the type so that external resources
            // are not treated as folders and deleted just because they don't have children (which is a requirement for empty folders).
            resourceSet.RemoveWhere(r => !emptyFolders.Contains(r.Resource) && r.Resource is Folder && !r.HasNonFolderDescendants);

            // The list of folders that were empty beforehand is snapshotted before removal, so
            // those folders survive while newly emptied ones are pruned.
            return removedResources;
        }
    }
}
