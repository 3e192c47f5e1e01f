/*
 * Contract matching the resource reader's shape. SourceFileReader implements it with a source-file
 * fallback.
 */
using System.Reflection;

namespace Pelvazo.Reflection
{
    public interface ISourceFileReader
    {
        string GetText(Assembly assembly, string resourceName);
        string Hash(Assembly assembly, string resourceName);
    }
}
