/*
 * A typed string holding the folder where packages are placed for verification.
 */
using Pelvazo.Primitives;

namespace ObmeDor.NuGet.PackageManagement;

public sealed class PackageVerificationDirectory : TypedString {
	public PackageVerificationDirectory(string value) : base(value) {}
}
