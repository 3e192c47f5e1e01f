/*
 * Works out which resource types need a schema upgrade by comparing each type's current schema
 * version from the resource type provider with the versions last persisted in settings. It can
 * also save the current versions as the new persisted snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Settings.New;
using Pelvazo.Collections;
using ResourceSchemaVersionsSetting = GarmeFen.Core.Settings.New.ResourceSchemaVersions;

namespace GarmeFen.Portal
{
    [SingleInstanceAttribute(As = new[] { typeof(IResourceSchemaVersions) })]
    public class ResourceSchemaVersions : IResourceSchemaVersions
    {
        private readonly ISystemSettingsStore _settingsStore;
        private readonly ResourceSchemaVersionsSetting _resourceSchemaVersions;
        private readonly IResourceTypeProvider _resourceTypes;

        public ResourceSchemaVersions(
            ISystemSettingsStore settingsStore,
            IResourceTypeProvider resourceTypes,
            ResourceSchemaVersionsSetting resourceSchemaVersions)
        {
            _settingsStore = settingsStore;
            _resourceTypes = resourceTypes;
            _resourceSchemaVersions = resourceSchemaVersions;
        }

        public IEnumerable<string> ResourceTypesThatRequireUpgrades
        {
            get
            {
                // A type with no persisted version is treated as 0.0, so a new type at 1.2 is
                // listed. A type persisted at 1.2 with current version 1.2 is not.
                var persistedSchemaVersions = _resourceSchemaVersions.Value;
                var resourcesThatRequireUpgrades = Current
                    .Where(t => (persistedSchemaVersions.Get(t.Key) ?? new Version(0, 0)) < t.Value)
                    .Keys();

                return resourcesThatRequireUpgrades;
            }
        }

        public IReadOnlyCollection<ResourceTypeToUpgrade> ResourceTypesToUpgrade
            => ResourceTypesThatRequireUpgrades.Select(name => new ResourceTypeToUpgrade(name, Current[name])).ToList();

        // Rebuilt from the provider on every access and keyed by type name. Two types with the
        // same name would make ToDictionary throw.
        public IReadOnlyDictionary<string, Version> Current => _resourceTypes.ResourceTypes.ToDictionary(t => t.Key.Name, t => t.Value.CurrentSchemaVersion);

        public void SaveSnapshot()
        {
            // Writes the whole current name-to-version map into the persisted setting through the
            // store's change call.
            _settingsStore.ChangeSettings(writer => writer.Set(_resourceSchemaVersions, Current));
        }
    }
}
