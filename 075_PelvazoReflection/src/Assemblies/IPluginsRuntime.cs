/*
 * Contract that exposes three plugin runtime path strings, all read-only.
 */
namespace Pelvazo.Reflection.Assemblies
{
    public interface IPluginsRuntime
    {
        string TemporaryPrefix { get; }
        string Path { get; }
        string RootCopyPath { get; }
    }
}
