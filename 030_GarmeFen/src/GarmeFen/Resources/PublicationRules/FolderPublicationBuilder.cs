/*
 * Generates the attachment files for a folder publication and fails early when the target folder
 * is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Exceptions;

namespace GarmeFen.Resources.PublicationRules
{
    public class FolderPublicationBuilder : IPublicationBuilder<QueuedFolderPublication, IEnumerable<IFile>>
    {
        private IPublicationAttachmentGenerator attachmentGenerator;

        public FolderPublicationBuilder(IPublicationAttachmentGenerator attachmentGenerator)
        {
            this.attachmentGenerator = attachmentGenerator;
        }

        public Task<IEnumerable<IFile>> Build(QueuedFolderPublication item, CancellationToken cancellationToken)
        {
            if (item.Folder is null)
            {
                // The error is returned as a faulted task rather than thrown, so it surfaces when
                // the caller awaits.
                return Task.FromException<IEnumerable<IFile>>(new LocalizedException(
                    "Publish to Portal folder not found", PublishingText.Error_PublishToPortalFolderMissing));
            }

            // ToList generates all attachments now, inside Build, instead of later when the caller
            // enumerates them.
            return Task.FromResult((IEnumerable<IFile>) item.GenerateAttachments(attachmentGenerator).ToList());
        }
    }
}
