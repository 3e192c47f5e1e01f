/*
 * Derives the latest merge schema version by reading every public static field of
 * MergeResourceVersion through reflection, casting each to Version and taking the maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public static class MergeResourceVersions
    {
        /// <summary>
        /// Computed once, on first use of the type; adding a newer Version field raises it with no
        /// other edit, and with V2019P0 alone it is 2019.0.
        /// </summary>
        public static Version LatestVersion { get; } =
            GetVersions()
                .Max();

        private static IEnumerable<Version> GetVersions()
        {
            return typeof(MergeResourceVersion)
                .GetFields(BindingFlags.Static | BindingFlags.Public)
                .Select(field => (Version)field.GetValue(null));
        }
    }

    internal static class MergeResourceVersion
    {
        public static readonly Version V2019P0 = new Version("2019.0");
    }
}
