/*
 * Builds a small gateway installer package, runs the customizer on it and reads the package back
 * to check that it became a separate product for one gateway. SourceMsi writes the package file
 * with its summary information, its tables and an embedded cabinet that holds the service and its
 * config. Customize rewrites that same file, using a work folder under the test's own temp folder.
 * The checks then query tables, export the streams and unpack the new cabinet to inspect the
 * edited config.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using WixToolset.Dtf.Compression.Cab;
using WixToolset.Dtf.WindowsInstaller;
using WixToolset.Dtf.WindowsInstaller.Package;
using Xunit;

namespace Pelvazo.DataGateway.Setup.Customization.Tests
{
    public class DataGatewayInstallerCustomizerTests
    {
        private const string ConfigFileName = "DataGateway.Service.exe.config";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own fresh temp folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "gateway-msi-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Every instance gets fresh GUIDs, so no expected code can match the fixed codes that
        /// SourceMsi writes into the source package.
        /// </summary>
        private readonly DataGatewayInstallerConfiguration _configuration = new DataGatewayInstallerConfiguration
        {
            GatewayId = Guid.NewGuid(),
            GatewayToken = "token-42",
            ProductName = "Gateway Nord",
            PackageCode = Guid.NewGuid(),
            ProductCode = Guid.NewGuid(),
            UpgradeCode = Guid.NewGuid(),
            ServerUri = "https://portal.example.test/",
            SeqUri = "http://localhost:5341/",
            SeqApiKey = "seq-key"
        };

        [Fact]
        public void The_gateway_installer_is_made_into_its_own_product_with_the_gateway_settings_in_its_config_file()
        {
            var msi = SourceMsi(withConfigFile: true);

            Customize(msi);

            using (var package = new InstallPackage(msi, DatabaseOpenMode.ReadOnly))
            {
                string Property(string name) => (string)package.ExecuteScalar($"SELECT Value FROM Property WHERE Property='{name}'");
                Assert.Equal(Braced(_configuration.ProductCode), Property("ProductCode"));
                Assert.Equal(Braced(_configuration.UpgradeCode), Property("UpgradeCode"));
                Assert.Equal("Gateway Nord", Property("ProductName"));
                Assert.Equal(Braced(_configuration.GatewayId), Property("GATEWAYID"));
                Assert.Equal(Braced(_configuration.PackageCode), package.SummaryInfo.RevisionNumber);
                // Only the long name after the bar becomes the product name; the short name
                // DATAGA~1 is kept.
                Assert.Equal("DATAGA~1|Gateway Nord", package.ExecuteScalar("SELECT DefaultDir FROM Directory WHERE Directory='INSTALLDIR'"));

                var upgrades = Rows(package, "SELECT UpgradeCode, ActionProperty, VersionMin FROM Upgrade");
                // Both Upgrade rows keep their action property and minimum version. Sorting makes
                // the check independent of row order.
                Assert.Equal(new[] { "NEWPRODUCTFOUND 8.0.437", "UPGRADEFOUND 0.0.0" }, upgrades.Select(r => r[1] + " " + r[2]).OrderBy(r => r));
                Assert.All(upgrades, r => Assert.Equal(Braced(_configuration.UpgradeCode), r[0]));

                var componentIds = Rows(package, "SELECT ComponentId FROM Component").Select(r => (string)r[0]).ToList();
                Assert.DoesNotContain("{00000000-0000-0000-0000-00000000000A}", componentIds);
                // There must be two distinct ids: the service component's source id was replaced,
                // and the two components do not share an id.
                Assert.Equal(2, componentIds.Distinct().Count());
                // Parsing an id and formatting it again must give the same text, so each id must
                // already be uppercase and braced.
                Assert.All(componentIds, id => Assert.Equal(Braced(Guid.Parse(id)), id));

                // The edited config file comes from a new cabinet, on a new disk past every existing sequence.
                Assert.Equal(new[] { 1, 2, 2, 3 }, package.ExecuteIntegerQuery("SELECT DiskId, LastSequence FROM Media ORDER BY DiskId"));
                // The leading # marks the cabinet as a stream stored inside the package.
                Assert.Equal("#Data_Gateway_Modified.cab", package.ExecuteScalar("SELECT Cabinet FROM Media WHERE DiskId=2"));
                var file = package.ExecuteIntegerQuery($"SELECT Sequence, FileSize FROM File WHERE File='{ConfigFileName}'");
                // Sequence 3 is one past disk 1's LastSequence of 2, which puts the file on the
                // new disk.
                Assert.Equal(3, file[0]);

                package.ExportAll(Path.Combine(_folder, "check"));
                // The cabinet is read from the path where ExportAll is expected to write embedded
                // streams by name, under _Streams.
                var unpacked = Path.Combine(_folder, "check", "cab");
                new CabInfo(Path.Combine(_folder, "check", "_Streams", "Data_Gateway_Modified.cab")).Unpack(unpacked);
                var config = Path.Combine(unpacked, ConfigFileName);
                Assert.Equal(new[] { ConfigFileName }, Directory.GetFiles(unpacked).Select(Path.GetFileName));
                // FileSize must be the edited file's length, not the 100 that the source declared.
                Assert.Equal(new FileInfo(config).Length, file[1]);
                // The hash row, which is all zeros in the source, must now hold the edited file's
                // MD5 split over the four HashPart columns.
                Assert.Equal(Md5Parts(config), package.ExecuteIntegerQuery($"SELECT HashPart1, HashPart2, HashPart3, HashPart4 FROM MsiFileHash WHERE File_='{ConfigFileName}'"));

                var settings = XDocument.Load(config).Root.Element("appSettings").Elements("add").ToDictionary(e => (string)e.Attribute("key"), e => (string)e.Attribute("value"));
                Assert.Equal(_configuration.GatewayId.ToString(), settings["GatewayId"]);
                Assert.Equal("token-42", settings["GatewayToken"]);
                // The service name is the product name with " Service" appended.
                Assert.Equal("Gateway Nord Service", settings["ServiceName"]);
                Assert.Equal("https://portal.example.test/", settings["Server"]);
                Assert.Equal("http://localhost:5341/", settings["SeqUrl"]);
                Assert.Equal("Information", settings["LogLevel"]);
                // SeqApiKey is set in the configuration, but it must not appear as an appSettings
                // key of its own.
                Assert.False(settings.ContainsKey("SeqApiKey"));
            }
        }

        [Fact]
        public void An_installer_without_the_config_file_is_refused()
        {
            // The File table and the hash row still list the config file, and only the cabinet
            // lacks it; that alone must make the customizer refuse.
            var msi = SourceMsi(withConfigFile: false);

            var refused = Assert.Throws<InvalidOperationException>(() => Customize(msi));

            Assert.Equal("File " + ConfigFileName + " was not found in the source msi", refused.Message);
        }

        private void Customize(string msi)
        {
            var customizer = new DataGatewayInstallerCustomizer(new DataGatewayConfigFileCustomizer(), new DataGatewayMsiInfo("Data Gateway"));
            // The checks reopen the same path, so the customizer rewrites the given package file
            // in place.
            customizer.Customize(new FileInfo(msi), Path.Combine(_folder, "work"), _configuration);
        }

        /// <summary>
        /// Format "B" gives the braced form, and uppercasing it matches how the package stores
        /// GUIDs, e.g. {6F9619FF-8B86-D011-B42D-00C04FC964FF}.
        /// </summary>
        private static string Braced(Guid guid) => guid.ToString("B").ToUpperInvariant();

        private static List<object[]> Rows(Database package, string query)
        {
            using (var view = package.OpenView(query))
            {
                view.Execute();
                // The column names are cut from between the 7 characters of "SELECT " and " FROM".
                // For "SELECT UpgradeCode, ActionProperty, VersionMin FROM Upgrade" this gives
                // UpgradeCode, ActionProperty and VersionMin, and each record is read by those
                // trimmed names. A query must therefore start with exactly "SELECT " and contain "
                // FROM".
                return view.Select(r => query.Substring(7, query.IndexOf(" FROM", StringComparison.Ordinal) - 7).Split(',').Select(c => r[c.Trim()]).ToArray()).ToList();
            }
        }

        private static int[] Md5Parts(string path)
        {
            using (var md5 = MD5.Create())
            {
                var digest = md5.ComputeHash(File.ReadAllBytes(path));
                // Splits the 16-byte digest into four 32-bit integers in BitConverter's byte
                // order, which is the layout compared against HashPart1 to HashPart4.
                return Enumerable.Range(0, 4).Select(i => BitConverter.ToInt32(digest, i * 4)).ToArray();
            }
        }

        /// <summary>A gateway installer as the build makes it, in the Windows Installer stand-in's file form.</summary>
        private string SourceMsi(bool withConfigFile)
        {
            var payload = Path.Combine(_folder, "payload");
            Directory.CreateDirectory(payload);
            // The 7 characters of "service" match the FileSize of 7 that the File table declares
            // for the executable.
            File.WriteAllText(Path.Combine(payload, "DataGateway.Service.exe"), "service");
            var files = new List<string> { "DataGateway.Service.exe" };
            if (withConfigFile)
            {
                // Five settings start empty for the customizer to fill, and LogLevel already has a
                // value.
                new XDocument(new XElement("configuration", new XElement("appSettings",
                    new[] { "GatewayId", "GatewayToken", "ServiceName", "Server", "SeqUrl" }.Select(k => new XElement("add", new XAttribute("key", k), new XAttribute("value", ""))),
                    new XElement("add", new XAttribute("key", "LogLevel"), new XAttribute("value", "Information"))))).Save(Path.Combine(payload, ConfigFileName));
                files.Add(ConfigFileName);
            }
            var cab = new CabInfo(Path.Combine(_folder, "Data_Gateway.cab"));
            cab.PackFiles(payload, files, files);

            // Builds one table element. A column spec ending in ":i", such as "FileSize:i",
            // becomes an Integer column, ":v" becomes a Stream column and anything else a String
            // column. Null values are left out of the row, and byte arrays are written as base64.
            XElement Table(string name, string columns, params object[][] rows) => new XElement("Table", new XAttribute("Name", name),
                columns.Split(' ').Select(c => new XElement("Column", new XAttribute("Name", c.Split(':')[0]), new XAttribute("Type", c.EndsWith(":i") ? "Integer" : c.EndsWith(":v") ? "Stream" : "String"))),
                rows.Select(row => new XElement("Row", row.Select((value, i) => value == null ? null
                    : new XElement("Field", new XAttribute("Column", columns.Split(' ')[i].Split(':')[0]), value is byte[] bytes ? Convert.ToBase64String(bytes) : value.ToString())))));

            var msi = Path.Combine(_folder, "DataGateway.msi");
            // A single media disk with LastSequence 2 covers both files, so the customizer has to
            // add its new disk after it.
            new XDocument(new XElement("MsiDatabase",
                new XElement("SummaryInformation", new XAttribute("RevisionNumber", "{00000000-0000-0000-0000-000000000001}")),
                Table("Property", "Property Value",
                    new object[] { "ProductCode", "{00000000-0000-0000-0000-000000000002}" },
                    new object[] { "UpgradeCode", "{00000000-0000-0000-0000-000000000003}" },
                    new object[] { "ProductName", "Data Gateway" },
                    new object[] { "GATEWAYID", "{00000000-0000-0000-0000-000000000000}" }),
                Table("Component", "Component ComponentId Directory_",
                    new object[] { "Service", "{00000000-0000-0000-0000-00000000000A}", "INSTALLDIR" },
                    new object[] { "Config", "{00000000-0000-0000-0000-00000000000B}", "INSTALLDIR" }),
                Table("Directory", "Directory Directory_Parent DefaultDir",
                    new object[] { "ProgramFilesFolder", "TARGETDIR", "." },
                    new object[] { "INSTALLDIR", "ProgramFilesFolder", "DATAGA~1|Data Gateway" }),
                Table("Upgrade", "UpgradeCode VersionMin VersionMax Language Attributes:i Remove ActionProperty",
                    new object[] { "{00000000-0000-0000-0000-000000000003}", "8.0.437", "99.0.0", null, 2, null, "NEWPRODUCTFOUND" },
                    new object[] { "{00000000-0000-0000-0000-000000000003}", "0.0.0", "8.0.437", null, 256, null, "UPGRADEFOUND" }),
                Table("File", "File Component_ FileName FileSize:i Version Language Attributes:i Sequence:i",
                    new object[] { "DataGateway.Service.exe", "Service", "DATAGA~1.EXE|DataGateway.Service.exe", 7, null, null, 512, 1 },
                    new object[] { ConfigFileName, "Config", "DATAGA~1.CON|" + ConfigFileName, 100, null, null, 512, 2 }),
                Table("Media", "DiskId:i LastSequence:i DiskPrompt Cabinet VolumeLabel Source",
                    new object[] { 1, 2, null, "#Data_Gateway.cab", null, null }),
                Table("MsiFileHash", "File_ Options:i HashPart1:i HashPart2:i HashPart3:i HashPart4:i",
                    new object[] { ConfigFileName, 0, 0, 0, 0, 0 }),
                Table("_Streams", "Name Data:v",
                    new object[] { "Data_Gateway.cab", File.ReadAllBytes(cab.FullName) }))).Save(msi);
            return msi;
        }
    }
}
