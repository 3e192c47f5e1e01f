/*
 * Links a tool method to a resource key for its friendly name and to the name of a public static
 * IconNames field for its icon. Resource managers are cached in a static map shared by all
 * instances, keyed by the type's full name.
 */
using Pelvazo.Localization;
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;

namespace Pelvazo.Web.Core.Copilot;

[AttributeUsage(AttributeTargets.Method)]
public class ToolDisplayMetadataAttribute(Type resourceManagerType, string friendlyNameKey, string iconNameKey) : Attribute
{
    private static readonly ConcurrentDictionary<string, IResourceManager> ResourceManagers = [];

    /// <summary>
    /// A key with no string for the culture throws ArgumentOutOfRangeException.
    /// </summary>
    public string GetDisplayName(CultureInfo culture)
        => ((ResourceManagers.GetOrAdd(resourceManagerType.FullName!, (key, type) => ResourceManagerProvider.GetResourceManager(key, type.Assembly), resourceManagerType)).GetString(friendlyNameKey, culture) ?? throw new ArgumentOutOfRangeException("friendlyNameKey"));
    public IconName IconName
        => (IconName)typeof(IconNames).GetField(iconNameKey, BindingFlags.Public | BindingFlags.Static)!.GetValue(null)!;
}
