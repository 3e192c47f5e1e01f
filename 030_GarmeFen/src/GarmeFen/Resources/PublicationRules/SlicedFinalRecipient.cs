/*
 * A recipient bound to one cube member. When filters are requested for the slicing catalog, it
 * yields a static filter that restricts the member's hierarchy to that member. History entries
 * record the member's caption and unique name. Equality and hashing extend the base recipient's
 * with the member, and the member and the catalog are carried through XML serialization.
 */
using System.Collections.Generic;
using GarmeFen.Core.Publications;
using GarmeFen.Core.Resources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;
using Pelvazo.Query.CubeModel;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Utilities;
using Pelvazo.Serialization;
using Pelvazo.Attributes;

namespace GarmeFen.Resources.PublicationRules;

public class SlicedFinalRecipient : FinalRecipient
{
	private IPelvazoMember _pelvazoMember;
	private string _slicingCatalog;

	public SlicedFinalRecipient(IPelvazoMember pelvazoMember, string slicingCatalog)
	{
		_pelvazoMember = pelvazoMember;
		_slicingCatalog = slicingCatalog;
	}

	public override bool Equals(object obj)
	{
		if (ReferenceEquals(this, obj))
		{
			return true;
		}

		// Both the base fields and the member must match, so the same person sliced by two
		// different members counts as two distinct recipients.
		return base.Equals(obj) && obj.IfIs<SlicedFinalRecipient>(sr => Equals(_pelvazoMember, sr._pelvazoMember));
	}

	public override int GetHashCode()
	{
		// Mixes the member's hash into the base hash, in step with Equals comparing the member.
		return base.GetHashCode()  * 397 ^ _pelvazoMember.GetHashCode();
	}

	public override IPublicationResult BuildHistoryDetails(List<ResourceReference<Resource>> conditionsMet, string sentByUserName)
	{
		return new SlicedPublicationResult
		{
			Email = EmailAddress,
			ConditionsMet = conditionsMet,
			SentByUserName = sentByUserName,
			MemberCaption = _pelvazoMember.Caption,
			MemberUniqueName = _pelvazoMember.UniqueName
		};
	}

	public override IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
	{
		// For any other catalog the sequence is empty, so the slice applies only to queries
		// against the slicing catalog.
		if (catalog == _slicingCatalog)
		{
			yield return new StaticFilter(FilterPrecedenceType.GeneralFilter,
				new SetList(new SetComponentContainerSet(new Member(_pelvazoMember.UniqueName, _pelvazoMember.Hierarchy))),
				new Dictionary<string, IEnumerable<string>>
				{
					{ _pelvazoMember.Hierarchy, Caption.ToEnumerable() }
				});
		}
	}

	/// <summary>
	/// The member caption is the fallback only when the base has no name and the caption differs
	/// from the email address, so an email member does not repeat its address as a name.
	/// </summary>
	protected override string RecipientName => base.RecipientName ?? (_pelvazoMember.Caption == this.EmailAddress ? null : _pelvazoMember.Caption);

	[ForXmlSerializationOnly]
	public SlicedFinalRecipient()  { }

	/// <summary>
	/// Represents a map from the XML to the internal data model
	/// </summary>
	public SerializableUnknownType<IPelvazoMember> SerializablePelvazoMember
	{
		[ForXmlSerializationOnly]
		get
		{
			// A new wrapper is created on each read; the setter stores the unwrapped Value.
			return new SerializableUnknownType<IPelvazoMember>(_pelvazoMember);
		}
		[ForXmlSerializationOnly]
		set
		{
			_pelvazoMember = value.Value;
		}
	}

	public string SlicingCatalog
	{
		[ForXmlSerializationOnly]
		get { return _slicingCatalog; }
		[ForXmlSerializationOnly]
		set { _slicingCatalog = value; }
	}
}
