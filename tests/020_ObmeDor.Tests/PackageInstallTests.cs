/*
 * Tests package installation through PackageManager. Packages in a temporary folder feed are
 * signed in place with RSA keys, and the manager is given a verifier that accepts only the trusted
 * key pair. A package signed with that pair must be installed, while one signed with another pair
 * must be refused and leave no folder. A version that no feed holds must be reported by id and
 * version.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using global::NuGet;
using ObmeDor.NuGet.PackageManagement;
using PackageManager = ObmeDor.NuGet.PackageManagement.PackageManager;
using Pelvazo.NuGet.Signing;
using Pelvazo.NuGet.Signing.Tests;
using Xunit;

namespace ObmeDor.NuGet.Tests
{
    public class PackageInstallTests
    {
        private static readonly Serilog.ILogger Logger = Serilog.Core.Logger.None;

        private static void SignInPlace(string nupkg, PackageSigning signing, Keys keys)
        {
            // All bytes are read first because File.Create truncates the same file before the
            // signed output is written into it.
            var unsigned = File.ReadAllBytes(nupkg);
            using var signed = File.Create(nupkg);
            new PackageSigner(signing, keys).Sign(new MemoryStream(unsigned), signed);
        }

        [SkippableFact]
        public async Task A_signed_plugin_is_installed_from_the_feed_and_one_signed_with_another_key_is_refused()
        {
            var service = new RsaSignatureService();
            var signing = new PackageSigning(service);
            var key = service.CreateKey();
            // The verifier is built with this pair, so only packages signed with it should pass.
            var trusted = new Keys { PrivateKey = key.PrivateKey, PublicKey = key.PublicKey };
            var other = service.CreateKey();
            var foreign = new Keys { PrivateKey = other.PrivateKey, PublicKey = other.PublicKey };

            // There are three separate folders: the source feed, the install target and the
            // verification workspace.
            using var feed = new Feed();
            using var packages = new Feed();
            using var verification = new Feed();
            SignInPlace(feed.Add("Plugin.Sage", "1.0.0", "datasource"), signing, trusted);
            SignInPlace(feed.Add("Plugin.Nav", "1.0.0", "datasource"), signing, foreign);

            var manager = new PackageManager(Logger, new PackageVerifier(signing, trusted));
            // The folder feed is addressed by a file URI.
            var repositories = new[] { NuGetRepository.For(new Uri(feed.Folder)) };
            var sage = repositories[0].Repository.FindPackage("Plugin.Sage", new SemanticVersion("1.0.0"));
            var nav = repositories[0].Repository.FindPackage("Plugin.Nav", new SemanticVersion("1.0.0"));

            try
            {
                await manager.InstallPackage(new PackagesPath(packages.Folder), new PackageVerificationDirectory(verification.Folder), repositories, sage, CancellationToken.None);
            }
            catch (NugetPackageInstallException e) when (Type.GetType("Mono.Runtime") != null
                && e.InnerException is NotSupportedException or NotImplementedException && e.InnerException.StackTrace.Contains("NamedGlobalLock"))
            {
                // Skipped, not passed: installs are serialised by NamedGlobalLock.
                Skip.If(true, $"Installing takes a named Windows semaphore with access rules (NamedGlobalLock), which Mono does not support ({e.InnerException?.GetType().Name}: {e.InnerException?.Message})");
            }
            // Installed layout: the packages folder holds Id.Version, which holds
            // Id.Version.nupkg.
            Assert.True(File.Exists(Path.Combine(packages.Folder, "Plugin.Sage.1.0.0", "Plugin.Sage.1.0.0.nupkg")));

            var refused = await Assert.ThrowsAnyAsync<Exception>(() =>
                manager.InstallPackage(new PackagesPath(packages.Folder), new PackageVerificationDirectory(verification.Folder), repositories, nav, CancellationToken.None));
            // The exception type is checked by its name only.
            Assert.Equal("PackageVerificationFailException", refused.GetType().Name);
            // A refused package must leave no install folder behind.
            Assert.False(Directory.Exists(Path.Combine(packages.Folder, "Plugin.Nav.1.0.0")));
        }

        [Fact]
        public async Task A_package_that_no_feed_holds_is_reported_by_id_and_version()
        {
            using var feed = new Feed();
            using var packages = new Feed();
            feed.Add("Plugin.Sage", "1.0.0");
            var missing = new PackageBuilderName("Plugin.Sage", new SemanticVersion("9.0.0"));

            // With no verifier, the test expects the failure at package lookup.
            var e = await Assert.ThrowsAsync<PackageNotFoundException>(() => new PackageManager(Logger, null).InstallPackage(
                new PackagesPath(packages.Folder), new PackageVerificationDirectory(packages.Folder),
                new[] { NuGetRepository.For(new Uri(feed.Folder)) }, missing, CancellationToken.None));
            Assert.Contains("Plugin.Sage 9.0.0", e.Message);
        }

        /// <summary>
        /// This is the bare name needed to request a package that exists in no feed.
        /// </summary>
        private sealed class PackageBuilderName : IPackageName
        {
            public PackageBuilderName(string id, SemanticVersion version)
            {
                Id = id;
                Version = version;
            }

            public string Id { get; }
            public SemanticVersion Version { get; }
        }
    }
}
