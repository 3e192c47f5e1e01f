/*
 * Defines a tuple query part that holds an ordered, serializable list of set components, usually
 * members built from unique names. Its dimensionality properties join the members' lists in member
 * order and keep duplicates. It never needs execution to learn its dimensionality.
 */
namespace Pelvazo.Query.QueryParts
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using Pelvazo.Attributes;
	using Pelvazo.Collections;
	using Pelvazo.Serialization;

	/// <summary>
	/// A tuple is a combination of dimension members.
	/// </summary>
	[Serializable]
	[PreviousTypeName("Pelvazo.Olap.Query.Tuple, GarmeFen.Resources")]
	public class Tuple : SetComponentBase
	{
		/// <summary>
		/// Assigning null stores an empty list, so Members is never null.
		/// </summary>
		public SerializableUnknownTypeList<ISetComponent> Members { get => this._members; [ForXmlSerializationOnly][param: AllowNull] set => this._members = value ?? new SerializableUnknownTypeList<ISetComponent>(); }

		/// <summary>
		/// Joins each member's hierarchies in order without removing repeats, so two members of one
		/// hierarchy list it twice.
		/// </summary>
		public override List<string> Dimensionality =>
			this.Members.SelectMany(m => m.Dimensionality).ToList();

		public override List<string> DynamicDimensionality =>
			this.Members.SelectMany(m => m.Dimensionality).ToList();

		public override List<string> CurrentMemberDimensionality =>
			this.Members.SelectMany(m => m.CurrentMemberDimensionality).ToList();

		public override bool MustExecuteForDimensionality => false;

		private SerializableUnknownTypeList<ISetComponent> _members = [];

		public Tuple()
		{
		}

		public Tuple(params string[] uniqueNames) : this(uniqueNames.AsEnumerable()) { }

		/// <summary>
		/// Each unique name becomes a new Member, in the order given.
		/// </summary>
		public Tuple(IEnumerable<string> uniqueNames)
		{
			foreach (var member in uniqueNames)
			{
				this.Members.Add(new Member(member));
			}
		}

		/// <summary>
		/// Each of these constructors appends the given components to the empty list in order.
		/// </summary>
		public Tuple(IEnumerable<ISetComponent> members) => this.Members.AddRange(members);

		public Tuple(params ISetComponent[] members) => this.Members.AddRange(members);

		public Tuple(IList<ISetComponent> members) => this.Members.AddRange(members);

		public override T Accept<T>(IQueryPartVisitor<T> visitor) => visitor.Tuple(this);
	}
}
