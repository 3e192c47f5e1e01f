/*
 * Contract that exposes one directory path string, implemented here by SourcePathProvider.
 */
namespace Pelvazo.Reflection
{
    public interface IBinPathProvider
    {
        string Path { get; }
    }
}
