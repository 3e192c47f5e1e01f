/*
 * Dispatches a relationship provider reference to the local or the remote handler according to its
 * runtime interface.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines
{
	public static class RelationshipProviderReferenceExtensions
	{
		[Pure]
		public static T Match<T>(this IRelationshipProviderReference relationshipProviderReference,
			[InstantHandle] Func<ILocalRelationshipProviderReference, T> local,
			[InstantHandle] Func<IRemoteRelationshipProviderReference, T> remote)
		{
			// The local arm is tested first, so an object implementing both interfaces goes to
			// local. A null reference or any other type throws ArgumentOutOfRangeException.
			return relationshipProviderReference switch
			{
				ILocalRelationshipProviderReference localRelationshipProviderReference => local(localRelationshipProviderReference),
				IRemoteRelationshipProviderReference remoteRelationshipProviderReference => remote(remoteRelationshipProviderReference),
				_ => throw new ArgumentOutOfRangeException(nameof(relationshipProviderReference))
			};
		}
	}
}
