/*
 * Installs and uninstalls NuGet packages in a local packages folder, checking each package's
 * signature before it is installed. An install first checks the local folder, then searches the
 * given repositories in order and takes the first match. Two NuGet package managers are chained:
 * one targets the verification directory from the source repository, and the other installs into
 * the packages folder using the first one's local repository as its source. The final existence
 * check and install run under a named lock per package id. Uninstalling finds the package locally
 * and deletes its folder.
 */
using System.IO;
using Autofac.AttributeExtensions;
using NuGet;
using Serilog;
using ILogger = Serilog.ILogger;
using Pelvazo.NuGet.Signing;
using Pelvazo.Primitives;
using Pelvazo.Threading;

namespace ObmeDor.NuGet.PackageManagement;

/// <summary>
/// Registered as the single shared IPackageManager; all per-install state lives in locals, so
/// concurrent calls share only the logger and verifier.
/// </summary>
[SingleInstance(As = [typeof(IPackageManager)])]
public class PackageManager : IPackageManager {
	private readonly ILogger               _logger;
	private readonly IPackageVerifier _packageVerifier;

	public PackageManager(ILogger logger, IPackageVerifier  packageVerifier) {
		_logger          = logger;
		_packageVerifier = packageVerifier;
	}

	public async Task InstallPackage(
		PackagesPath                           packagesPath,
		PackageVerificationDirectory           verificationDirectory,
		IReadOnlyList<INuGetRepository>        prioritisedRepositories,
		IPackageName                           package,
		CancellationToken                      cancellationToken
	) {
		// Only the local packages folder is checked here, and NuGetRepository.For reuses one local
		// repository object per folder URI across calls.
		if (await PackageExists(new []{LocalRepository(packagesPath)}, package, cancellationToken)
		   .ConfigureAwait(false)) {
			_logger.Debug(
				"Attempted to install package {PackageId} {Version}, but found that it was already installed.",
				package.Id,
				package.Version
			);

			return;
		}

		_logger.Debug(
			"Searching for package {PackageId} {Version} in {@Feeds}",
			package.Id,
			package.Version,
			prioritisedRepositories.Select(s => s.PackageSource)
		);

		// The first repository in list order that has the exact id and version wins, so list order
		// is the priority; a miss in all of them gives null and becomes PackageNotFoundException.
		var sourcedPackage = await FindPackage(prioritisedRepositories, package, cancellationToken)
		                                 .ConfigureAwait(false)
	                     ?? throw new PackageNotFoundException(package.Id, package.Version);

		await InstallPackage(packagesPath, verificationDirectory, sourcedPackage, cancellationToken).ConfigureAwait(false);
	}

	public async Task UninstallPackage(
		PackagesPath                packagesPath,
		IPackageName                packageName,
		CancellationToken           cancellationToken
	) {
		_logger.Debug(
			"Uninstalling package {PackageId} {Version}",
			packageName.Id,
			packageName.Version
		);

		// Searches only the local folder, so uninstalling something not installed throws
		// PackageNotFoundException before anything is deleted.
		var (_, package) = await FindPackage(new []{LocalRepository(packagesPath)}, packageName, cancellationToken)
			                         .ConfigureAwait(false)
		               ?? throw new PackageNotFoundException(packageName.Id, packageName.Version);

		try {
			// Recursively deletes the folder named id.version under the packages path, for example
			// Foo 1.2.0 removes Foo.1.2.0, using the id and version of the package found locally.
			Directory.Delete(Path.Combine(packagesPath.Value, $"{package.Id}.{package.Version}"), true);
		}
		catch (Exception ex) {
			// Logs and rethrows the same exception, so the caller still sees the original failure.
			_logger.Warning(ex, "Failed to uninstall package {PackageId} {Version}", package.Id, package.Version);

			throw;
		}
	}

	/// <summary>
	/// Checks repositories one at a time in list order and runs each synchronous NuGet lookup on
	/// the thread pool. The token can stop a lookup from starting but not one already running.
	/// </summary>
	private static async Task<SourcedPackage> FindPackage(
		IReadOnlyList<INuGetRepository> prioritisedRepositories,
		IPackageName                    package,
		CancellationToken               cancellationToken
	) {
		foreach (var repository in prioritisedRepositories.Select(r => r.Repository)) {
			var sourcedPackage = await Task.Run(() => FindPackage(repository, package), cancellationToken)
			                               .ConfigureAwait(false);
			if (sourcedPackage != null) return sourcedPackage;
		}

		return null!;
	}

