using System.Globalization;

namespace Pelvazo.Localization
{
    /// <summary>The texts of a resource, by name, in the current UI culture or a given one.</summary>
    public interface IResourceManager
    {
        string GetString(string name);

        string GetString(string name, CultureInfo culture);
    }

    /// <summary>Makes the resource managers that the program uses in place of the plain embedded ones.</summary>
    public interface IResourceManagerFactory
    {
        IResourceManager Create(System.Type resourceType);

        IResourceManager Create(string baseName, System.Reflection.Assembly assembly);
    }
}
