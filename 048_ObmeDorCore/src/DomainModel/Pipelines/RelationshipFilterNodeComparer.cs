namespace ObmeDor.Core.DomainModel.Pipelines 
{
	using System;
	using System.Linq;
	using ObmeDor.Core.DomainModel.Pipelines.Filter;
	using ObmeDor.Core.DomainModel.Pipelines.Transforms.Lookup;

	/// <summary>
	/// Compares RelationshipFilterNodes (i.e groups and clauses).
	/// </summary>
	[Autofac.AttributeExtensions.SingleInstanceAttribute(As = new[] { typeof(IRelationshipFilterNodeComparer)})]
	internal class RelationshipFilterNodeComparer : IRelationshipFilterNodeComparer
	{
		#region Fields

		private readonly IClauseExpressionComparer _clauseExpressionComparer;

		#endregion

		#region Constructors

		public RelationshipFilterNodeComparer(IClauseExpressionComparer clauseExpressionComparer)
		{
			_clauseExpressionComparer = clauseExpressionComparer;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Compares two relationship filter nodes. Ignore IDs and order of clauses in groups
		/// </summary>
		public bool AreEquivalent(IReadOnlyFilterNode<IRelationshipClause> node1, IReadOnlyFilterNode<IRelationshipClause> node2)
		{
			// A clause is never equivalent to a group, even when the group holds only that one
			// clause.
			return node1.Match(
				clause1 => node2.Match(
					clause2 => CompareClauses(clause1, clause2),
					_ => false),
				group1 => node2.Match(
					_ => false,
					group2 => CompareGroups(group1, group2))
				);
		}

		/// <summary>
		/// Compares two relationship clauses. Ignoring IDs.
		/// </summary>
		private bool CompareClauses(IRelationshipClause clause1, IRelationshipClause clause2)
		{
			// Ids are not compared, so two clauses with the same negation, operator and both
			// expressions are equivalent even when they have different ids.
			return clause1.Not == clause2.Not
				&& clause1.Operator == clause2.Operator
				&& _clauseExpressionComparer.AreEquivalent(clause1.ForeignKeyExpression,clause2.ForeignKeyExpression)
				&& _clauseExpressionComparer.AreEquivalent(clause1.PrimaryKeyExpression,clause2.PrimaryKeyExpression);
		}

		/// <summary>
		/// Compares two relationship clause groups. Ignore IDs and order of clauses in groups
		/// </summary>
		private bool CompareGroups(IReadOnlyClauseGroup<IRelationshipClause> group1, IReadOnlyClauseGroup<IRelationshipClause> group2)
		{
			// Groups must share the same logical operator. Child order is ignored, and each child
			// is compared recursively through AreEquivalent.
			return group1.LogicalOperator == group2.LogicalOperator
				   && ChildrenAreEqual<IReadOnlyFilterNode<IRelationshipClause>, IReadOnlyClauseGroup<IRelationshipClause>>(group1, group2, (node1,node2)=>AreEquivalent(node1, node2));
		}

		/// <summary>
		/// Checks that both groups contain same amount of child nodes and that each node within the first group has an equivalent in the second group
		/// </summary>
		protected static bool ChildrenAreEqual<TNode,TParent>(TParent clauseGroup1, TParent clauseGroup2, Func<TNode,TNode,bool> compare)
			where TNode : class, IFilterNode<IRelationshipClause, TNode, TParent>
			where TParent : TNode, IClauseGroup<IRelationshipClause, TNode, TParent>
		{
			// The count check catches a first group that is a strict subset or superset of the
			// second, which the All check alone would let through.
			if (clauseGroup1.Children.Count() != clauseGroup2.Children.Count())
				return false;

			// Duplicates are handled through the counts, not through pairing. For example, A,A,B
			// against A,B,B has 3 children on each side, but A occurs 2 times in the first group
			// and 1 time in the second, so the result is false.
			return clauseGroup1.Children.All(c => HasEquivalent(c, clauseGroup1, clauseGroup2, compare));
		}

		/// <summary>
		/// Looks for an equivalent clause or group in the second clause group, which has the same amount of equivalents of itself in the clause group as the current clause does
		/// </summary>
		/// <remarks>
		/// Assumption 1:
		/// Hello, World and Hello, World.
		/// The algorithm will find an equivalent of Hello in the second group, but only one equivalent will exist in the first group but not the second group.
		/// 
		/// Assumption 2:
		/// AAll clause is unique so there will only be 1 instance of itself in the clause group
		/// Hello, World, Hello and Hello, World, World.
		/// An equivalent of both will exist, one for both at each iteration
		/// </remarks>
		private static bool HasEquivalent<TNode,TParent>(TNode clause, TParent clauseGroup1, TParent clauseGroup2, Func<TNode,TNode,bool> compare)
			where TNode : class, IFilterNode<IRelationshipClause,TNode,TParent>
			where TParent : TNode, IClauseGroup<IRelationshipClause, TNode, TParent>
		{
			// The match in the second group must have as many equivalents there as this node has
			// in the first group. Comparing multiplicities this way stands in for a one-to-one
			// pairing.
			var localEquivalent = GetEquivalentCount(clause, clauseGroup1, compare);
			// A node with no match, or a match with a different multiplicity, fails the whole
			// group through All. An empty group is vacuously equal to another empty group.
			return clauseGroup2.Children.Any(o => compare(clause, o) && GetEquivalentCount(o, clauseGroup2,compare) == localEquivalent);
		}

		/// <summary>
		/// Needs to include the clause itself as equivalent ie (always count as 1)
		/// </summary>
		private static int GetEquivalentCount<TNode,TParent>(TNode clause, TParent clauseGroup, Func<TNode,TNode,bool> compare)
			where TNode : class, IFilterNode<IRelationshipClause,TNode,TParent>
			where TParent : TNode, IClauseGroup<IRelationshipClause, TNode, TParent>
		{
			// The reference check makes the node count itself even if compare is not reflexive.
			// For example, with children A, B, A the count for A is 2.
			return clauseGroup.Children.Count(o => ReferenceEquals(o, clause) || compare(clause, o));
		}
		#endregion
	}
}
