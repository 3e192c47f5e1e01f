/*
 * Creates a named folder under a parent folder, given a read-only flag and an initial module
 * selection.
 */
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionImportFolderFactory
    {
        Folder Create(
            string folderName,
            Folder parentFolder,
            bool isReadOnly,
            IModulesToDeploy initialModules);
    }
}
