/*
 * Mirrors MergeResourceVersions for solution folders: LatestVersion is computed once as the
 * maximum Version held in the public static fields of SolutionFolderResourceVersion, so with
 * V2019P0 alone it is 2019.0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObmeDor.UI.Resources.TypeInfo
{
    public static class SolutionFolderResourceVersions
    {
        public static System.Version LatestVersion { get; } =
            GetVersions()
                .Max();

        private static IEnumerable<System.Version> GetVersions()
        {
            return typeof(SolutionFolderResourceVersion)
                .GetFields(BindingFlags.Static | BindingFlags.Public)
                .Select(field => (System.Version)field.GetValue(null));
        }
    }

    internal static class SolutionFolderResourceVersion
    {
        public static readonly System.Version V2019P0 = new System.Version("2019.0");
    }
}
