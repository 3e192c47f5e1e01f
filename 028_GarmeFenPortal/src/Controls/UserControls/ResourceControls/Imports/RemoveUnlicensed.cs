/*
 * A pipeline stage that strips unlicensed content from the parsed resource set. When anything is
 * removed it always throws. The exception is a warning if resources remain and a critical error if
 * the set is now empty. Both messages list the missing license details.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Text;
using Pelvazo.Web.Core.Localization;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class RemoveUnlicensed : IImportPipelineStage
    {
        public void Go(IImportPipeline pipeline)
        {
            var unlicensed = RemoveUnlicensedContent(pipeline.DisconnectedResourceSet);
            if (unlicensed.Any())
            {
                // The check runs after removal, so it sees what is left. Removing every resource
                // makes the import critical.
                throw pipeline.DisconnectedResourceSet.AllResources.Any() 
                    ? BuildSomeUnlicensedResponse(unlicensed) 
                    : BuildAllUnlicensedResponse(unlicensed);
            }
        }

        private static ImportException BuildSomeUnlicensedResponse(IEnumerable<Resource> unlicensed)
        {
            var msg = FolderText.Message_Unlicensed.FormatWith(ImportController.GetMissingLicenseInfoHtml(unlicensed));
            return new NoncriticalImportException(ImportErrorType.SomeUnlicensed, FolderText.Title_UnlicensedContent, msg);
        }
        
        private static ImportException BuildAllUnlicensedResponse(IEnumerable<Resource> unlicensed)
        {
            var msg = FolderText.Message_AllContentUnlicensed.FormatWith(ImportController.GetMissingLicenseInfoHtml(unlicensed));
            return new CriticalImportException(ImportErrorType.AllUnlicensed, FolderText.Title_UnlicensedContent, msg);
        }

        /// <summary>
        /// Virtual so a subclass can replace the licensing call. It returns the resources that were
        /// removed from the set.
        /// </summary>
        protected virtual IEnumerable<Resource> RemoveUnlicensedContent(DisconnectedResourceSet resourceSet)
        {
            return LicensingController.RemoveUnlicensedContent(resourceSet);
        }
    }
}
