/*
 * Tests package signing and verification over zip archives built in memory. Helpers create a
 * two-entry package, add, delete or replace entries, and run a signer from one stream into
 * another. A PackageSigner adds a signature entry named by PackageSigning.SignatureFilename. A
 * PackageVerifier holding the public key returns a VerificationResult that tells which rule an
 * archive breaks. The same PackageSigning logic is run with an ECDSA service and an RSA service.
 */
using System;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Pelvazo.NuGet.Signing.Tests
{
    public class PackageSigningTests
    {
        /// <summary>
        /// The archive is opened with leaveOpen so the stream still holds the bytes after the zip
        /// is disposed; ToArray runs only after the zip's using block, because disposal writes the
        /// archive's central directory.
        /// </summary>
        private static byte[] Package(params (string Name, string Content)[] entries)
        {
            using var stream = new MemoryStream();
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create, leaveOpen: true))
                foreach (var (name, content) in entries)
                    Write(zip, name, content);
            return stream.ToArray();
        }

        private static void Write(ZipArchive zip, string name, string content)
        {
            // Disposing the writer flushes the content and closes the entry stream before the next
            // entry is created; in Create mode only one entry may be open at a time.
            using var writer = new StreamWriter(zip.CreateEntry(name).Open());
            writer.Write(content);
        }

        /// <summary>
        /// Copies the package into an expandable MemoryStream, because Update mode needs a stream
        /// it can read, write and seek.
        /// </summary>
        private static byte[] Edit(byte[] package, Action<ZipArchive> edit)
        {
            using var stream = new MemoryStream();
            stream.Write(package, 0, package.Length);
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Update, leaveOpen: true))
                edit(zip);
            return stream.ToArray();
        }

        /// <summary>
        /// Deletes the entry and writes it again under the same name, so only its content differs,
        /// which the verifier must report as modified.
        /// </summary>
        private static byte[] Replace(byte[] package, string name, string content) => Edit(package, zip =>
        {
            zip.GetEntry(name).Delete();
            Write(zip, name, content);
        });

        private static byte[] Sign(IPackageSigner signer, byte[] package)
        {
            using var signed = new MemoryStream();
            // The signer reads the whole package from the first stream and writes the signed
            // archive to the second.
            signer.Sign(new MemoryStream(package), signed);
            return signed.ToArray();
        }

        /// <summary>
        /// Shared unsigned input; each test signs its own copy.
        /// </summary>
        private static readonly byte[] Unsigned = Package(("lib/net48/Plugin.dll", "code"), ("Plugin.nuspec", "<package/>"));

        [SkippableFact]
        public void A_package_signed_with_ECDSA_verifies_and_a_tampered_one_is_refused()
        {
            var service = new DigitalSignatureService();
            DigitalKey key = null;
            try
            {
                key = service.CreateKey();
            }
            catch (Exception e) when (Type.GetType("Mono.Runtime") != null)
            {
                // Skipped, not passed: this job needs Windows CNG.
                Skip.If(true, $"Package signing uses CngKey/ECDsaCng (Windows CNG), which Mono does not implement ({e.GetType().Name}: {e.Message})");
            }
            var keys = new Keys { PrivateKey = key.PrivateKey, PublicKey = key.PublicKey };
            var signing = new PackageSigning(service);
            var signed = Sign(new PackageSigner(signing, keys), Unsigned);
            var verifier = new PackageVerifier(signing, keys);

            Assert.Equal(VerificationResult.Ok, verifier.Verify(new MemoryStream(signed)));
            Assert.Equal(VerificationResult.EntryModified, verifier.Verify(new MemoryStream(Replace(signed, "Plugin.nuspec", "<evil/>"))));
            // A verifier holding an unrelated public key reports SignatureInvalid even for an
            // intact package.
            Assert.Equal(VerificationResult.SignatureInvalid,
                         new PackageVerifier(signing, new Keys { PublicKey = service.CreateKey().PublicKey }).Verify(new MemoryStream(signed)));
        }

        [Fact]
        public void The_manifest_rules_refuse_unsigned_modified_added_and_foreign_signed_packages()
        {
            var service = new RsaSignatureService();
            var key = service.CreateKey();
            var keys = new Keys { PrivateKey = key.PrivateKey, PublicKey = key.PublicKey };
            var signing = new PackageSigning(service);
            var signer = new PackageSigner(signing, keys);
            var verifier = new PackageVerifier(signing, keys);
            var signed = Sign(signer, Unsigned);

            Assert.Equal(VerificationResult.Ok, verifier.Verify(new MemoryStream(signed)));
            // A package with no signature entry gets NoSignatureFile rather than SignatureInvalid.
            Assert.Equal(VerificationResult.NoSignatureFile, verifier.Verify(new MemoryStream(Unsigned)));
            Assert.Equal(VerificationResult.EntryModified, verifier.Verify(new MemoryStream(Replace(signed, "lib/net48/Plugin.dll", "evil"))));
            Assert.Equal(VerificationResult.UnexpectedEntry, verifier.Verify(new MemoryStream(Edit(signed, zip => Write(zip, "tools/install.ps1", "evil")))));
            // Removing a signed entry is reported as UnexpectedEntry as well, not as a
            // modification.
            Assert.Equal(VerificationResult.UnexpectedEntry, verifier.Verify(new MemoryStream(Edit(signed, zip => zip.GetEntry("Plugin.nuspec").Delete()))));
            // A signature entry that cannot be parsed gives SignatureInvalid instead of an
            // exception.
            Assert.Equal(VerificationResult.SignatureInvalid, verifier.Verify(new MemoryStream(Replace(signed, PackageSigning.SignatureFilename, "not json"))));

            var foreignKey = service.CreateKey();
            // The signer gets only a private key, from another key pair, so the verifier's public
            // key does not match and the result is SignatureInvalid.
            var foreignSigned = Sign(new PackageSigner(signing, new Keys { PrivateKey = foreignKey.PrivateKey }), Unsigned);
            Assert.Equal(VerificationResult.SignatureInvalid, verifier.Verify(new MemoryStream(foreignSigned)));

            // Signing a package that already has a signature throws instead of signing it again.
            Assert.Throws<PackageAlreadySignedException>(() => Sign(signer, signed));
        }
    }
}
