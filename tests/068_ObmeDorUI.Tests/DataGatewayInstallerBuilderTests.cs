/*
 * Checks how the installer for one data gateway is built. The newest compatible installer package
 * is found and installed into a folder. The builder copies that folder's
 * tools\DataGatewayInstaller.exe into a scratch folder under the gateway's name. It has the copy
 * customised with MSI codes made from the gateway, then reads the customised bytes back and
 * deletes the scratch folder. The package feed, the installer and the customiser are set up here
 * so the test can see what reached each one and what happened on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Moq;
using NuGet;
using ObmeDor.Core.DataGateways;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataGateways;
using ObmeDor.UI.NuGet;
using Xunit;

namespace ObmeDor.UI.Tests
{
    public class DataGatewayInstallerBuilderTests
    {
        // DataGatewayController's installer download: the latest installer package is installed, a copy of its tools\*.exe
        // named after the gateway is customised with the gateway's MSI codes in a scratch folder, and its bytes are handed
        // back; the scratch folder is gone afterwards. The feed (package provider, installer) and the signed-payload
        // customiser (Windows installer tooling) are stand-ins.
        [Fact]
        public async Task The_installer_is_a_customised_copy_of_the_packages_exe_named_after_the_gateway()
        {
            // A unique temp folder plays the role of the installed package, so the test can
            // inspect the files the builder reads.
            var installed = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(Path.Combine(installed.FullName, "tools"));
            // The three known bytes let the test tell the untouched package file apart from the
            // customised copy.
            File.WriteAllBytes(Path.Combine(installed.FullName, "tools", "DataGatewayInstaller.exe"), new byte[] { 1, 2, 3 });
            var package = Mock.Of<IPackage>(p => p.Id == "Pelvazo.DataGateway.Installer" && p.Version == new SemanticVersion("8.1.2"));
            var packages = Mock.Of<IDataGatewayPackageProvider>(p => p.GetLatestCompatibleInstallerPackage(It.IsAny<CancellationToken>()) == Task.FromResult(package));
            // InstallPackage returns the folder path, and the builder looks for
            // tools\DataGatewayInstaller.exe inside it.
            var installer = Mock.Of<IPackageInstaller>(i => i.InstallPackage(package, It.IsAny<CancellationToken>()) == Task.FromResult(installed.FullName));
            FileInfo customised = null;
            DataGatewayMsiInfo msiInfo = null;
            var customizer = new Mock<IDataGatewayInstallerExecutableCustomizer>();
            // The callback records which file was customised and with what MSI info, and appends
            // "token" so the customised file differs from the original.
            customizer.Setup(c => c.Customize(It.IsAny<FileInfo>(), It.IsAny<SanitizedDataGateway>(), It.IsAny<DataGatewayMsiInfo>()))
                .Callback<FileInfo, SanitizedDataGateway, DataGatewayMsiInfo>((file, _, msi) =>
                {
                    customised = file;
                    msiInfo = msi;
                    File.AppendAllText(file.FullName, "token");
                });
            var upgradeCode = Guid.NewGuid();
            // The upgrade code is set on the gateway so the test can check that
            // DataGatewayMsiInfoGenerator carries it into the MSI info.
            var gateway = new SanitizedDataGateway(Mock.Of<IDataGateway>(g => g.Name == "Head office" && g.Id == DataGatewayId.New() && g.UpgradeCode == upgradeCode));

            var result = await new DataGatewayInstallerBuilder(installer, customizer.Object, new DataGatewayMsiInfoGenerator(), packages)
                .CreateInstaller(gateway, CancellationToken.None);

            // The file name is the gateway name followed by " Installer.exe".
            Assert.Equal("Head office Installer.exe", result.FileName);
            // The expected data is 1, 2, 3 plus the ASCII bytes of "token", so the builder reads
            // the file only after Customize has finished.
            Assert.Equal(new byte[] { 1, 2, 3 }.Concat(Encoding.ASCII.GetBytes("token")).ToArray(), result.Data);
            Assert.Equal(upgradeCode, msiInfo.UpgradeCode);
            // The scratch folder that held the customised copy no longer exists once
            // CreateInstaller returns.
            Assert.False(Directory.Exists(customised.DirectoryName));
            // The package's own exe still holds only 1, 2, 3, which shows the customiser worked on
            // a copy and not on the installed file.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(installed.FullName, "tools", "DataGatewayInstaller.exe")));
        }
    }
}
