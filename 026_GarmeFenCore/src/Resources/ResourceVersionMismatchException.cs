/*
 * Carries the identity and versions of a resource whose schema version differs from the expected
 * one, and exposes them as structured log properties.
 */
using System;
using System.Xml.Linq;
using Pelvazo.Logging;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Thrown when a resource's schema version does not match the expected version.
    /// </summary>
    public class ResourceVersionMismatchException : Exception, ILoggableException
    {
        /// <summary>
        /// No message is passed to the base Exception; the details live only in the properties.
        /// </summary>
        public ResourceVersionMismatchException(
            string resourceId,
            string resourceName,
            string resourceTypeName,
            Version resourceVersion,
            Version expectedVersion,
            ResourceVersionComparison comparisonType)
        {
            ResourceId = resourceId;
            ResourceName = resourceName;
            ResourceTypeName = resourceTypeName;
            ResourceVersion = resourceVersion;
            ExpectedVersion = expectedVersion;
            ComparisonType = comparisonType;
        }

        /// <summary>
        /// Builds the exception straight from the resource XML, reading its schema version to
        /// decide the comparison.
        /// </summary>
        public static ResourceVersionMismatchException FromResourceXml(XElement resourceXml, Version expectedVersion)
        {
            var resourceVersion = ResourceXml.GetSchemaVersion(resourceXml);
            // Any version not greater than the expected one, including an equal one, is classed as
            // VersionTooOld.
            var comparisonType = resourceVersion > expectedVersion 
                ? ResourceVersionComparison.VersionTooNew 
                : ResourceVersionComparison.VersionTooOld;

            // Name and type name fall back to "(unknown)" when the Safe lookups return null; the
            // id has no fallback.
            return new ResourceVersionMismatchException(
                ResourceXml.ResourceId(resourceXml),
                ResourceXml.ResourceNameSafe(resourceXml) ?? "(unknown)",
                ResourceXml.ResourceTypeNameSafe(resourceXml) ?? "(unknown)",
                resourceVersion,
                expectedVersion,
                comparisonType);
        }

        public string ResourceId { get; }
        public string ResourceName { get; }
        public string ResourceTypeName { get; }
        public Version ResourceVersion { get; }
        public Version ExpectedVersion { get; }
        public ResourceVersionComparison ComparisonType { get; }

        /// <summary>
        /// ComparisonType is not among the logged properties.
        /// </summary>
        public LogProperties GetLogProperties() => new LogProperties
        {
            ["Resource"] = ResourceName,
            ["ResourceId"] = ResourceId,
            ["ResourceType"] = ResourceTypeName,
            ["ResourceVersion"] = ResourceVersion,
            ["ExpectedVersion"] = ExpectedVersion
        };
    }
}
