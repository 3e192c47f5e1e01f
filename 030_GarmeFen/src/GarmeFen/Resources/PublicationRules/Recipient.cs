/*
 * Abstract base for publication recipients, dispatching to visitors and ordering recipients of
 * different kinds by their runtime type name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

#nullable enable
namespace GarmeFen.Resources.PublicationRules;

/// <summary>
/// Recipient of a publication.
/// </summary>
[Serializable]
[XmlInclude(typeof(UserRecipient)), XmlInclude(typeof(GroupRecipient)), XmlInclude(typeof(EmailRecipient))]
public abstract class Recipient : IComparable< Recipient >
{
	private string SortOrder => GetType().FullName;

	public abstract T Accept< T >( IRecipientVisitor< T > visitor );

	public virtual int CompareTo( Recipient? other )
	{
		// Ordinal comparison of full type names; against a null other this instance sorts after
		// it.
		return string.Compare( SortOrder, other?.SortOrder, StringComparison.Ordinal );
	}
}
