/*
 * Maps a package name to the string path of its installed copy.
 */
using global::NuGet;

namespace ObmeDor.UI.NuGet;

public interface IPackageInstallationPath
{
    string InstalledPackagePath(IPackageName package);
}
