/*
 * Hands out one repository wrapper per source URI, shared for the life of the process. It builds
 * the underlying NuGet repository only when Repository is first read.
 */
using System.Collections.Concurrent;
using NuGet;

namespace ObmeDor.NuGet.PackageManagement;

public class NuGetRepository : INuGetRepository {
	/// <summary>
	/// Process-wide cache keyed by source URI, so equal URIs always yield the same instance.
	/// </summary>
	private static readonly ConcurrentDictionary<Uri, NuGetRepository> Repositories = new();
	private readonly Lazy<IPackageRepository>                          _repository;

	private NuGetRepository(Uri packageSource) {
		PackageSource = packageSource;

		// Defers the factory call, which lets wrappers be created and cached without touching the
		// source.
		_repository = new Lazy<IPackageRepository>(() => CreateRepository(packageSource));
	}
	
	private static IPackageRepository CreateRepository(Uri packageSource) => 
		PackageRepositoryFactory.Default.CreateRepository(packageSource.ToString());

	public IPackageRepository Repository => _repository.Value;

	public Uri PackageSource { get; }

	/// <summary>
	/// Under contention GetOrAdd may run the factory more than once, but only one instance is
	/// stored and returned to every caller; any extra instance is cheap because its repository is
	/// still lazy.
	/// </summary>
	public static NuGetRepository For(Uri packageSource) => Repositories.GetOrAdd(packageSource, uri => new NuGetRepository(uri));
}
