/*
 * Works out the latest schema version by reading every public static field of
 * TableauPublishedMappingsResourceVersion through reflection and taking the largest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public static class TableauPublishedMappingsResourceVersions
    {
        private static IEnumerable<Version> GetVersions()
        {
            // Each public static field must hold a Version, because a field of any other type
            // would make the cast throw.
            return typeof(TableauPublishedMappingsResourceVersion).GetFields(BindingFlags.Static | BindingFlags.Public).Select(field => (Version)field.GetValue(null));
        }

        /// <summary>
        /// Computed once during type initialization; with only V2019P1 declared, it is 2019.1.
        /// </summary>
        public static Version LatestVersion { get; } = GetVersions().Max();
    }

    internal static class TableauPublishedMappingsResourceVersion
    {
        /// <summary>
        /// A new schema version is a new field here, and LatestVersion picks it up with no further
        /// change.
        /// </summary>
        public static readonly Version V2019P1 = new Version("2019.1");
    }
}
