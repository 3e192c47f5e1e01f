/*
 * Exposes the signing library's package verifier as a single injectable instance. It is built once
 * from a digital signature service and the supplied public key provider, and each Verify call is
 * forwarded unchanged.
 */
using Autofac.AttributeExtensions;
using Pelvazo.NuGet.Signing;

namespace ObmeDor.NuGet.PackageManagement;

[SingleInstance(As = [typeof(IPackageVerifier)])]
public class PackageVerifierWrapper : IPackageVerifier {
	private readonly PackageVerifier _inner;

	public PackageVerifierWrapper(IPackageSigningPublicKeyProvider publicKeyProvider) {
		_inner = new PackageVerifier(new PackageSigning(new DigitalSignatureService()), publicKeyProvider);
	}

	public IVerificationResult Verify(Stream packageStream) => _inner.Verify(packageStream);
	
}
