/*
 * Checks the parsed import before later stages run. It counts invalid NullResource entries that
 * failed with ResourceFromFuture, raises a critical error when nothing usable remains, and raises
 * a warning when some resources were dropped.
 */
using System.Linq;
using Pelvazo.Collections;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.ImportExport;
using GarmeFen.Portal.Controls.UserControls.ModalPopups;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Imports
{
    public class EnsureNotEmptyAndValid : IImportPipelineStage
    {
        public void Go(IImportPipeline pipeline)
        {
            var message = string.Empty;

            var badByUserCount = pipeline.InvalidResources.OfType<NullResource>().Count(r =>
                r.FailureReason == FailureReason.ResourceFromFuture);

            if (badByUserCount > 0)
            {
                message += ImportText.Message_ResourcesFromFuture.FormatWith(badByUserCount);
            }

            // The empty check runs before the warning so the critical error wins. For example, 3
            // future resources and 0 left yields the future message, a break, then the
            // no-resources text, thrown as critical.
            if (pipeline.DisconnectedResourceSet.AllResources.None())
            {
                if (badByUserCount > 0)
                    message += "<br><br>";

                message += ImportText.Message_NoResources;

                throw new CriticalImportException(ImportErrorType.NoResources, message);
            }

            if (badByUserCount > 0)
                throw new NoncriticalImportException(ImportErrorType.ResourcesFromFuture, ImportText.Title_ResourcesRemoved, message);
        }
    }
}
