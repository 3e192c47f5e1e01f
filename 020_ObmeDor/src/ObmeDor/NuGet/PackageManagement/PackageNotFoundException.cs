/*
 * Exception for a package id and version that none of the searched repositories contain.
 */
using NuGet;

namespace ObmeDor.NuGet.PackageManagement;

public class PackageNotFoundException : Exception {
	public PackageNotFoundException(string packageId, SemanticVersion version) :
		base($"Could not find package {packageId} {version} on the provided NuGet sources") {}
}
