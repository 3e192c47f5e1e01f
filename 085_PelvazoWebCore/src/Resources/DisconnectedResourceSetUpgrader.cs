/*
 * Prepares a disconnected resource set for import by changing it in place. It strips resources
 * whose type is not exportable, nulls the server connection info of connection-bearing resources,
 * and clears system and read-only flags. It then moves link-imported resources into the supporting
 * resources and fills in missing relative paths. The unexportable resources it removes are
 * collected and handed back to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;

namespace Pelvazo.Web.Core.Resources
{
    public class DisconnectedResourceSetUpgrader
    {
        private readonly DisconnectedResourceSet resourceSet;

        public DisconnectedResourceSetUpgrader(DisconnectedResourceSet resourceSet)
        {
            this.resourceSet = resourceSet;
            InvalidResources = new List<Resource>();
        }

        /// <summary>
        /// Never cleared, so calling EnsureUpgraded a second time appends to the same list that was
        /// returned before.
        /// </summary>
        private IList<Resource> InvalidResources { get; }

        /// <summary>
        ///     Ensures the upgraded.
        /// </summary>
        /// <returns>
        ///     Resources that were removed because they are not importable
        /// </returns>
        public IEnumerable<Resource> EnsureUpgraded()
        {
            // Removal runs first so later steps never touch discarded resources, and paths are
            // generated last so they reflect where resources end up after the move.
            RemoveInvalidResources();
            ClearAllDataSourceReferences();
            EnsureNoneMarkedSystemContent();
            EnsureNoneMarkedReadOnlyContent();
            MoveSupportingResourcesToSupportingFolder();
            EnsureRelativePaths();
            return InvalidResources;
        }


        private void RemoveInvalidResources()
        {
            // Exportability is looked up by the runtime type of each wrapped resource, and
            // whatever RemoveWhere takes out is kept for the return value.
            InvalidResources
                .AddRange(resourceSet.RemoveWhere(r => !ResourceTypeInfoManager.Instance.GetTypeInfo(r.Resource.GetType()).IsExportable));
        }

        private void ClearAllDataSourceReferences()
        {
            // Only non-default, non-empty connections are touched, and each is cast to
            // IDatabaseConnectionInfo before its ServerConnectionInfo is set to null.
            resourceSet.AllResources.OfType<IRequiresACubeConnection>().Select(cc => cc.Connection).NotDefaultOrEmpty().ForEach(c => ((IDatabaseConnectionInfo)c).ServerConnectionInfo = null);
        }

        private void EnsureNoneMarkedSystemContent()
        {
            foreach (var r in resourceSet.AllResources.Where(r => r.Properties.SystemResource))
            {
                r.Properties.SystemResource = false;
                // The unique id is dropped together with the system flag.
                r.UniqueId = null;
            }
        }

        private void EnsureNoneMarkedReadOnlyContent()
        {
            foreach (var r in resourceSet.AllResources.Where(r => r.Properties.IsReadOnly))
            {
                r.Properties.IsReadOnly = false;
            }
        }

        private void MoveSupportingResourcesToSupportingFolder()
        {
            // The preorder walk also reaches nested children, and ToList captures the matches
            // before RemoveWhere so they can be re-added below.
            var importedFromLink = resourceSet.RootResources.TreePreorder(r => r.Children).Where(r => r.ImportedFromLink).ToList();
            resourceSet.RemoveWhere(r => r.ImportedFromLink);
            if (importedFromLink.Any())
            {
                resourceSet.AddSupportingResources(importedFromLink);
            }
        }

        private void EnsureRelativePaths()
        {
            // Items that already have an original relative path keep it.
            foreach (var r in resourceSet.AllResourceItems.Where(r => r.OriginalRelativePath.None()))
            {
                r.ReplaceRelativePath(resourceSet.GeneratePathFromRootTo(r));
            }
        }
    }
}
