/*
 * Pairs a NuGet package repository with the source URI it stands for.
 */
namespace ObmeDor.NuGet.PackageManagement;

public interface INuGetRepository {
	global::NuGet.IPackageRepository Repository     { get; }
	Uri                      PackageSource { get; }
}
