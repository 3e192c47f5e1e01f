using System.Reflection;

namespace GarmeFen.Core
{
    /// <summary>
    /// Reads text resources embedded in an assembly (templates, images as text, definitions), and their hashes.
    /// </summary>
    public interface IEmbeddedTextReader
    {
        string GetText(Assembly assembly, string resourceName);

        string Hash(Assembly assembly, string resourceName);
    }
}
