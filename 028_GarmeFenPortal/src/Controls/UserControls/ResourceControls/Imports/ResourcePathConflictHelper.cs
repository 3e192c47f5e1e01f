using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    /// <summary>
    /// Utility class to handle logic common for import-import conflicts, 
    /// export-import conflicts and drag-drop-import conflicts with resources.
    /// </summary>
    public static class ResourcePathConflictHelper
    {
        /// <summary>
        /// Returns the resource path abbreviated, from the passed in resources folder
        /// </summary>
        public static IEnumerable<string> BuildImportResourceRelativePathList(this IReadOnlyCollection<ResourceProperties> importedResources, Resource destination)
        {
            // A destination with no parent has only its own name as path; otherwise the folder
            // path and name are joined so the import's prefix can be stripped.
            var thisPath = destination.ParentId == Guid.Empty 
                ? destination.Name.DefaultCultureValue 
                : destination.FolderPath + "\\" + destination.Name.DefaultCultureValue;

            // Removes the destination path from each conflicting folder path and trims leading
            // backslashes, e.g. folder "Root\A\B" with destination "Root\A" and name "R" gives
            // "B\R".
            return importedResources.Select(conflict =>
                (conflict.FolderPath.Replace(thisPath, "") + "\\" + conflict.Name.DefaultCultureValue).TrimStart('\\'));
        }

        /// <summary>
        /// Returns the resource confliction message
        /// </summary>
        /// <param name="canReplace">Provides the option to replace the file (no / yes). If false, the options are ok / cancel instead.</param>
        public static string GetResourceConflictMessage(bool canReplace)
        {
            // The replace prompt offers no / yes, the other offers ok / cancel, per the parameter
            // description.
            return canReplace
                 ? FolderText.Messsage_ConflictPrompt
                 : FolderText.Message_ConflictPromptNoReplace;
        }
    }
}
