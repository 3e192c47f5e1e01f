/*
 * Checks that importing into a folder flagged as system content is refused. The result must be
 * DestinationIsSystemContent with no imported resources. The copy transaction is a strict mock
 * with no setups, so any call on it during the import would throw, and the passing test shows
 * nothing was copied.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using Moq;
using Xunit;

namespace GarmeFen.Resources.Tests
{
    // 028's ImportExportModule registers GarmeFen.Resources.ImportExport.ImportExport as IImportExport.
    public class ImportExportTests
    {
        public ImportExportTests() => ResourceTypeInfoManagerTests.Install();

        // The first check decides: nothing is copied into a system folder.
        [Fact]
        public void Importing_into_a_system_folder_is_refused_before_anything_is_copied()
        {
            var copy = new Mock<ICopyResourceTransaction>(MockBehavior.Strict);
            var importExport = new ImportExport.ImportExport(Mock.Of<ISensitiveInfoCleaner>(), copy.Object,
                Mock.Of<IZippedXmlDisconnectedResourceSetSerializer>());
            var systemFolder = new Folder();
            systemFolder.Properties.SystemResource = true;

            var result = importExport.TryImport(new DisconnectedResourceSet(), systemFolder);

            Assert.Equal(InsertionResult.DestinationIsSystemContent, result.InsertionResult);
            Assert.Empty(result.ImportedResources);
        }
    }
}
