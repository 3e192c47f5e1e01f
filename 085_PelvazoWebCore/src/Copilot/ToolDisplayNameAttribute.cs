/*
 * Marks a tool method with a resource type and key, and looks the text up for each culture through
 * that type's resource manager.
 */
using Pelvazo.Localization;

using System;
using System.Collections.Concurrent;
using System.Globalization;

namespace Pelvazo.Web.Core.Copilot;

[AttributeUsage(AttributeTargets.Method)]
public class ToolDisplayNameAttribute(Type resourceManagerType, string friendlyNameKey) : Attribute
{
    private static readonly ConcurrentDictionary<string, IResourceManager> ResourceManagers = new();
    private readonly Type resourceManagerType = resourceManagerType;
    private readonly string friendlyNameKey = friendlyNameKey;

    public string GetDisplayName(CultureInfo culture)
    {
        // Each resource manager is cached statically by the type's full name and built once from
        // its assembly. All attribute instances share this cache.
        var resourceManager = ResourceManagers.GetOrAdd(resourceManagerType.FullName!, static (key, type) => ResourceManagerProvider.GetResourceManager(key, type.Assembly), resourceManagerType);

        return resourceManager.GetString(friendlyNameKey, culture) ?? throw new ArgumentOutOfRangeException(nameof(friendlyNameKey));
    }
}
