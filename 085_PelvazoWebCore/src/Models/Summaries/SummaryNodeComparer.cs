/*
 * Routes summary-node comparisons to a comparer registered for each node's concrete type. Each
 * public method casts its node to dynamic, so the runtime class becomes the generic argument T.
 * Comparer<T> then resolves an ISummaryNodeComparer<T> from the container, or falls back to a null
 * comparer. Pair-wise operations check first that both nodes share one class, so the later cast to
 * T cannot fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using Pelvazo.Collections;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Models.Summaries.SummaryNodes;

namespace Pelvazo.Web.Core.Models.Summaries
{
	[SingleInstanceAttribute(As = new Type[] { typeof(ISummaryNodeComparer) })]
	public class SummaryNodeComparer : ISummaryNodeComparer, IComparer<ISummaryNode>
	{
		private readonly IContainer globalContainer;

		public SummaryNodeComparer(IContainer globalContainer) => this.globalContainer = globalContainer;

		// Nodes of different classes give MatchConfidence.None without resolving any comparer. The
		// dynamic call only runs when the types are equal.
		public MatchConfidence IsMatch(ISummaryNode from, ISummaryNode to)
			=> from.GetType() != to.GetType()
				? MatchConfidence.None
				: TypedIsMatch((dynamic) from, to);

		private MatchConfidence TypedIsMatch<T>(T from, ISummaryNode to)
			where T : ISummaryNode =>
			Comparer<T>().IsMatch(from, (T) to);

		// The && stops on a type mismatch, so the cast inside TypedAreSame is only reached for
		// matching classes.
		public bool AreSame(ISummaryNode from, ISummaryNode to)
			=> from.GetType() == to.GetType() && TypedAreSame((dynamic) from, to);

		private bool TypedAreSame<T>(T from, ISummaryNode to)
			where T : ISummaryNode =>
			Comparer<T>().AreSame(from, (T) to);

		// The dynamic argument binds T to the node's runtime class rather than to ISummaryNode.
		public bool AreChildrenOrdered(ISummaryNode node) => TypedAreChildrenOrdered((dynamic) node);

		private bool TypedAreChildrenOrdered<T>(T node)
			where T : ISummaryNode =>
			Comparer<T>().AreChildrenOrdered(node);

		public CompareChildren ChildComparison(ISummaryNode node) => TypedChildComparison((dynamic) node);

		private CompareChildren TypedChildComparison<T>(T node)
			where T : ISummaryNode =>
			Comparer<T>().ChildComparison(node);

		public ISummaryNode CreateDifferenceNode(ISummaryNode from, ISummaryNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
			=> TypedCreateDifferenceNode((dynamic) from, to, comparedChildren);

		private ISummaryNode TypedCreateDifferenceNode<T>(T from, ISummaryNode to, IReadOnlyCollection<ISummaryNode> comparedChildren)
			where T : ISummaryNode =>
			Comparer<T>().CreateDifferenceNode(from, (T) to, comparedChildren);

		public IConflictDisplayNode CreateConflictNode(IReadOnlyCollection<ISummaryNode> versions,
			IReadOnlyCollection<ISummaryNode> comparedChildren)
		{
			// The first element left after NotNull decides T for the whole group. First throws if
			// that sequence is empty.
			var representative = versions.NotNull().First();
			return TypedCreateConflictNode((dynamic) representative, versions, comparedChildren);
		}

		private IConflictDisplayNode TypedCreateConflictNode<T>(T representative,
			IReadOnlyCollection<ISummaryNode> versions, IReadOnlyCollection<ISummaryNode> comparedChildren)
			where T : ISummaryNode =>
			Comparer<T>()
				.CreateConflictNode(versions.Cast<T>().ToList(), comparedChildren);

		// The comparer is looked up again on every call, with no caching. A class with no
		// registered comparer gets NullSummaryNodeComparer<T>.Instance.
		private ISummaryNodeComparer<T> Comparer<T>()
			where T : ISummaryNode =>
			globalContainer.TryResolve<ISummaryNodeComparer<T>>(out var comparer)
				? comparer
				: NullSummaryNodeComparer<T>.Instance;
	}
}
