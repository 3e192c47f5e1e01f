/*
 * Represents one queued delivery of a publication into a recipient's folder. It supplies the
 * status caption, a test variant that keeps the same data but reports to a test address, a log
 * snapshot, and a validity check that requires a folder.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Resources;
using Pelvazo.Text;
using System.Xml.Serialization;

namespace GarmeFen.Resources.PublicationRules {
    public class QueuedFolderPublication : QueuedPublication {
        [ForXmlSerializationOnly]
        public QueuedFolderPublication() {
        }

        public QueuedFolderPublication(PublicationCommonData commonData, FinalRecipient recipient) : base(commonData, recipient) { }

        public override string DestinationCaption(IResourcePathFactory resourcePathFactory) {
            return PublishingText.Label_PublishedToPortal.FormatWith(Recipient.FolderRecipientCaption(resourcePathFactory));
        }

        public override IQueuedPublication ForTestPublication(string testUserEmail) {
            return new QueuedTestFolderPublication(CommonData, Recipient, testUserEmail);
        }

        /// <summary>
        /// Not serialized. When no folder is available, FolderId falls back to Guid.Empty and
        /// FolderName to null.
        /// </summary>
        [XmlIgnore]
        public override IWorkItemLogInfo LogInfo => new QueuedFolderPublicationLogInfo {
            TaskId = TaskId,
            ConflictId = ConflictId,

            PublicationId = CommonData.Publication.Id,
            PublicationName = CommonData.Publication.Name.DefaultCultureValue,
            PublicationIsPersisted = CommonData.Publication.IsPersisted,

            TriggerCaptions = TriggerCaptions,

            Attempts = Attempts,

            FolderId = Folder == null ? default : Folder.Id,
            FolderName = Folder == null ? default : Folder.Name.DefaultCultureValue,
        };

        /// <summary>
        /// Adds a folder requirement to the base check, since this delivery needs a target folder.
        /// </summary>
        [XmlIgnore]
        public override bool HasValidRecipient => base.HasValidRecipient && Recipient.Folder != null;

        /// <summary>
        /// Null when the recipient has no folder reference; otherwise read through ResourceForRead
        /// on each access.
        /// </summary>
        [XmlIgnore]
        public Folder Folder => Recipient.Folder?.ResourceForRead;
    }
}
