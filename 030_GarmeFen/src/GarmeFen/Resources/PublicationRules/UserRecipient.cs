/*
 * A single user as recipient, equated, hashed and ordered by user name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

#nullable enable
namespace GarmeFen.Resources.PublicationRules;

/// <summary>
/// Recipient for a publication that is defined as being an individual user.
/// </summary>
public class UserRecipient : Recipient
{
	[MaybeNull]
	public string UserName { get; set; }

	public override T Accept< T >( IRecipientVisitor< T > visitor )
	{
		return visitor.UserRecipient( this );
	}

	/// <summary>
	/// Two user recipients order by ordinal user name; any other pairing falls back to type-name
	/// ordering.
	/// </summary>
	public override int CompareTo( Recipient other )
	{
		return other is UserRecipient ?
			   string.Compare( UserName, ((UserRecipient)other).UserName, StringComparison.Ordinal ) :
			   base.CompareTo( other );
	}

	public override bool Equals( object? obj )
	{
		return obj is UserRecipient && UserName == ((UserRecipient)obj).UserName;
	}

	public override int GetHashCode()
	{
		// A null name hashes to 0, consistent with Equals treating two null names as equal.
		return UserName?.GetHashCode() ?? 0;
	}
}
