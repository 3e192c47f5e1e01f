/*
 * Narrows NuGet package sets by a search constraint, either as a LINQ query over a repository or
 * as an in-memory filter. Both paths dispatch on the constraint kind through Match. The query path
 * translates only tag and package-id constraints and returns the query unchanged for the other
 * kinds. The in-memory path evaluates every kind, recursing through SatisfiesConstraint for
 * conditional constraints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NuGet;
using ObmeDor.NuGet.Search;
using Pelvazo.Text;
using Autofac.AttributeExtensions;


namespace ObmeDor.NuGet
{
	/// <summary>
	/// Registered as a single shared instance exposed through IConstraintApplier.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IConstraintApplier) })]
	public class ConstraintApplier : IConstraintApplier
	{
		public IQueryable<IPackage> ApplyConstraintToQuery(Search.IPackageConstraint constraint, IQueryable<IPackage> query)
		{
			return constraint.Match(
				versionRange: versionRange => query,
				hasTag: hasTag => ApplyTagConstraintToQuery(query, hasTag),
				hasDependency: hasDependency => query,
				conditional: conditional => query,
				packageId: packageId => ApplyPackageIdConstraintToQuery(query, packageId));
		}

		static IQueryable<IPackage> ApplyTagConstraintToQuery(IQueryable<IPackage> query, HasTagConstraint hasTagsConstraint)
		{
			// Spaces on both sides turn Contains into a whole-word match: tag "json" matches Tags
			// "a json b" but not "json.net".
			string paddedTag = " " + hasTagsConstraint.Tag + " ";
			return query.Where(p => (" " + p.Tags + " ").Contains(paddedTag));
		}

		static IQueryable<IPackage> ApplyPackageIdConstraintToQuery(IQueryable<IPackage> query, Search.PackageIdConstraint packageIdConstraint)
		{
			// Joining the ids as " A B " lets Contains(" A ") match whole ids only, so "A" is not
			// found inside "AB".
			string paddedPackageIds = " " + string.Join(" ", packageIdConstraint.PackageIds) + " ";
			return query.Where(p => paddedPackageIds.Contains(" " + p.Id + " "));
		}

		public IEnumerable<IPackage> FilterWithConstraint(Search.IPackageConstraint constraint, IEnumerable<IPackage> packages)
		{
			return packages.Where(package => SatisfiesConstraint(package, constraint));
		}

		static bool SatisfiesConstraint(IPackage package, Search.IPackageConstraint constraint)
		{
			return constraint.Match(
				versionRange: versionRange => versionRange.VersionConstraint.Satisfies(package.Version),
				hasTag: hasTag => package.Tags.Split(' ').Contains(hasTag.Tag),
				hasDependency: hasDependency => SatisfiesHasDependency(hasDependency, package),
				conditional: conditional => SatisfiesConditionalConstraint(conditional, package),
				packageId: packageId => packageId.PackageIds.Contains(package.Id));
		}

		static bool SatisfiesHasDependency(HasDependencyConstraint constraint, IPackage package)
		{
			// Returns false when no dependency set names the package. With no version constraint,
			// any matching dependency passes; otherwise the minimum version of every matching
			// dependency must satisfy it.
			var matchingDependencies = package.DependencySets.SelectMany(d => d.Dependencies).Where(p => p.Id == constraint.PackageId).ToList();
			return matchingDependencies.Any() && matchingDependencies.All(d => constraint.VersionConstraint == null || constraint.VersionConstraint.Satisfies(d.VersionSpec.MinVersion));
		}

		static bool SatisfiesConditionalConstraint(ConditionalConstraint constraint, IPackage package)
		{
			// Logical implication: a package that fails the condition passes whatever the inner
			// constraint says.
			return !SatisfiesConstraint(package, constraint.Condition) || SatisfiesConstraint(package, constraint.Constraint);
		}
	}
}