	/// <summary>
	/// Keeps the repository the package came from, so the install later reads from that same
	/// source.
	/// </summary>
	private static SourcedPackage FindPackage(IPackageRepository repository, IPackageName package) {
		var packageResult = repository.FindPackage(package.Id, package.Version);
		if (packageResult is null) {
			return null!;
		}

		return new SourcedPackage(repository, packageResult);
	}

	private record SourcedPackage(IPackageRepository SourceRepository, IPackage Package);
	
	/// <summary>
	/// Same ordered scan as FindPackage, but returns as soon as any repository reports the package.
	/// </summary>
	private static async Task<bool> PackageExists(
		IReadOnlyList<INuGetRepository> prioritisedRepositories,
		IPackageName                    package,
		CancellationToken               cancellationToken
	) {
		foreach (var repository in prioritisedRepositories.Select(r => r.Repository)) {
			var exists = await Task.Run(() => PackageExists(repository, package), cancellationToken)
			                       .ConfigureAwait(false);
			if (exists) {
				return true;
			}
		}

		return false;
	}

	private static bool PackageExists(IPackageRepository repository, IPackageName package) =>
		repository.Exists(package);

	/// <summary>
	/// Chains two NuGet package managers: the first uses the source repository and is rooted at the
	/// verification directory, the second uses the first one's local repository as its source and
	/// is rooted at the packages folder. For data-service packages, the final install therefore
	/// reads the copy that was verified.
	/// </summary>
	private async Task InstallPackage(
		PackagesPath                          packagesPath,
		PackageVerificationDirectory          verificationPath,
		SourcedPackage                        sourcedPackage,
		CancellationToken                     cancellationToken
	) {
		var packageManagerForVerification = CreateNuGetPackageManger(
			sourcedPackage.SourceRepository,
			verificationPath.Value
		);

		packageManagerForVerification.PackageInstalled += (_, args) => {
			_logger.Debug(
				"Installed package {Package} into verification directory {InstallPath}",
				args.Package.GetFullName(),
				args.InstallPath
			);
		};

		var packageManager = CreateNuGetPackageManger(packageManagerForVerification.LocalRepository, packagesPath.Value);

		packageManager.PackageInstalled += (_, args) => {
			_logger.Debug(
				"Installed package {Package} to {InstallPath}",
				args.Package.GetFullName(),
				args.InstallPath
			);
		};

		_logger.ForContext("@Source", sourcedPackage.SourceRepository.Source)
		       .Debug(
			       "Installing package {PackageId} ({Version})",
			       sourcedPackage.Package.Id,
			       sourcedPackage.Package.Version
		       );

		// The package object passed on is the one found in the source repository.
		await InstallPackageFromRemoteRepository(packageManagerForVerification, packageManager, sourcedPackage.Package, cancellationToken)
		   .ConfigureAwait(false);
	}

	private async Task InstallPackageFromRemoteRepository(
		global::NuGet.IPackageManager packageManagerForVerification,
		global::NuGet.IPackageManager packageManager,
		IPackage             package,
		CancellationToken    cancellationToken
	) {
		try {
			// Lock named per package id, with a five-minute span passed in, so installs of any
			// version of the same id run one at a time; the check inside the lock skips a package
			// another holder has just installed.
			using (await NamedGlobalLock.Create($"NuGet-{package.Id}", TimeSpan.FromMinutes(5)).ConfigureAwait(false)) {
				if (packageManager.LocalRepository.Exists(package)) {
					_logger.Debug(
						"Attempted to install package {PackageId} {Version}, but found that it was already installed.",
						package.Id,
						package.Version
					);

					return;
				}

				await Task.Run(
					() => VerifyAndInstall(package, packageManagerForVerification, packageManager),
					cancellationToken
				).ConfigureAwait(false);
			}
		}
		catch (PackageVerificationFailException) {
			throw;
		}
		catch (Exception ex) {
			_logger.ForContext("{@Source}", packageManager.SourceRepository.Source)
			       .Warning(
				       ex,
				       "Error downloading package {PackageId} ({Version}). Please ensure the application has sufficient access.",
				       package.Id,
				       package.Version
			       );

			throw new NugetPackageInstallException(package.Id, ex);
		}
	}

