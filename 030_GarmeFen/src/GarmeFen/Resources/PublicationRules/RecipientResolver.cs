/*
 * Turns publication targets into FinalRecipient objects. A user name resolves to one recipient per
 * user of the matching security principal, each carrying the active email, full name and personal
 * folder in the given organization. An email address or a Slack channel maps to exactly one
 * recipient. The class is registered as a single shared instance and holds only the profile cache.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Resources.PublicationRules;

[SingleInstance(As = new []{typeof(IRecipientResolver)})]
public class RecipientResolver : IRecipientResolver
{
	private readonly ISecurityPrincipalProfileCache securityPrincipalProfileCache;
	public RecipientResolver(ISecurityPrincipalProfileCache securityPrincipalProfileCache)
	{
		this.securityPrincipalProfileCache = securityPrincipalProfileCache;
	}

	public IEnumerable<FinalRecipient> ForSecurityPrincipal(string userName, Organization organization)
	{
		// A null or empty name gives no recipients at all, not an invalid one.
		if (userName.IsNullOrEmpty())
		{
			return Enumerable.Empty<FinalRecipient>();
		}

		SecurityPrincipal principal = SecurityPrincipal.FromProvider(userName);
		if (principal == null)
		{
			// An unresolvable name yields a single recipient marked invalid, with the name as its
			// caption; SliceRecipients checks this flag to retry with another key.
			return new FinalRecipient { Caption = userName, IsValid = false }.ToEnumerable();
		}

		// One recipient per user returned by GetAllUsers; the Select is lazy, so profiles and
		// folders are looked up only when the sequence is enumerated.
		return User.GetAllUsers(principal).Select(user => UserRecipient(user, organization));
	}

	private FinalRecipient UserRecipient(User user, Organization organization)
	{
		return new FinalRecipient
		{
			EmailAddress = user.ActiveEmail,
			User = user,
			Folder = PersonalFolder(user, organization),
			Caption = user.FullName
		};
	}

	private ResourceReference<Folder> PersonalFolder(User user, Organization organization)
	{
		// If there is no profile or no personal folder, Folder ends up null.
		PersistedObjectReference<Folder> personalItemsFolder = securityPrincipalProfileCache.GetOrCreateProfile(user)
			?.GetPersonalFolder(organization.TypedId);
		return personalItemsFolder != null ? new ResourceReference<Folder>(personalItemsFolder.Id) : null;
	}

	public IEnumerable<FinalRecipient> ForEmail(string email)
	{
		yield return new FinalRecipient { EmailAddress = email, Caption = email };
	}

	public IEnumerable<FinalRecipient> ForSlack(string channel)
	{
		yield return new FinalRecipient { Channel = channel, Caption = channel };
	}
}
