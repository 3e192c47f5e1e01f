/*
 * Builds a customized MSI by editing the source package in place through the installer database
 * API. The package's tables and streams are exported into the working folder, the embedded cabinet
 * is unpacked there, and the service config file is rewritten through the injected config
 * customizer. That file is packed alone into a new cabinet, which is stored as a package stream
 * with its own Media row and a sequence past every existing one. The file's File and MsiFileHash
 * rows are then pointed at the new content. Component GUIDs, the package, upgrade and product
 * codes, the product name, the gateway property and the install folder are replaced before a
 * single Commit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using WixToolset.Dtf.Compression.Cab;
using WixToolset.Dtf.WindowsInstaller;
using WixToolset.Dtf.WindowsInstaller.Package;

namespace Pelvazo.DataGateway.Setup.Customization
{
    public class DataGatewayInstallerCustomizer : IDataGatewayInstallerCustomizer
    {
        private readonly IDataGatewayConfigFileCustomizer _dataGatewayConfigFileCustomizer;
        /// <summary>
        /// Supplies the cabinet, config file and install folder names that the source MSI was built
        /// with.
        /// </summary>
        private readonly DataGatewayMsiInfo _msiInfo;

        public DataGatewayInstallerCustomizer(IDataGatewayConfigFileCustomizer dataGatewayConfigFileCustomizer, DataGatewayMsiInfo msiInfo)
        {
            _dataGatewayConfigFileCustomizer = dataGatewayConfigFileCustomizer;
            _msiInfo = msiInfo;
        }

        public void Customize(FileInfo sourceMsi, string workingFolder, DataGatewayInstallerConfiguration installerConfiguration)
        {
            var msiUnpackedDir = Path.Combine(workingFolder, "unpacked_msi");
            var cabUnpackedDir = Path.Combine(workingFolder, "unpacked_cab");

            // Direct mode opens the source MSI itself for writing, so the customization changes
            // that file rather than a copy, and Commit at the end of this block persists the
            // edits.
            using (var installPackage = new InstallPackage(sourceMsi.FullName, DatabaseOpenMode.Direct))
            {
                // ExportAll writes every table and stream under msiUnpackedDir, and UnpackCab then
                // expects the embedded cabinet in its _Streams subfolder.
                UnpackMsi(installPackage, msiUnpackedDir);

                UnpackCab(msiUnpackedDir, cabUnpackedDir);

                // ModifyConfigFile refreshes configFile, so the hash and the length later passed
                // to RelocateFile describe the rewritten file rather than the original.
                var configFile = FindConfigFile(cabUnpackedDir);
                ModifyConfigFile(configFile, installerConfiguration);
                UpdateFileHash(configFile, installPackage);

                // The new cabinet holds only the config file, under the name it had in the
                // original cabinet, and that name is also used below as its File table key.
                var cab = CreateCabinet(Path.Combine(workingFolder, _msiInfo.CabName + "_Modified.cab"), cabUnpackedDir, new List<string> { configFile.Name });
                // Example: if the largest Media LastSequence is 40, the config file gets sequence
                // 41, and the new Media row with LastSequence 41 covers exactly that file.
                var newSequenceNumber = GetUnusedSequenceNumber(installPackage);
                InsertCabinet(installPackage, cab, newSequenceNumber);
                RelocateFile(installPackage, configFile.Name, (int)configFile.Length, newSequenceNumber);

                // Fresh random component GUIDs keep this package's components from sharing
                // identity with other packages customized from the same source.
                ChangeAllComponentGuids(installPackage);

                ChangePackageCode(installPackage, installerConfiguration.PackageCode);
                ChangeUpgradeCode(installPackage, installerConfiguration.UpgradeCode);
                ChangeProductCode(installPackage, installerConfiguration.ProductCode);
                ChangeProductName(installPackage, installerConfiguration.ProductName);
                ChangeGatewayId(installPackage, installerConfiguration.GatewayId);
                ChangeDestinationDirectory(installPackage, installerConfiguration.ProductName);

                installPackage.Commit();
            }
        }

        /// <summary>
        /// The wildcard accepts any name starting with the config file name, such as a suffixed
        /// File key. Exactly one match is required, and otherwise InvalidOperationException is
        /// thrown.
        /// </summary>
        private FileInfo FindConfigFile(string cabUnpackedDir)
        {
            var files = Directory.GetFiles(cabUnpackedDir, _msiInfo.ConfigFileName + "*");
            if (files.Length == 0)
            {
                throw new InvalidOperationException("File " + _msiInfo.ConfigFileName + " was not found in the source msi");
            }

            if (files.Length > 1)
            {
                throw new InvalidOperationException("Unexpected multiple files (" + String.Join(";", files) + ") were found in the source msi");
            }

            return new FileInfo(files.Single());
        }
        

        private static void ChangeAllComponentGuids(InstallPackage package)
        {
            using (var view = package.OpenView("SELECT * FROM Component"))
            {
                view.Execute();
                foreach (Record r in view)
                {
                    r["ComponentId"] = FormatMsiGuid(Guid.NewGuid());
                    view.Update(r);
                }
            }
        }

        private void ChangeDestinationDirectory(InstallPackage package, string dataGatewayName)
        {
            // The INSTALLDIR row must exist, because a null Fetch result would fail at the
            // indexer.
            using (var view = package.OpenView("SELECT * FROM Directory WHERE Directory='INSTALLDIR'"))
            {
                view.Execute();
                using (var record = view.Fetch())
                {
                    // Every occurrence of the original folder name is replaced. For example, with
                    // InstallDirectory "Old Name" and name "Branch A", a DefaultDir of "Old Name"
                    // becomes "Branch A".
                    record["DefaultDir"] = ((string)record["DefaultDir"]).Replace(_msiInfo.InstallDirectory, dataGatewayName);
                    view.Update(record);
                }
            }
        }

        /// <summary>
        /// The summary Revision Number property holds an MSI package code. Being virtual, this
        /// method may be overridden by a subclass.
        /// </summary>
        protected virtual void ChangePackageCode(InstallPackage package, Guid packageCode)
        {
            package.SummaryInfo.RevisionNumber = FormatMsiGuid(packageCode);
        }
        
        protected virtual void ChangeProductCode(InstallPackage package, Guid productCode)
        {
            UpdateProperty(package, "ProductCode", FormatMsiGuid(productCode));
        }

        /// <summary>
        /// Sets the UpgradeCode property, then copies the NEWPRODUCTFOUND and UPGRADEFOUND rows of
        /// the Upgrade table under the new code and deletes the rows that carry the old code.
        /// </summary>
        private static void ChangeUpgradeCode(InstallPackage package, Guid upgradeCode)
        {
            var neueUpgradeCode = FormatMsiGuid(upgradeCode);
            
            UpdateProperty(package, "UpgradeCode", neueUpgradeCode);

          
            // ExecuteScalar takes the code of the first row returned, so all Upgrade rows are
            // expected to share one code.
            var alteUpgradeCode = (string)package.ExecuteScalar("SELECT UpgradeCode FROM Upgrade");
            
            // The copy keeps this row's version range, attributes and action property and swaps
            // only the code. The row must exist, or the null record fails on GetString.
            using (var view = package.OpenView("SELECT * FROM Upgrade WHERE ActionProperty='NEWPRODUCTFOUND'"))
            {
                view.Execute();
                using (var record = view.Fetch())
                {
                    const string command = "INSERT INTO Upgrade (UpgradeCode, VersionMin, VersionMax, Attributes, ActionProperty) VALUES (?,?,?,?,?)";
                    using (var parameters = new Record(neueUpgradeCode, record.GetString("VersionMin"), record.GetString("VersionMax"), record.GetInteger("Attributes"), record.GetString("ActionProperty")))
                    {
                        package.Execute(command, parameters);
                    }
                }
            }

            using (var view = package.OpenView("SELECT * FROM Upgrade WHERE ActionProperty='UPGRADEFOUND'"))
            {
                view.Execute();
                using (var record = view.Fetch())
                {
                    const string command = "INSERT INTO Upgrade (UpgradeCode, VersionMin, VersionMax, Attributes, ActionProperty) VALUES (?,?,?,?,?)";
                    using (var parameters = new Record(neueUpgradeCode, record.GetString("VersionMin"), record.GetString("VersionMax"), record.GetInteger("Attributes"), record.GetString("ActionProperty")))
                    {
                        package.Execute(command, parameters);
                    }
                }
            }

            // Deletion runs last because the copies are read from the old rows. Any other row
            // under the old code is removed without a copy.
            using (var parameters = new Record(alteUpgradeCode))
            {
                package.Execute("DELETE FROM Upgrade WHERE UpgradeCode=?", parameters);
            }
        }

        private static void ChangeProductName(InstallPackage package, string productName)
        {
            UpdateProperty(package, "ProductName", productName);
        }

        private static void ChangeGatewayId(InstallPackage package, Guid gatewayId)
        {
            UpdateProperty(package, "GATEWAYID", FormatMsiGuid(gatewayId));
        }

        /// <summary>
        /// Looks up the Property row by name through a parameter record and rewrites its Value in
        /// place. The property must already exist, because no row is ever inserted.
        /// </summary>
        private static void UpdateProperty(InstallPackage package, string propertyName, string value)
        {
            using (var view = package.OpenView("SELECT * FROM Property WHERE Property=?"))
            {
                using (var parameters = new Record(propertyName))
                {
                    view.Execute(parameters);
                }
                using (var record = view.Fetch())
                {
                    record.SetString("Value", value);
                    view.Modify(ViewModifyMode.Update, record);
                }
            }
        }

        private static void UnpackMsi(InstallPackage package, string destination)
        {
            package.ExportAll(destination);
        }

        private void UnpackCab(string msiUnpackedDir, string destination)
        {
            // The exported embedded cabinet lies in the _Streams folder under the cabinet file
            // name derived from the product name.
            var cab = new CabInfo(Path.Combine(msiUnpackedDir, "_Streams", _msiInfo.CabFileName));
            cab.Unpack(destination);
        }
        
        /// <summary>
        /// The document is fully loaded and customized while the read stream is open, and Create
        /// then truncates the same file before saving.
        /// </summary>
        private void ModifyConfigFile(FileInfo configFile, DataGatewayInstallerConfiguration installerConfiguration)
        {
            XDocument configDocument = null;
            
            using (var input = configFile.OpenRead())
            {
                configDocument = XDocument.Load(input);
                _dataGatewayConfigFileCustomizer.Customize(configDocument, installerConfiguration);
            }
                
            using (var output = configFile.Create())
            {
                configDocument.Save(output);
            }
                
            // Refresh reloads Length, which would otherwise still report the original size to
            // RelocateFile.
            configFile.Refresh();
        }

        private static void UpdateFileHash(FileInfo configFile, InstallPackage package)
        {
            var hashResults = new[] { 0, 0, 0, 0 };
            // Fills the four 32-bit hash parts of the rewritten file. The config's MsiFileHash row
            // must exist under the same name, since Fetch is used without a check.
            Installer.GetFileHash(configFile.FullName, hashResults);
            
            using (var view = package.OpenView("SELECT * FROM MsiFileHash WHERE File_=?"))
            {
                using (var parameters = new Record(configFile.Name))
                {
                    view.Execute(parameters);
                }
                using (var record = view.Fetch())
                {
                    record.SetInteger("HashPart1", hashResults[0]);
                    record.SetInteger("HashPart2", hashResults[1]);
                    record.SetInteger("HashPart3", hashResults[2]);
                    record.SetInteger("HashPart4", hashResults[3]);
                    view.Modify(ViewModifyMode.Update, record);
                }
            }
        }

        private static int GetUnusedSequenceNumber(InstallPackage package)
        {
            // Ascending order makes Last the maximum, so LastSequence values 12 and 40 give 41. An
            // empty Media table makes Last throw.
            return package.ExecuteIntegerQuery("SELECT LastSequence FROM Media ORDER BY LastSequence").Last() + 1;
        }
        
        private static void InsertCabinet(InstallPackage package, CabInfo cabFile, int lastSequenceNumber)
        {
            using (var cabStream = File.OpenRead(cabFile.FullName))
            {
                using (var vector0Record = new Record(2))
                {
                    vector0Record.SetString(1, cabFile.Name);
                    vector0Record.SetStream(2, cabStream);

                    // The new DiskId is one above the current maximum, so it cannot collide with
                    // an existing Media row.
                    var lastId = package.ExecuteIntegerQuery("SELECT DiskId FROM Media ORDER BY DiskId").Last();

                    var newDiskId = lastId + 1;

                    package.Execute("INSERT INTO _Streams (Name, Data) VALUES (?, ?)", vector0Record);
                    // A leading '#' in the Cabinet column marks a cabinet stored inside the
                    // package as the stream of that name, which is the one inserted just above.
                    using (var mediaRecord = new Record(newDiskId, lastSequenceNumber, "#" + cabFile.Name))
                    {
                        package.Execute("INSERT INTO Media (DiskId, LastSequence, Cabinet) VALUES (?, ?, ?)", mediaRecord);
                    }
                }
            }
        }

        private static void RelocateFile(InstallPackage package, string fileName, int newFileSize, int newSequenceNumber)
        {
            // The File row keyed by fileName gets the rewritten size and the new Media row's
            // sequence, so installation takes the file from the new cabinet.
            using (var sizeRecord = new Record(newFileSize, fileName))
            {
                package.Execute("UPDATE File SET FileSize=? WHERE File=?", sizeRecord);
            }
            using (var sequenceRecord = new Record(newSequenceNumber, fileName))
            {
                package.Execute("UPDATE File SET Sequence=? WHERE File=?", sequenceRecord);
            }
        }

        private static CabInfo CreateCabinet(string destinationPath, string sourceDirectory, List<string> sourceFileNames)
        {
            var cab = new CabInfo(destinationPath);
            // The list serves both as the files to read from sourceDirectory and as the entry
            // names inside the cabinet, so each entry keeps its File key.
            cab.PackFiles(sourceDirectory, sourceFileNames, sourceFileNames);
            return cab;
        }

        private static string FormatMsiGuid(Guid upgradeCode)
        {
            // Format B yields braces and hyphens, and upper-casing gives the
            // {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX} form written into every GUID column and
            // property here.
            return upgradeCode.ToString("B").ToUpperInvariant();
        }
    }
}