	/// <summary>
	/// Runs on a thread-pool thread. A data-service package is first written as a nupkg file under
	/// the verification directory, verified from that file, then installed by id and version
	/// through the second manager. Any other package is verified from its own stream and installed
	/// directly.
	/// </summary>
	private void VerifyAndInstall(IPackage package, global::NuGet.IPackageManager packageManagerForVerification, global::NuGet.IPackageManager packageManager) {
		if (package is DataServicePackage servicePackage) {
			string? verificationFilePath = null;

			try {
				// FileSystem.Root of the verification manager is the verification directory it was
				// created with.
				verificationFilePath = InstallToTempPackageDirectory(
					packageManagerForVerification,
					new PackageVerificationDirectory(packageManagerForVerification.FileSystem.Root),
					servicePackage
				);

				// Verify returns a result rather than throwing. The failure branch of Match
				// throws, so the install below is reached only when verification passed; the bool
				// from Match is discarded.
				using (var verificationStream = File.Open(verificationFilePath, FileMode.Open)) {
					_packageVerifier.Verify(verificationStream)
					                     .Match(
						                     () => true,
						                     error => LogAndThrowVerificationException(package, packageManager, error)
					                     );
				}

				// The two true arguments are NuGet's ignoreDependencies and
				// allowPrereleaseVersions, so dependencies are not installed and prerelease
				// versions are allowed.
				packageManager.InstallPackage(package.Id, package.Version, true, true);
			}
			finally {
				// Removes the package's whole folder in the verification directory after success
				// or failure. Skipped when the copy step threw, since no path was returned.
				if (verificationFilePath is not null) {
					Directory.Delete(Path.GetDirectoryName(verificationFilePath)!, true);
				}
			}
		}
		else {
			using (var packageStream = package.GetStream()) {
				_packageVerifier.Verify(packageStream)
				                .Match(
					                () => true,
					                error => LogAndThrowVerificationException(package, packageManager, error)
				                );
			}

			// Same flags as the data-service branch: no dependencies, prerelease allowed.
			packageManager.InstallPackage(package, true, true);
		}
	}

	/// <summary>
	/// Returns bool only to fit the Match callback type; after logging a readable reason it always
	/// throws PackageVerificationFailException.
	/// </summary>
	private bool LogAndThrowVerificationException(
		IPackageName   packageName,
		global::NuGet.IPackageManager packageManager,
		IVerificationFailed verificationFailed
	) {
		var localError = verificationFailed.Match(
			entryModified => "The package has been modified.",
			noSignatureFile => "No signature file.",
			signatureInvalid => "Invalid signature.",
			unexpectedEntry => "Unexpected entry. A file is missing or has been added."
		);

		_logger.ForContext("@Source", packageManager.SourceRepository.Source)
		       .Warning(
			       "Failed to verify package {PackageId} ({Version}): {ErrorReason}",
			       packageName.Id,
			       packageName.Version,
			       localError
		       );

		throw new PackageVerificationFailException(packageName.Id, packageName.Version);
	}

	/// <summary>
	/// 	A by package copy of the nupkg file, that is added to the verification path.
	/// </summary>
	private static string InstallToTempPackageDirectory(
		global::NuGet.IPackageManager tmpPackageManager,
		PackageVerificationDirectory verificationPath,
		DataServicePackage servicePackage
	) {
		// Uses the verification manager's own path resolver, so the file gets the folder and file
		// name that manager's local repository looks for.
		var packageFileName = tmpPackageManager.PathResolver.GetPackageFileName(servicePackage);
		var packageDirectory = tmpPackageManager.PathResolver.GetPackageDirectory(servicePackage);
		// CreateDirectory does nothing if the folder already exists.
		Directory.CreateDirectory(Path.Combine(verificationPath.Value, packageDirectory));

		var verificationFilePath = Path.Combine(verificationPath.Value, packageDirectory, packageFileName);

		// File.Create overwrites an existing file of the same name, so a leftover copy is
		// replaced.
		using (var packageStream = servicePackage.GetStream())
		using (var fileStream = File.Create(verificationFilePath)) {
			packageStream.CopyTo(fileStream);
		}

		return verificationFilePath;
	}

	/// <summary>
	/// The path becomes the manager's install root, which is where its LocalRepository and
	/// FileSystem point.
	/// </summary>
	private static global::NuGet.IPackageManager CreateNuGetPackageManger(IPackageRepository sourceRepository, string path) =>
		new global::NuGet.PackageManager(sourceRepository, path);

	/// <summary>
	/// Treats the packages folder path as a repository source URI; new Uri throws for a relative
	/// path.
	/// </summary>
	private static INuGetRepository LocalRepository(PackagesPath packagesPath) {
		return NuGetRepository.For(new Uri(packagesPath.Value));
	}
}

/// <summary>
/// Thrown only by LogAndThrowVerificationException and rethrown as is by
/// InstallPackageFromRemoteRepository.
/// </summary>
internal class PackageVerificationFailException : Exception {
	public PackageVerificationFailException(string packageNameId, SemanticVersion packageNameVersion) :
		base($"Error downloading package {packageNameId} ({packageNameVersion})") {}
}
