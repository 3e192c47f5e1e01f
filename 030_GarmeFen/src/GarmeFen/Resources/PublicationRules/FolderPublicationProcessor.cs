/*
 * Publishes a queued item into a portal folder. It builds the item's attachment files, wraps each
 * one as a blob whose name carries a timestamp, points every blob at the item's folder and passes
 * the blobs to the folder distributor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.Blobs;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;

namespace GarmeFen.Resources.PublicationRules
{
    public class FolderPublicationProcessor : IWorkItemProcessor<QueuedFolderPublication>
    {
        private IPublicationBuilder<QueuedFolderPublication, IEnumerable<IFile>> folderPublicationBuilder;
        private IFolderDistributor folderDistributor;
        private IBlobFactory blobFactory;

        public FolderPublicationProcessor(
            IPublicationBuilder<QueuedFolderPublication, IEnumerable<IFile>> folderPublicationBuilder,
            IFolderDistributor distributor,
            IBlobFactory blobFactory)
        {
            this.folderPublicationBuilder = folderPublicationBuilder;
            this.folderDistributor = distributor;
            this.blobFactory = blobFactory;
        }

        public async Task Process(QueuedFolderPublication item, CancellationToken cancellationToken)
        {
            // ToList fixes one set of blob instances. The Parent assignment below then lands on
            // the same objects Distribute receives, rather than on fresh blobs that a lazy Select
            // would create on each enumeration.
            var resources = (await folderPublicationBuilder.Build(item, cancellationToken)).Select(TimestampedBlob)
                .ToList();
            resources.ForEach(resource => resource.Parent = item.Folder);

            folderDistributor.Distribute(resources);
        }

        private Blob TimestampedBlob(IFile file)
        {
            var blob = blobFactory.CreateBlob(file);

            blob.Name = new LocalizableString(AddTimestampToFileName(file.FileName));
            return blob;
        }

        private static string AddTimestampToFileName(string fileName)
        {
            var extension = Path.GetExtension(fileName);
            var baseFileName = Path.GetFileNameWithoutExtension(fileName);

            // "Report.pdf" becomes "Report - <timestamp>.pdf". A name with no extension gets the
            // timestamp at the end, and "a.b.pdf" keeps "a.b" as its base name.
            return $"{baseFileName} - {GetFormattedTimestamp()}{extension}";
        }

        private static string GetFormattedTimestamp()
        {
            // With the switch off, local time is formatted in the current culture's default
            // pattern; with it on, a fixed year-month-day pattern is used whatever the culture.
            if (!ResourceSwitch.PublicationRulesUniversalDateFormatting.Enabled)
            {
                return DateTime.Now.ToString();
            }

            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
