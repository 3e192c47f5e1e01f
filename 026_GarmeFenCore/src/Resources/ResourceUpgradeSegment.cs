using System;
using System.Collections.Generic;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Represents a segment of the upgrade path between two versions.
    /// </summary>
    public class ResourceUpgradeSegment
    {
        /// <summary>
        /// Values are stored as given; nulls are not rejected here.
        /// </summary>
        public ResourceUpgradeSegment(string type, Version from, Version to, IEnumerable<VersionSpecificResource> prerequisites, IEnumerable<VersionSpecificResource> newResources)
        {
            Type = type;
            From = from;
            To = to;
            Prerequisites = prerequisites;
            NewResources = newResources;
        }

        public string Type { get; set; }

        public Version From { get; set; }

        public Version To { get; set; }

        /// <summary>
        /// Resources at given versions listed as needed by this segment; only the newer strategy
        /// reads them, and any entry makes nested resources fail.
        /// </summary>
        public IEnumerable<VersionSpecificResource> Prerequisites { get; }

        /// <summary>
        /// Resources at given versions listed as produced by this segment.
        /// </summary>
        public IEnumerable<VersionSpecificResource> NewResources { get; }
    }


    /// <summary>
    /// Represents a resource at a particular version. Used in <see cref="ResourceUpgradeSegment"/>'s
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Type}: {Version}")]
    public class VersionSpecificResource
    {
        /// <summary>
        /// Type and version are fixed once constructed, unlike a segment's Type, From and To.
        /// </summary>
        public VersionSpecificResource(string type, Version version)
        {
            Type = type;
            Version = version;
        }

        public string Type { get; }

        public Version Version { get; }
    }
}
