/*
 * Expands cube members into recipients, one slice per member. Email members become email
 * recipients, and the others are resolved as security principals. Every resulting recipient is
 * passed through SlicedBy with the member it came from and the slicing catalog, so each delivery
 * is limited to that member's slice.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.CubeModel;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Query.CubeModel;

namespace GarmeFen.Resources.PublicationRules;

public class SliceRecipients : IRecipientGroup
{
	private readonly IReadOnlyCollection<IPelvazoMember> _recipientMembers;
	private readonly string _slicingCatalog;

	public SliceRecipients(IReadOnlyCollection<IPelvazoMember> recipientMembers, string slicingCatalog)
	{
		_recipientMembers = recipientMembers;
		_slicingCatalog = slicingCatalog;
	}

	public IEnumerable<FinalRecipient> GetRecipients(IRecipientResolver recipientResolver, Organization organization)
	{
		// Members that are not PelvazoMember are skipped; each resolved recipient is then sliced by
		// the member it came from.
		return _recipientMembers.OfType<PelvazoMember>().SelectMany(m => (
			m.IsEmail() ? RecipientsForEmail(recipientResolver, m) : RecipientsForSecurityPrincipal(recipientResolver, m, organization))
			.Select(r => r.SlicedBy(m, _slicingCatalog)));
	}

	private static IEnumerable<FinalRecipient> RecipientsForEmail(IRecipientResolver recipientResolver, IPelvazoMember member)
	{
		return recipientResolver.ForEmail(member.GetEmail());
	}

	private static IEnumerable<FinalRecipient> RecipientsForSecurityPrincipal(IRecipientResolver recipientResolver, IPelvazoMember member, Organization organization)
	{
		// The list is materialized so that checking validity does not resolve the key a second
		// time. If no result is valid, which includes an empty result for an empty key, the
		// member's caption is tried as a user name. That second result is returned as is, whether
		// valid or not.
		IEnumerable<FinalRecipient> results =
			recipientResolver.ForSecurityPrincipal(member.GetKey(), organization).ToList();
		return !results.Any(r => r.IsValid)
			? recipientResolver.ForSecurityPrincipal(member.Caption, organization)
			: results;
	}
}
