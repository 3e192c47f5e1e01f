using System;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// A resource type whose stored resources are of an older schema version than the type's latest.
    /// </summary>
    public record ResourceTypeToUpgrade(string ResourceTypeName, Version LatestSchemaVersion);
}
