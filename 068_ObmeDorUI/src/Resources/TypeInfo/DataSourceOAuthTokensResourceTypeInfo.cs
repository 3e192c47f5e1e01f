/*
 * Describes the hidden OAuth token resource: it cannot be exported, cannot be top level and cannot
 * be pasted, and it lives only inside a data source or a published data source. Its current schema
 * version is not hard-coded. OAuthTokensResourceVersions reads the public static fields of
 * OAuthTokensResourceVersion by reflection and takes the highest value, so adding a constant there
 * raises the current version without changing the type info. Upgrades between V2019P1 and that
 * latest version come from a separate upgrader provider.
 */
namespace ObmeDor.UI.Resources.TypeInfo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using GarmeFen.Core.Resources;
    using ObmeDor.UI.Resources.Serialization;

    public class DataSourceOAuthTokensResourceTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            get { return OAuthTokensResourceVersions.LatestVersion; }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get
            {
                // Pinned to the oldest constant in OAuthTokensResourceVersion, so the declared
                // schema range runs from 2019.1 up to LatestVersion.
                return OAuthTokensResourceVersion.V2019P1;
            }
        }

        public override string LocalizedName
        {
            get { return Localization.OAuthTokensText.OAuthTokensResourceName; }
        }

        public override bool IsVisible
        {
            get { return false; }
        }

        public override bool IsExportable
        {
            get { return false; }
        }

        public override IEnumerable<Type> AllowedContainerTypes
        {
            get
            {
                // Only these two container types are yielded; the iterator is lazy and runs again
                // on each enumeration.
                yield return typeof(DataSourceResource);
                yield return typeof(PublishedDataSourceResource);
            }
        }

        public override bool CanBeTopLevelResource
        {
            get { return false; }
        }

        public override bool CanBePasted
        {
            get { return false; }
        }

        public override IEnumerable<IResourceUpgrade> Upgrades
        {
            get { return DataSourceOAuthTokensResourceUpgraderProvider.Upgraders; }
        }
    }

    public static class OAuthTokensResourceVersions
    {
        /// <summary>
        /// With the six constants below, Max compares major and then minor, so LatestVersion
        /// becomes 2021.3.
        /// </summary>
        private static IEnumerable<Version> GetVersions()
        {
            // Every public static field is cast to Version, so each one must hold a Version; a
            // field of another type would make the cast throw while LatestVersion's static
            // initializer runs.
            return typeof(OAuthTokensResourceVersion)
                .GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                .Select(field => (Version)field.GetValue(null));
        }

        /// <summary>
        /// Gets the latest schema version for resources with type <see cref="OAuthTokensResource"/> in this run-time.
        /// </summary>
        public static Version LatestVersion { get; } = GetVersions().Max();
    }

    internal static class OAuthTokensResourceVersion
    {
        public static readonly Version V2019P1 = new Version("2019.1");
        public static readonly Version V2019P2 = new Version("2019.2");
        public static readonly Version V2019P3 = new Version("2019.3");
        public static readonly Version V2021P1 = new Version("2021.1");
        public static readonly Version V2021P2 = new Version("2021.2");
        public static readonly Version V2021P3 = new Version("2021.3");
    }
}
