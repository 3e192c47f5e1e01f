/*
 * Defines where a publication rule sends its output and turns resolved recipients into queued work
 * items for that channel. Each destination implements GetQueueItems, which pairs the shared
 * PublicationCommonData with recipients to make folder, email or Slack publications. A destination
 * may also override AllRecipientsGroup to replace the rule's own recipient list. Custom folder
 * destinations ignore the recipients and Slack destinations rewrite their channels, while personal
 * folder and email destinations map recipients one to one. SupportsMemberPublication tells callers
 * whether member-sliced publishing is allowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Exceptions;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules
{
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read the concrete subclass wherever a
    /// PublicationDestination-typed member is serialized, so a new subclass must be listed here.
    /// </summary>
    [XmlInclude(typeof(CustomPublicationDestination))]
    [XmlInclude(typeof(PersonalFolderPublicationDestination))]
    [XmlInclude(typeof(EmailPublicationDestination))]
    [XmlInclude(typeof(SlackPublicationDestination))]
    [Serializable]
    public abstract class PublicationDestination
    {
        public abstract IEnumerable<IQueuedPublication> GetQueueItems(
            PublicationCommonData commonData,
            IEnumerable<FinalRecipient> recipients);

        public virtual IRecipientGroup AllRecipientsGroup(PublicationRule publicationRule)
        {
            // Member publications take recipients from the rule's recipient members, sliced by its
            // catalog; otherwise the rule's full recipient list is used.
            return publicationRule.IsMemberPublication
                ? new SliceRecipients(publicationRule.RecipientMembers, publicationRule.SlicingCatalog)
                : new AllTokenRecipients(publicationRule.AllRecipients);
        }

        public abstract bool SupportsMemberPublication { get; }
    }

    [Serializable]
    public class CustomPublicationDestination : PublicationDestination
    {
        public ResourceReference<Folder> Destination { get; set; }

        public override IEnumerable<IQueuedPublication> GetQueueItems(PublicationCommonData commonData,
            IEnumerable<FinalRecipient> recipients)
        {
            // The incoming recipients are ignored: one item goes to the fixed destination folder,
            // captioned with the run-as user's full name.
            var finalRecipient = new FinalRecipient
            {
                Folder = Destination,
                Caption = commonData.Publication.RunAsUser.FullName
            };

            yield return new QueuedFolderPublication(commonData, finalRecipient);
        }

        public override IRecipientGroup AllRecipientsGroup(PublicationRule publicationRule)
        {
            return new CustomFolderRecipient(Destination, publicationRule.RunAsUser.FullName);
        }

        public override bool SupportsMemberPublication => false;
    }

    [Serializable]
    public class PersonalFolderPublicationDestination : PublicationDestination
    {
        public override IEnumerable<IQueuedPublication> GetQueueItems(PublicationCommonData commonData,
            IEnumerable<FinalRecipient> recipients)
        {
            return recipients.Select(r => new QueuedFolderPublication(commonData, r));
        }

        public override bool SupportsMemberPublication => false;
    }

    [Serializable]
    public class EmailPublicationDestination : PublicationDestination
    {
        public override IEnumerable<IQueuedPublication> GetQueueItems(PublicationCommonData commonData,
            IEnumerable<FinalRecipient> recipients)
        {
            return recipients.Select(r => new QueuedEmailPublication(commonData, r));
        }

        public override bool SupportsMemberPublication => true;
    }

    [Serializable]
    public class SlackPublicationDestination : PublicationDestination
    {
        public string Channel { get; set; }

        public override IEnumerable<IQueuedPublication> GetQueueItems(PublicationCommonData commonData,
            IEnumerable<FinalRecipient> recipients)
        {
            // The method is an iterator, so the channel rewrite below happens only as the caller
            // enumerates the result.
            foreach (var recipient in recipients)
            {
                // A recipient keeps its channel only if its Channel equals this destination's
                // Channel and its Caption is the run-as user's full name, the pair
                // AllRecipientsGroup builds. Any other recipient has its caption copied into
                // Channel, which changes the object that was passed in.
                if (!IsChannelRecipient(commonData, recipient))
                {
                    recipient.Channel = recipient.Caption;
                }

                yield return new QueuedSlackPublication(commonData, recipient);
            }
        }

        private bool IsChannelRecipient(PublicationCommonData commonData, FinalRecipient recipient)
        {
            return (Channel == recipient.Channel) && (recipient.Caption == commonData.Publication.RunAsUser.FullName);
        }

        public override IRecipientGroup AllRecipientsGroup(PublicationRule publicationRule)
        {
            return new SlackRecipient(Channel, publicationRule.RunAsUser.FullName);
        }

        public override bool SupportsMemberPublication => true;
    }
}
