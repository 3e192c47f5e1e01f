/*
 * Makes a name unique among other names by adding a number, with or without a space, and
 * optionally passing a maximum length to the suffix step. Every public overload ends in
 * MakeUnique, which tries suffixes upward from 2 until a candidate is not in the set.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using Pelvazo.Text;

namespace ObmeDor.Core.DomainModel.Workers
{
	[SingleInstance(As = new [] { typeof(IUniqueNameGenerator) })]
	public class UniqueNameGenerator : IUniqueNameGenerator
	{
		public string MakeUniqueWithSpaces(string originalName, IEnumerable<string> otherNames)
		{
			// The set built here ignores case, so "name" counts as taken by "Name"; the HashSet
			// overloads use the comparer of the set the caller passes.
			var otherNamesSet = new HashSet<string>(otherNames, StringComparer.OrdinalIgnoreCase);
			return MakeUniqueWithSpaces(originalName, otherNamesSet);
		}

		public string MakeUniqueWithSpaces(string originalName, HashSet<string> otherNames) =>
			MakeUnique(originalName, otherNames, i => $"{originalName} {i}");

		public string MakeUniqueWithoutSpaces(string originalName, IEnumerable<string> otherNames)
		{
			var otherNamesSet = new HashSet<string>(otherNames, StringComparer.OrdinalIgnoreCase);
			return MakeUniqueWithoutSpaces(originalName, otherNamesSet);
		}

		public string MakeUniqueWithoutSpaces(string originalName, HashSet<string> otherNames) =>
			MakeUnique(originalName, otherNames, i => $"{originalName}{i}");

		public string MakeUniqueWithSpaces(string originalName, IEnumerable<string> otherNames, int maxLength)
		{
			var otherNamesSet = new HashSet<string>(otherNames, StringComparer.OrdinalIgnoreCase);
			return MakeUniqueWithSpaces(originalName, otherNamesSet, maxLength);
		}

		public string MakeUniqueWithSpaces(string originalName, HashSet<string> otherNames, int maxLength) =>
			MakeUnique(originalName, otherNames, i => originalName.AppendSuffix(" " + i, maxLength));

		private static string MakeUnique(string originalName, HashSet<string> otherNames, Func<int, string> generateCandidateName)
		{
			var candidateName = originalName;
			var suffix = 2;

			// A name that is not taken is returned unchanged; for example, "Name" with "Name" and
			// "Name 2" taken tries "Name 2" and returns "Name 3".
			while (otherNames.Contains(candidateName))
			{
				candidateName = generateCandidateName(suffix);
				suffix++;
			}

			return candidateName;
		}
	}
}
