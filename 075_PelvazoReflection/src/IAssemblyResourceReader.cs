/*
 * Contract for reading a named resource's text from an assembly and producing a hash string for
 * it.
 */
using System.Reflection;

namespace Pelvazo.Reflection
{
    public interface IAssemblyResourceReader
    {
        string GetText(Assembly assembly, string resourceName);
        string Hash(Assembly assembly, string resourceName);
    }
}
