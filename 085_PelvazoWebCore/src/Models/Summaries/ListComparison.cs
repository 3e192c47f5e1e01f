/*
 * Turns two sequences into a flat stream of comparison nodes (additions, removals and matches)
 * built by an IDifferenceFactory and steered by the match confidence an IComparer reports. The
 * unordered strategy walks the from items in turn, pairing each with the best remaining to item
 * and emitting unmatched to items as additions. The ordered strategy runs a memoised edit-distance
 * search over prefixes of both arrays, where each addition or removal costs one and a match costs
 * nothing. The unordered path is an iterator and does no work until enumerated, while the ordered
 * path fills its matrix as soon as it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Pelvazo.Collections;

namespace Pelvazo.Web.Core.Models.Summaries
{
	using static CollectionExtensions;

	public static class ListComparison
	{
		public static IEnumerable<IComparisonNode> CompareTo<TInput>(this IEnumerable<TInput> fromItems, IEnumerable<TInput> toItems, IComparer<TInput> comparer, IDifferenceFactory<TInput> differenceFactory, bool ordered)
		{
			if (!ordered)
				return CompareUnOrdered(fromItems, toItems, comparer, differenceFactory);

			return CompareOrdered(fromItems, toItems, comparer, differenceFactory);
		}

		/// <summary>
		/// Greedy pass: each dequeued from item is reported as removed when it has no candidate,
		/// otherwise it is matched with its best candidate. Unmatchable to items ahead of that
		/// candidate are flushed first, and whatever remains in remainingTo at the end becomes
		/// trailing additions.
		/// </summary>
		private static IEnumerable<IComparisonNode> CompareUnOrdered<TComparedType>(IEnumerable<TComparedType> fromItems, IEnumerable<TComparedType> toItems, IComparer<TComparedType> comparer, IDifferenceFactory<TComparedType> differenceFactory)
		{
			// Both collections are copies that get consumed and shrunk, so the caller's sequences
			// are only read.
			var fromQueue = new Queue<TComparedType>(fromItems);
			var remainingTo = new List<TComparedType>(toItems);

			while (fromQueue.Any())
			{
				var from = fromQueue.Dequeue();
				var candidates = GetMatchingItems(from, remainingTo, comparer);
				if (candidates.None())
				{
					yield return differenceFactory.Removed(from);
					continue;
				}

				var nextMatch = candidates.First();

				var precedingAdditions = PrecedingAdditions(nextMatch, remainingTo, fromQueue, comparer, differenceFactory);

				foreach (var addition in precedingAdditions)
					yield return addition;

				var (match, comparisonNodes) = FindBestMatch(from, candidates, remainingTo, differenceFactory);

				foreach (var differenceNode in comparisonNodes)
					yield return differenceNode;
			}

			var additions = remainingTo.SelectMany(item => differenceFactory.Added(item));

			foreach (var addition in additions)
				yield return addition;
		}

		/// <summary>
		/// The Exact group, passed through NullIfEmpty, takes precedence, and the Candidate group
		/// is the fallback through ??, so None-confidence items are never returned. A missing
		/// ILookup key gives an empty sequence, and ToArray fixes the result before remainingTo
		/// changes.
		/// </summary>
		private static IReadOnlyList<TComparedType> GetMatchingItems<TComparedType>(TComparedType from, IReadOnlyList<TComparedType> toItems,
			IComparer<TComparedType> comparer)
		{
			var lookup = CreateMatchLookup(from, toItems, comparer);
			return (lookup[MatchConfidence.Exact].NullIfEmpty() ?? lookup[MatchConfidence.Candidate]).ToArray();
		}

		private static ILookup<MatchConfidence, TComparedType> CreateMatchLookup<TComparedType>(TComparedType from, IReadOnlyList<TComparedType> toItems, IComparer<TComparedType> comparer) =>
			toItems.Select(    to => (Object:         to,
			                       MatchConfidence: comparer.IsMatch(from, to)))
			       .SkipAfter( to => to.MatchConfidence == MatchConfidence.Exact)
			       .ToLookup(  to => to.MatchConfidence, 
				           to => to.Object);

		/// <summary>
		/// Candidates are ordered by the key Match derives from each pairing's NumberOfDifferences,
		/// and ties keep their candidate order. First stops at the first item remainingTo.Remove
		/// succeeds on, so exactly one candidate is removed; if none can be removed, First throws.
		/// </summary>
		private static (TComparedType, Maybe<IComparisonNode>) FindBestMatch<TComparedType>(TComparedType from, IReadOnlyList<TComparedType> candidates, List<TComparedType> remainingTo,
			IDifferenceFactory<TComparedType> differenceFactory)
		{
			var match = candidates
			            .Select(to => (Object: to, 
			                           Match:  differenceFactory.Matching(from, to)))
			            .OrderBy(to => to.Match.Match( c => c.NumberOfDifferences, 0))
			            .First(match => remainingTo.Remove(match.Object));

			return match;
		}

		/// <summary>
		/// The items Before returns are emitted as additions front to back while each matches no
		/// from item still queued, and the first one that might still match stops the run and stays
		/// in remainingTo. ToList snapshots them so the Remove calls inside TakeWhile don't alter
		/// the sequence being read.
		/// </summary>
		private static IEnumerable<IComparisonNode> PrecedingAdditions<TComparedType>(TComparedType nextMatch, List<TComparedType> remainingTo, IReadOnlyCollection<TComparedType> remainingFrom,
			IComparer<TComparedType> comparer, IDifferenceFactory<TComparedType> differenceFactory) =>
			remainingTo.Before(nextMatch)
			           .ToList()
			           .TakeWhile(to => remainingFrom.All(from => comparer.IsMatch(from, to) == MatchConfidence.None) && remainingTo.Remove(to))
			           .SelectMany(item => differenceFactory.Added(item));

		/// <summary>
		/// matchMatrix[i, j] caches the cheapest comparison of the first i from items against the
		/// first j to items, filled on demand from the full lengths downward. For example, with
		/// from [A] and to [B] not matching, cell (0,1) is Added B at distance 1, and removing A
		/// makes (1,1) distance 2, with Added B before Removed A.
		/// </summary>
		private static IEnumerable<IComparisonNode> CompareOrdered<TComparedType>(IEnumerable<TComparedType> fromItems, IEnumerable<TComparedType> toItems, IComparer<TComparedType> comparer,
			IDifferenceFactory<TComparedType> differenceFactory)
		{
			var fromArray = fromItems.ToArray();
			var toArray = toItems.ToArray();
			// The cells are nullable so an unfilled cell is told apart from a computed one, and
			// there is one extra row and column for the empty prefixes.
			var matchMatrix = new RankedComparison?[fromArray.Length + 1, toArray.Length + 1];

			var bestMatch = CalculateRankedComparison(fromArray.Length, toArray.Length);

			return bestMatch.Comparison;


			RankedComparison CalculateRankedComparison(int fromPosition, int toPosition)
			{
				// Cache lookup.

				var cached = matchMatrix[fromPosition, toPosition];
				if (cached is not null)
					return cached.GetValueOrDefault();

				// Initialisation.

				switch (fromPosition)
				{
					// Backstop of the matrix (left side)
					// There is nothing from left, so everything on the right gets added.
					case <= 0: {
						// The cost is one per to item, even though Added may yield several nodes
						// for a single item.
						var cachedResult = new RankedComparison(
							toPosition,
							toArray.Take(toPosition)
							       .SelectMany(item => differenceFactory.Added(item))
						);

						matchMatrix[0, toPosition] = cachedResult;

						return cachedResult;
					}

					// Backstop of the matrix (right side)
					// There is nothing comparable on the right side, so everything on the left side gets removed.
					case > 0 when toPosition <= 0: {
						var cachedResult = new RankedComparison(
							fromPosition,
							fromArray.Take(fromPosition)
							         .Select(differenceFactory.Removed)
						);

						matchMatrix[fromPosition, 0] = cachedResult;

						return cachedResult;
					}
				}

				var fromObject = fromArray[fromPosition - 1];

				// There are no more remaining matches in the right, so everything left gets removed.
				if (NoRemainingMatches(toArray.Take(toPosition), fromObject, comparer)) {
					// fromObject matches nothing in the to prefix, so removal is the only option
					// and the three-way minimum is skipped.
					var cachedResult = matchMatrix[fromPosition, toPosition] ??= CalculateRankedComparison(fromPosition - 1, toPosition)
					                                                .Concat(new[] { differenceFactory.Removed(fromObject) }, distance: 1);

					return cachedResult;
				}

				var toObject = toArray[toPosition - 1];

				// There are no remaining matches in the left, so we add on the right.
				if (NoRemainingMatches(fromArray.Take(fromPosition), toObject, comparer)) {
					// The same shortcut applies from the other side: toObject matches no from item
					// in the prefix, so it can only be added.
					var cachedResult = matchMatrix[fromPosition, toPosition] ??= CalculateRankedComparison(fromPosition, toPosition - 1)
					                                                .Concat(differenceFactory.Added(toObject), distance: 1);

					return cachedResult;
				}

				// An Exact match forces the diagonal at no extra cost. Min keeps the earlier
				// argument on equal distance, so ties prefer matching, then adding, then removing,
				// and any other enum value throws.
				var result = matchMatrix[fromPosition, toPosition] ??= comparer.IsMatch(fromObject, toObject) switch {
					MatchConfidence.Exact => CalculateRankedComparison(fromPosition - 1, toPosition - 1)
					                         .Concat(differenceFactory.Matching(fromObject, toObject)),
					MatchConfidence.Candidate =>
						RankedComparison.Min(
							CalculateRankedComparison(fromPosition - 1, toPosition - 1)
							                .Concat(differenceFactory.Matching(fromObject, toObject)),
							CalculateRankedComparison(fromPosition, toPosition - 1)
							                .Concat(differenceFactory.Added(toObject), distance: 1),
							CalculateRankedComparison(fromPosition - 1, toPosition)
							                .Concat(new[] { differenceFactory.Removed(fromObject) }, distance: 1)),
					MatchConfidence.None =>
						RankedComparison.Min(
							CalculateRankedComparison(fromPosition, toPosition - 1)
							                .Concat(differenceFactory.Added(toObject), distance: 1),
							CalculateRankedComparison(fromPosition - 1, toPosition)
							                .Concat(new[] { differenceFactory.Removed(fromObject) }, distance: 1)),
					_ => throw new ArgumentOutOfRangeException()
				};

				return result;
			}

		}

		private static bool NoRemainingMatches<TComparedItem>(IEnumerable<TComparedItem> remaining, TComparedItem itemToMatch, IComparer<TComparedItem> comparer) =>
			remaining.All(item => comparer.IsMatch(itemToMatch, item) == MatchConfidence.None);

		/// <summary>
		/// Distance counts additions and removals, and Concat defaults to adding nothing, which is
		/// how matches stay free.
		/// </summary>
		private readonly record struct RankedComparison(int Distance, IEnumerable<IComparisonNode> Comparison)
		{
			public RankedComparison Concat(IEnumerable<IComparisonNode> comparison, int distance = 0) => 
				new(
					Distance + distance,
					Comparison.Concat(comparison)
				);

			/// <summary>
			/// With equal distances the strict less-than keeps the earlier argument, and an empty
			/// array makes Aggregate throw.
			/// </summary>
			public static RankedComparison Min(params RankedComparison[] comparisons) => 
				comparisons.Aggregate((a, b) => a.Distance < b.Distance ? a : b);
		}
	}
}
