/*
 * Provides the package-signing public key as one container-wide instance; each read of the
 * property decodes the fixed Base64 text into a new byte array.
 */
using System;
using Autofac.AttributeExtensions;
using Pelvazo.NuGet.Signing;

namespace ObmeDor.UI.Modules
{
	[SingleInstance(As = new[] {typeof(IPackageSigningPublicKeyProvider)})]
	internal class PackageSigningPublicKeyProvider : IPackageSigningPublicKeyProvider
	{
		public byte[] PublicKey => Convert.FromBase64String(
			"RUNTMzAAAABlm7gyMxSJWqChueeDUcI7V4SOBriOLzbPoMoL+Uir+i1ygnipaXUSb/W7R8sNoHjS0ZSJjWhW6e4uHzwuRONckmXF4bN86f9xptVVhv5n9Y62ba6ggaa/bQW/91bizss=");
	}
}
