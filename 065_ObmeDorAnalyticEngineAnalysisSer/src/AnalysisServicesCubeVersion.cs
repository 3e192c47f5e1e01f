/*
 * Declares the known cube versions as public static fields and derives the newest and oldest of
 * them by reflection. Adding a field here changes LatestVersion or OldestSupportedVersion without
 * other edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObmeDor.Core.Cube;

namespace ObmeDor.AnalyticEngine.AnalysisServices
{
    public static class AnalysisServicesCubeVersion
    {
        public static readonly CubeVersion V2016P0R01 = new CubeVersion(new Version("2016.0.01"));
        public static readonly CubeVersion V2016P0R02 = new CubeVersion(new Version("2016.0.02"));
    }

    public static class AnalysisServicesCubeVersions
    {
        private static IEnumerable<CubeVersion> GetVersions()
        {
            // Every public static field of AnalysisServicesCubeVersion is cast to CubeVersion, so
            // a field of another type there would make type initialization fail.
            return typeof(AnalysisServicesCubeVersion).GetFields(System.Reflection.BindingFlags.Public
                                                                 | System.Reflection.BindingFlags.Static)
                                                      .Select(field => (CubeVersion) field.GetValue(null));
        }

        /// <summary>
        /// Max and Min use CubeVersion's own ordering over all declared fields.
        /// </summary>
        public static readonly CubeVersion LatestVersion = GetVersions().Max();
        public static readonly CubeVersion OldestSupportedVersion = GetVersions().Min();
    }
}
