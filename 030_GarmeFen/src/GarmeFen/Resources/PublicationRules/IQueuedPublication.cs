using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Resources.PublicationRules
{
    /// <summary>
    /// A publication that has been queued for generation and distribution of resources.
    /// </summary>
    public interface IQueuedPublication : IWorkItem
    {
        /// <summary>
        /// Details saved to the publication history.
        /// </summary>
        PublicationHistoryDetails HistoryDetails { get; }
        string RecipientCaption { get; }
        bool HasRecipientUser { get; }
        /// <summary>
        /// The longest time processing may take.
        /// </summary>
        TimeSpan ProcessingTimeLimit { get; }
        IReadOnlyCollection<string> TriggerCaptions { get; }

        /// <summary>
        /// Builds a generation context config that can be used to build a generation context instance.
        /// This must be done independent of the actual context generation, as some properties of the queued publications will be cleared later, which would.
        /// make it impossible to create the context config afterwards.
        /// </summary>
        AttachmentGenerationContextConfig BuildContextConfig();
        /// <summary>
        /// Applies the recipient's cube security before content is generated.
        /// </summary>
        void ApplyRecipientCubeSecurity();
        string DestinationCaption(IResourcePathFactory resourcePathFactory);
        /// <summary>
        /// Returns a copy addressed to the test e-mail address.
        /// </summary>
        IQueuedPublication ForTestPublication(string testUserEmail);
        OrganizationId OrganizationId { get; }

        /// <summary>
        /// The user to receive the publication, or null if the target of this publication is not a user (e.g. it's an email address)
        /// </summary>
        [CanBeNull]
        User RecipientUser { get; }
        /// <summary>
        /// Whether the recipient can be delivered to.
        /// </summary>
        bool HasValidRecipient { get; }
        /// <summary>
        /// Builds the failure e-mail, with the technical details and any attachments.
        /// </summary>
        ContentBasedEmailInfo BuildFailureEmail(string technicalDetails, IReadOnlyCollection<IFile> attachments, IResourcePathFactory resourcePathFactory, PublicationRuleFromAddress publicationRuleFromAddress);
    }
}
