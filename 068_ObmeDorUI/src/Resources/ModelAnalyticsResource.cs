/*
 * Defines a hidden blob resource that lives only inside a model resource and holds root resource
 * names and a path, together with its type info and schema versions. The type info reports the
 * newest version found by reflection as current, and routes older data through the upgrader list
 * from the legacy minimum onward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using ObmeDor.Core;
using ObmeDor.UI.Resources.Serialization;
using Pelvazo.Utilities;

namespace ObmeDor.UI.Resources
{
    [ResourceTypeInfo(typeof (ModelAnalyticsResourceTypeInfo))]
    public class ModelAnalyticsResource : Blob
    {
        public string[] RootResourcesNames { get; set; }
        public string ModelResourcePathInReferences { get; set; }
    }

    public class ModelAnalyticsResourceTypeInfo : ResourceTypeInfo
    {
        public override Version CurrentSchemaVersion
        {
            get
            {
                return ModelAnalyticsResourceVersions.LatestVersion;
            }
        }

        public override Version MinimumUpgradableSchemaVersion
        {
            get
            {
                return LegacyModellerVersion.V2015P0R1;
            }
        }

        public override string LocalizedName
        {
            get
            {
                return "ModelAnalyticsResource";
            }
        }

        /// <summary>
        /// Neither top level nor visible, it exists only as a child of a ModelResource, as
        /// AllowedContainerTypes states.
        /// </summary>
        public override bool CanBeTopLevelResource
        {
            get
            {
                return false;
            }
        }

        public override IEnumerable<Type> AllowedContainerTypes
        {
            get
            {
                return new Type[]
                {
                    typeof(ModelResource)
                };
            }
        }

        public override bool IsVisible
        {
            get
            {
                return false;
            }
        }

        public override bool CanBePastedWithoutConflict
        {
            get
            {
                return true;
            }
        }

        public override IEnumerable<IResourceUpgrade> Upgrades
        {
            get
            {
                return ModelAnalyticsResourceUpgraderProvider.Upgraders;
            }
        }
    }

    public static class ModelAnalyticsResourceVersions
    {
        /// <summary>
        /// Reads every public static field of ModelAnalyticsResourceVersion, so each field there
        /// must hold a Version or the cast fails.
        /// </summary>
        private static IEnumerable<Version> GetVersions()
        {
            return typeof (ModelAnalyticsResourceVersion).GetFields(BindingFlags.Static | BindingFlags.Public).Select(((FieldInfo field) => (Version)field.GetValue(null)));
        }

        /// <summary>
        /// Computed once when the type initializes; with the two fields shown, Max compares 2018.1
        /// against 2016.0.0 and picks 2018.1, and adding a newer field moves it automatically.
        /// </summary>
        public static Version LatestVersion
        {
            get;
        } = GetVersions().Max();
    }

    internal static class ModelAnalyticsResourceVersion
    {
        public static readonly Version V2016P1R00 = new Version("2016.0.0");
        public static readonly Version V2018P1 = new Version("2018.1");
    }
}
