/*
 * Resolved role membership is modelled as either every member or an explicit list of user ids, and
 * the Match extension switches on the concrete type so callers handle both cases without casting.
 * Role member search results carry name, friendly name and member type strings, and an unresolved
 * member resolution keeps only a friendly name.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Security;

namespace ObmeDor.Core.Security;

public static
	class
	ODataResolvedModelRoleMembers
{
	public static
		T Match<T>(
			this       IODataResolvedModelRoleMembers oDataResolvedModelRoleMembers,
			[InstantHandle]
			Func<ODataResolvedModelRoleSpecificMembers, T> specificMembers,
			[InstantHandle]
			Func<ODataResolvedModelRoleAllMembers, T> allMembers )
	{
		// Null or any other implementation of the interface falls to the discard arm and throws
		// ArgumentOutOfRangeException, so adding a new membership kind requires a new arm here.
		return oDataResolvedModelRoleMembers switch
			   {
				   ODataResolvedModelRoleAllMembers all       => allMembers( all ),
				   ODataResolvedModelRoleSpecificMembers some => specificMembers( some ),
				   _                                          => throw new ArgumentOutOfRangeException( nameof(oDataResolvedModelRoleMembers) )
			   };
	}
}

public
sealed
	class
	ODataResolvedModelRoleAllMembers
	:
		IODataResolvedModelRoleMembers
{
	public
		ODataResolvedModelRoleAllMembers()
	{
	}
}

public
sealed
	class
	ODataResolvedModelRoleSpecificMembers
	:
		IODataResolvedModelRoleMembers
{
	public
		ODataResolvedModelRoleSpecificMembers(
			IReadOnlyList<UserId> userIds )
	{
		// The list is stored as passed, without a null check.
		UserIds = userIds;
	}
	public
		IReadOnlyList<UserId> UserIds { get; }
}


public
	class
	RoleMemberSearchResult
{
	public
		RoleMemberSearchResult(
			System.String name,
			System.String friendlyName,
			System.String memberType )
	{
		Name         = name;
		FriendlyName = friendlyName;
		MemberType   = memberType;
	}
	public
		System.String Name { get; }
	public
		System.String FriendlyName { get; }
	public
		System.String MemberType { get; }
}

public
	record
	UnresolvedMemberUserResolutionResult(
		System.String FriendlyName )
	: IMemberUserResolutionResult;
