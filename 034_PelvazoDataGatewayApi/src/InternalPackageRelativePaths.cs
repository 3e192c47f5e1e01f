/*
 * Holds the relative path "tools" where the setup bootstrapper sits within a package.
 */
namespace Pelvazo.DataGateway.Api
{
    public static class InternalPackageRelativePaths
    {
        public const string SetupBootstrapperPath = "tools";
    }
}
