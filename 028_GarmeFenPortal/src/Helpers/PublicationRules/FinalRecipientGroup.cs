/*
 * Pairs a publication's shared data with the recipients it goes to, and tests whether any group
 * has a recipient.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.PublicationRules;
using LinqExtensions = System.Linq.Enumerable;

namespace GarmeFen.Portal.Helpers.PublicationRules;

public class FinalRecipientGroup {
	public PublicationCommonData CommonData;
	public IEnumerable<FinalRecipient> Recipients;
}

public static class FinalRecipientGroupExtensions {
	public static bool HasRecipients(this IEnumerable<FinalRecipientGroup> source) {
		if (source == null)
			throw new ArgumentNullException(nameof(source));

		// Stops at the first recipient found; an empty source gives false.
		return LinqExtensions.Any(LinqExtensions.SelectMany(source, x => x.Recipients));
	}
}
