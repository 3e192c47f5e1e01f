using System;
using GarmeFen.Core.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public partial class SolutionUpgrade
    {
        /// <summary>
        /// Readies the existing solution folder for the upgraded resources moved in from the source folder: with
        /// editing opened the read-only flags of its resources are lifted, so that the move can overwrite them
        /// (the upgraded resources carry the access level already applied to the new folder).
        /// </summary>
        private void PrepFolderForPaste(Folder existingFolder, Guid sourceFolderId, bool openEditing)
        {
            logger.ForContext("ExistingFolderPath", resourceAncestry.ResourcePath(existingFolder.Properties), false)
                  .ForContext("SourceFolderId", sourceFolderId, false)
                  .Debug("Preparing existing folder for paste, opening editing: {OpenEditing}", openEditing);
            if (openEditing)
                readOnlySolutionAccess.ApplyReadOnlyToSolution(existingFolder, false);
        }
    }
}
