/*
 * Exposes two package repositories, a main one and a hot-fix one.
 */
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.UI.NuGet;

public interface INuGetFeeds
{
    INuGetRepository Repository { get; }

    INuGetRepository HotFixRepository { get; }
}
