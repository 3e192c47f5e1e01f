/*
 * Describes a publication that a user sent on demand. The description and the single trigger
 * caption name that user, no conditions are reported as met, and the user's UserId is recorded as
 * the sender.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules;

public class SendNowPublicationTrigger : PublicationTrigger
{
	public SendNowPublicationTrigger(User user)
	{
		User = user;
	}

	public User User { get; set; }
	public override string Description => PublishingText.Message_SentByUser.FormatWith(User.FullName);
	public override IReadOnlyCollection<string> TriggerCaptions => Description.ToEnumerable();
	/// <summary>
	/// A new empty list on each read.
	/// </summary>
	public override IReadOnlyCollection<ResourceReference<Resource>> ConditionsMet => new List<ResourceReference<Resource>>();
	public override string SentByUserName => User.UserId;

	[ForXmlSerializationOnly]
	public SendNowPublicationTrigger()  { }
}
