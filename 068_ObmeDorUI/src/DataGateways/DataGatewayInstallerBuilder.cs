/*
 * Builds a customized installer executable for one gateway. It takes the latest compatible
 * installer package, installs it, and copies the first .exe in its tools folder into a temporary
 * directory under the gateway's name. It then writes MSI codes, derived from the gateway and the
 * package version, into that copy and returns the copy's bytes. The temporary directory is deleted
 * when the method leaves, so only the in-memory bytes remain.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.IO;
using ObmeDor.UI.NuGet;
using Pelvazo.Text;
using Pelvazo.Utilities;
using INuGetPackage = global::NuGet.IPackage;

namespace ObmeDor.UI.DataGateways {
	public class DataGatewayInstallerBuilder : IDataGatewayInstallerBuilder {
		private IPackageInstaller packageInstaller;
		private IDataGatewayInstallerExecutableCustomizer dataGatewayInstallerExecutableCustomizer;
		private IDataGatewayMsiInfoGenerator msiInfoGenerator;
		private IDataGatewayPackageProvider gatewayPackageProvider;

		public DataGatewayInstallerBuilder(IPackageInstaller packageInstaller, IDataGatewayInstallerExecutableCustomizer dataGatewayInstallerExecutableCustomizer, IDataGatewayMsiInfoGenerator msiInfoGenerator, IDataGatewayPackageProvider gatewayPackageProvider) {
			this.packageInstaller = packageInstaller;
			this.dataGatewayInstallerExecutableCustomizer = dataGatewayInstallerExecutableCustomizer;
			this.msiInfoGenerator = msiInfoGenerator;
			this.gatewayPackageProvider = gatewayPackageProvider;
		}

		public async Task<IFile> CreateInstaller(SanitizedDataGateway dataGateway, CancellationToken cancellationToken) {
			INuGetPackage installerPackage = await gatewayPackageProvider.GetLatestCompatibleInstallerPackage(cancellationToken).ConfigureAwait(false);

			string installerDirectory = await packageInstaller.InstallPackage(installerPackage, cancellationToken).ConfigureAwait(false);

			string installerPath = Path.Combine(installerDirectory, "tools");
			// First() throws if the tools folder has no .exe. If there are several, whichever one
			// Directory.GetFiles lists first is used.
			FileInfo installerFile = new FileInfo(Directory.GetFiles(installerPath, "*.exe").First());

			DirectoryInfo tempFolder = DirectoryHelper.CreateTemporaryDirectory();

			// The disposable deletes the temporary folder on every exit, including exceptions, so
			// the file has to be read into memory inside this block.
			using(Disposable.Create(() => DirectoryHelper.DeleteFolderRecursive(tempFolder))) {
				FileInfo customizedInstaller = installerFile.CopyTo(Path.Combine(tempFolder.FullName, $"{dataGateway.Name} Installer.exe".EscapeForWindowsFileName()));

				// Passing the package version makes the product and package codes differ for each
				// installer version of the same gateway.
				DataGatewayMsiInfo msiInfo = msiInfoGenerator.DeriveFromGateway(dataGateway, installerPackage.Version);

				dataGatewayInstallerExecutableCustomizer.Customize(customizedInstaller, dataGateway, msiInfo);
				byte[] fileBytes = File.ReadAllBytes(customizedInstaller.FullName);
				return new ExeFile(Path.GetFileNameWithoutExtension(customizedInstaller.Name), fileBytes);
			}
		}
	}
}
