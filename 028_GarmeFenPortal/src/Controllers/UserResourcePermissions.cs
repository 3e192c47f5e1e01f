/*
 * Record that pairs a resource path and type with folder permissions text.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public record UserResourcePermissions(string ResourcePath, string ResourceType, string FolderPermissions);
