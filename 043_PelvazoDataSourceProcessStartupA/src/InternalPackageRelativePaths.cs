/*
 * Names the package folder, relative to its root, that holds the executable.
 */
namespace Pelvazo.DataSourceProcess.Startup.Api
{
    public static class InternalPackageRelativePaths
    {
        public const string ExecutablePath = "tools";
    }
}
