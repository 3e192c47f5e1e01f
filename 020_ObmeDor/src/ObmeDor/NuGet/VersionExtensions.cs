/*
 * Turns a semantic version into an inclusive NuGet version range based on its major and minor
 * parts, or into an exact or open-ended range. The examples below use version 3.2.5. int.MaxValue
 * fills the upper parts, and the "0" label on several lower bounds is a prerelease tag, which
 * ranks below the plain release.
 */
using System;
using NuGet;

namespace ObmeDor.NuGet
{
    public static class VersionExtensions
    {
        public static IVersionSpec AsRangeFromMinorToNextMajor(this SemanticVersion version)
        {
            var major = version.Version.Major;
            var minor = version.Version.Minor;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(new Version(major, minor, 0, 0), "0"),
                IsMinInclusive = true,
                MaxVersion = new SemanticVersion(major, int.MaxValue, int.MaxValue, int.MaxValue),
                IsMaxInclusive = true
            };
        }

        public static IVersionSpec AsRangeFromMajorToMinor(this SemanticVersion version)
        {
            var major = version.Version.Major;
            var minor = version.Version.Minor;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(new Version(major, 0, 0, 0), "0"),
                IsMinInclusive = true,
                MaxVersion = new SemanticVersion(major, minor, int.MaxValue, int.MaxValue),
                IsMaxInclusive = true
            };
        }

        public static IVersionSpec AsRangeSameMajorMinor(this SemanticVersion version)
        {
            var major = version.Version.Major;
            var minor = version.Version.Minor;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(new Version(major, minor, 0, 0), "0"),
                IsMinInclusive = true,
                MaxVersion = new SemanticVersion(major, minor, int.MaxValue, int.MaxValue),
                IsMaxInclusive = true
            };
        }

        public static IVersionSpec AsRangeSameMajor(this SemanticVersion version)
        {
            var major = version.Version.Major;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(new Version(major, 0, 0, 0), "0"),
                IsMinInclusive = true,
                MaxVersion = new SemanticVersion(major, int.MaxValue, int.MaxValue, int.MaxValue),
                IsMaxInclusive = true
            };
        }

        public static IVersionSpec AsExactVersion(this SemanticVersion version)
        {
            var major = version.Version.Major;
            var minor = version.Version.Minor;
            var builder = version.Version.Build;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(major, minor, builder, 0),
                IsMinInclusive = true,
                MaxVersion = new SemanticVersion(major, minor, builder, int.MaxValue),
                IsMaxInclusive = true
            };
        }

        /// <summary>
        /// No upper bound is set, so any version at or above the given one passes; 3.2.5 accepts
        /// both 3.2.5 and 4.0.
        /// </summary>
        public static IVersionSpec AsMinimumVersion(this SemanticVersion version)
        {
            return new VersionSpec { MinVersion = version, IsMinInclusive = true };
        }

        public static VersionSpec AsRangeFromMinorToSpecificVersion(this SemanticVersion version)
        {
            var major = version.Version.Major;
            var minor = version.Version.Minor;

            return new VersionSpec
            {
                MinVersion = new SemanticVersion(major, minor, 0, 0),
                IsMinInclusive = true,
                MaxVersion = version,
                IsMaxInclusive = true
            };
        }
    }
}
