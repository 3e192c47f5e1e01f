/*
 * Prepares a deserialized resource set for import by removing resources whose type is not
 * exportable and stripping settings that tie the rest to where they came from. EnsureUpgraded runs
 * its steps in a fixed order against the one shared set. It first removes invalid resources, then
 * clears connection server info and unsets the system and read-only flags. Next it moves
 * link-imported resources into the supporting resources, and last it fills in missing relative
 * paths. Removed resources build up in InvalidResources, which is handed back to the caller.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using Pelvazo.Query.Connections;

namespace GarmeFen.Resources
{
    public class DisconnectedResourceSetUpgrader
    {
        DisconnectedResourceSet _resourceSet;

        public DisconnectedResourceSetUpgrader(DisconnectedResourceSet resourceSet)
        {
            _resourceSet = resourceSet;
            InvalidResources = new List<Resource>();
        }

        private List<Resource> InvalidResources { get; }

        public IEnumerable<Resource> EnsureUpgraded()
        {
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
            // Exportability is looked up by the runtime type of the wrapped r.Resource. Whatever
            // RemoveWhere takes out of the set is added to InvalidResources.
            InvalidResources.AddRange(_resourceSet.RemoveWhere(r => !ResourceTypeInfoManager.Instance.GetTypeInfo(r.Resource.GetType()).IsExportable));
        }

        private void ClearAllDataSourceReferences()
        {
            _resourceSet.AllResources
                .OfType<IRequiresACubeConnection>()
                .Select(cc => cc.Connection)
                .NotNull()
                .ForEach(c => c.ServerConnectionInfo = null);
        }

        private void EnsureNoneMarkedSystemContent()
        {
            foreach (var systemResource in _resourceSet.AllResources.Where(r => r.Properties.SystemResource))
            {
                systemResource.Properties.SystemResource = false;
                // A resource that loses its system flag also loses its UniqueId.
                systemResource.UniqueId = null;
            }
        }

        private void EnsureNoneMarkedReadOnlyContent()
        {
            foreach (var readonlyResource in _resourceSet.AllResources.Where(r => r.Properties.IsReadOnly))
            {
                readonlyResource.Properties.IsReadOnly = false;
            }
        }

        private void MoveSupportingResourcesToSupportingFolder()
        {
            // ToList collects the preorder walk of the roots and their children before the removal
            // on the next line. A lazy query would instead be enumerated only after those
            // resources had been removed.
            var supportingResources = _resourceSet.RootResources.TreePreorder(r => r.Children).Where(r => r.ImportedFromLink).ToList();
            _resourceSet.RemoveWhere(r => r.ImportedFromLink);

            // AddSupportingResources is called only when at least one link-imported resource was
            // found.
            if (supportingResources.Any())
            {
                _resourceSet.AddSupportingResources(supportingResources);
            }
        }

        private void EnsureRelativePaths()
        {
            // Only items with no OriginalRelativePath get a path, built from the root down to that
            // item.
            foreach (var resource in _resourceSet.AllResourceItems.Where(r => r.OriginalRelativePath.None()))
            {
                resource.ReplaceRelativePath(_resourceSet.GeneratePathFromRootTo(resource));
            }
        }
    }
}
