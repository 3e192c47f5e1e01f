/*
 * Wraps one publication for one final recipient as a background work item. It joins the shared
 * publication data with the recipient and hands the queue its time limits, captions, task id and
 * organization. Before attachments are generated, each filterable attachment resource gets its
 * filters replaced by a visibility filter for this recipient. BuildContextConfig then picks whose
 * cube security applies and which cultures to render in. The same data also builds failure emails
 * and history entries. The XML-mapped properties and the parameterless constructor let the item
 * round-trip through XmlSerializer, and subclasses supply the destination caption, the log info
 * and test copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.BackgroundTasks;
using GarmeFen.Core.BackgroundTasks.Queue;
using GarmeFen.Core.Cultures;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing;
using GarmeFen.Resources.Events;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.Exceptions;
using Pelvazo.Serialization;
using Pelvazo.Query.Filters;
using Pelvazo.Attributes;
using Pelvazo.Query;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules;

public abstract class QueuedPublication : IAttemptTrackingWorkItem, IQueuedPublication
{
	/// <summary>
	/// Generated once per instance at construction, so CanBeQueuedWith refuses only another work
	/// item that reports this same id.
	/// </summary>
	public Guid ConflictId { get; } = Guid.NewGuid();

	protected QueuedPublication(PublicationCommonData commonData, FinalRecipient recipient)
	{
		CommonData = commonData;
		this.Recipient = recipient;
	}

	public bool HasRecipientUser => this.Recipient.User != null;

	/// <summary>
	/// The queue limit is one minute longer than the processing limit: a 10-minute timeout gives 11
	/// minutes here and 10 for processing.
	/// </summary>
	public TimeSpan QueueTimeLimit => CommonData.Timeout.Add(TimeSpan.FromMinutes(1));

	public TimeSpan ProcessingTimeLimit => CommonData.Timeout;

	public IReadOnlyCollection<string> TriggerCaptions => CommonData.Trigger.TriggerCaptions;

	public TaskId TaskId => CommonData.TaskId;

	public WorkItemType WorkItemType => WorkItemType.QueuedPublication;
	public abstract IWorkItemLogInfo LogInfo { get; }

	public bool CanBeQueuedWith(IWorkItem other)
	{
		return ConflictId != other.ConflictId;
	}

	protected PublicationCommonData CommonData { get; private set; }
	protected FinalRecipient Recipient { get; private set; }

	public string RecipientCaption => this.Recipient.Caption;

	public OrganizationId OrganizationId => new OrganizationId(CommonData.OrganizationId);

	public User RecipientUser => this.Recipient.User;

	public abstract string DestinationCaption(IResourcePathFactory resourcePathFactory);

	public abstract IQueuedPublication ForTestPublication(string testUserEmail);

	public virtual bool HasValidRecipient => this.Recipient.IsValid;

	public int Attempts { get; set; }

	public bool ProcessedSuccessfully { get; set; }

	/// <summary>
	/// Rebuilt on every read. It copies each attachment's ResourceForWrite into a new list and
	/// refilters only the IFilterable entries; other resources are returned as they are.
	/// </summary>
	private IEnumerable<Resource> FilteredAttachmentResources
	{
		get
		{
			List<Resource> resources = CommonData.Publication.Attachments.Select(rr => rr.ResourceForWrite)
				.ToList();
			resources.OfType<IFilterable>()
				.ForEach(f => Filtered(f));
			return resources;
		}
	}

	/// <summary>
	/// Clearing first leaves the visibility group, built from the publication id, its filters and
	/// this recipient, as the only provider and drops any earlier ones. The same instance is
	/// returned.
	/// </summary>
	protected T Filtered<T>(T resource) where T : IFilterable
	{
		resource.FilterProviders.Clear();
		resource.FilterProviders.Add(new FilterProviderVisibilityGroup(CommonData.Publication.Id,
			CommonData.Publication.Filters, this.Recipient));

		return resource;
	}

	public void ApplyRecipientCubeSecurity()
	{
		// Only records the choice for BuildContextConfig. Because the flag is serialized, it stays
		// with the queued item.
		SerializedApplyRecipientCubeSecurity = true;
	}

	public IEnumerable<IFile> GenerateAttachments(IPublicationAttachmentGenerator attachmentGenerator)
	{
		IEnumerable<IFile> attachmentFiles = attachmentGenerator.GenerateAttachments(
			FilteredAttachmentResources, CommonData.Publication.AttachmentFormat);

		return attachmentFiles;
	}

	public AttachmentGenerationContextConfig BuildContextConfig()
	{
		User sender = CommonData.Publication.RunAsUser;
		OrganizationId orgId = new OrganizationId(CommonData.OrganizationId);

		// With the flag unset, the sender (the publication's RunAsUser) fills both roles. With it
		// set, the recipient's user is used, which is null for recipients made from an email
		// address or a channel.
		User recipient = SerializedApplyRecipientCubeSecurity ? RecipientUser : sender;

		// Cultures are always derived from the recipient's user, with the sender and organization
		// passed in, whatever the cube-security flag says.
		return new AttachmentGenerationContextConfig(sender, recipient, RecipientCaption, Cultures(sender, this.Recipient.User, orgId), orgId);
	}

	private static CultureSet Cultures(User sender, User recipient, OrganizationId organizationId)
	{
		return new CultureSet
		{
			Content = recipient.GetContentCulture(sender, organizationId),
			Formatting = recipient.GetFormatCulture(sender, organizationId),
			Cube = recipient.GetCubeCulture(sender, organizationId)
		};
	}

	public ContentBasedEmailInfo BuildFailureEmail(string technicalDetails,
		IReadOnlyCollection<IFile> attachments, IResourcePathFactory resourcePathFactory,
		PublicationRuleFromAddress publicationRuleFromAddress)
	{
		string path = PublicationPath(resourcePathFactory);
		string subject = PublishingText.Subject_PublicationFailedForRecipient.FormatWith(
			PublishingText.Subject_ErrorPrefix, path, RecipientCaption);
		// No To addresses are supplied here.
		IEnumerable<string> toEmails = null;
		string message = PublishingText.Message_PublicationFailureDetails.FormatWith(path, DestinationCaption(resourcePathFactory));
		// Technical details are appended straight after the localized text, with no separator
		// added.
		message += technicalDetails;
		// The publication's own FromAddress is used unless it is null or empty; then the
		// rule-level default is converted to a string and used instead.
		string fromAddress = CommonData.Publication.FromAddress.NullIfEmpty() ?? publicationRuleFromAddress;

		return new ContentBasedEmailInfo(fromAddress, subject,
			message, fromAddress, attachments, null, toEmails);
	}

	/// <summary>
	/// A new snapshot on each read: Timestamp is the moment of access, and Status is always None.
	/// </summary>
	public PublicationHistoryDetails HistoryDetails => new PublicationHistoryDetails
	{
		Recipient = RecipientCaption,
		Timestamp = DateTime.UtcNow,
		PublicationId = this.CommonData.PublicationReference.Id,
		Status = LicensingStatus,
		Details = GetBuildPublicationDetails()
	};

	private IPublicationResult GetBuildPublicationDetails()
	{
		return this.Recipient.BuildHistoryDetails(CommonData.Trigger.ConditionsMet.ToList(), CommonData.Trigger.SentByUserName);
	}

	private PublicationStatus LicensingStatus => PublicationStatus.None;

	protected string PublicationPath(IResourcePathFactory resourcePathFactory)
	{
		return PublicationPath(resourcePathFactory, CommonData.Publication);
	}

	public static string PublicationPath(IResourcePathFactory resourcePathFactory, PublicationRule publicationRule)
	{
		// A rule that has not been persisted gets the localized NotPersisted text instead of a
		// path from the factory.
		if (!publicationRule.IsPersisted)
		{
			return PublishingText.NotPersisted;
		}
		return resourcePathFactory.Create(publicationRule.Id).EscapedPath;
	}

	/// <summary>
	/// Used by XmlSerializer; CommonData and Recipient are then filled through the serialized
	/// properties below.
	/// </summary>
	[ForXmlSerializationOnly]
	protected QueuedPublication()
	{ }

	/// <summary>
	/// Represents a map from the XML to the internal data model
	/// </summary>
	[XmlElement("CommonData")]
	public PublicationCommonData SerializedCommonData
	{
		[ForXmlSerializationOnly]
		get { return CommonData; }
		[ForXmlSerializationOnly]
		set { CommonData = value; }
	}

	/// <summary>
	/// Represents a map from the XML to the internal data model
	/// </summary>
	[XmlElement("Recipient")]
	public SerializableUnknownType<FinalRecipient> SerializedRecipient
	{
		// The wrapper converts implicitly to and from FinalRecipient, so the stored recipient
		// passes through it in both directions.
		[ForXmlSerializationOnly]
		get { return this.Recipient; }
		[ForXmlSerializationOnly]
		set { this.Recipient = value; }
	}

	[XmlElement("ApplyRecipientCubeSecurity")]
	public bool SerializedApplyRecipientCubeSecurity { [ForXmlSerializationOnly] get; [ForXmlSerializationOnly] set; }
}
