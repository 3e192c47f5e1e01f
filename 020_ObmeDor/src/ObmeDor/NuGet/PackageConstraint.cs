/*
 * Builds composable filters over NuGet package listings. Each filter works in two stages: Apply
 * narrows an IQueryable before packages are loaded, and IsSatisfiedBy then checks each loaded
 * package. Filters that cannot be written as a query return the input from Apply unchanged and do
 * all their work in IsSatisfiedBy. CacheKey renders a filter, including any nested filters, as
 * text. The static factory checks its arguments and hides the concrete classes.
 */
using System;
using System.Linq;
using Pelvazo.Collections;
using NuGet;
using Pelvazo.Text;

namespace ObmeDor.NuGet
{
    public static class PackageConstraint
    {
        public static IPackageConstraint AnyPackage => new NullConstraint();

        /// <summary>
        /// With no arguments the result passes every package, because an empty chain of Apply calls
        /// returns the input unchanged and All over nothing is true.
        /// </summary>
        public static IPackageConstraint SatisfiesAll(params IPackageConstraint[] constraints)
        {
            return new CompositeConstraint(constraints);
        }

        public static IPackageConstraint WhenPackage(IPackageConstraint condition, IPackageConstraint thenConstraint)
        {
            return new IfConstraint(condition, thenConstraint);
        }

        public static IPackageConstraint IsPackage(params string[] packageIds)
        {
            if (packageIds is null or {Length: 0})
                throw new ArgumentException("Value cannot be an empty collection.", nameof(packageIds));

            return new PackageIdConstraint(packageIds);
        }

        public static IPackageConstraint HasTag(string tag)
        {
            if (!tag.IsNotEmptyOrWhiteSpace())
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(tag));

            return new TagConstraint(tag);
        }

        public static IPackageConstraint HasDependency(string packageId, IVersionSpec versionConstraint)
        {
            if (!packageId.IsNotEmptyOrWhiteSpace())
                throw new ArgumentException("Value cannot be null or whitespace.", nameof(packageId));

            return new DependencyConstraint(packageId, versionConstraint);
        }

        public static IPackageConstraint HasClientApiDependency(System.Reflection.AssemblyName assemblyName)
        {
            return HasDependency(assemblyName.Name!, new SemanticVersion(assemblyName.Version!).AsRangeFromMinorToNextMajor());
        }

        public static IPackageConstraint HasHostApiDependency(System.Reflection.AssemblyName assemblyName)
        {
            return HasDependency(assemblyName.Name!, new SemanticVersion(assemblyName.Version!).AsRangeFromMajorToMinor());
        }

        public static IQueryable<IPackage> Constrain(this IQueryable<IPackage> packages, IPackageConstraint constraint)
        {
            return constraint.Apply(packages);
        }
    }

    internal class NullConstraint : IPackageConstraint
    {
        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            return packages;
        }

        public bool IsSatisfiedBy(IPackage package)
        {
            return true;
        }

        public string CacheKey => "*";
    }

    internal class CompositeConstraint : IPackageConstraint
    {
        private readonly IPackageConstraint[] _constraints;

        public CompositeConstraint(params IPackageConstraint[] constraints)
        {
            _constraints = constraints;
        }

        /// <summary>
        /// Passes each constraint's output query into the next, so only packages kept by every
        /// filter remain.
        /// </summary>
        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            return _constraints.Aggregate(packages, (current, constraint) => constraint.Apply(current));
        }

        public bool IsSatisfiedBy(IPackage package)
        {
            return _constraints.All(c => c.IsSatisfiedBy(package));
        }

        public string CacheKey => string.Join("\n& ", _constraints.Select(c => c.CacheKey));
    }

    /// <summary>
    /// Works as an implication: a package is held to thenConstraint only when it meets condition.
    /// This cannot be written as a query, so Apply leaves the input as it is.
    /// </summary>
    internal class IfConstraint : IPackageConstraint
    {
        private readonly IPackageConstraint _condition;
        private readonly IPackageConstraint _thenConstraint;

        public IfConstraint(IPackageConstraint condition, IPackageConstraint thenConstraint)
        {
            _condition = condition;
            _thenConstraint = thenConstraint;
        }

        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            return packages;
        }

        public bool IsSatisfiedBy(IPackage package)
        {
            // For example, with condition IsPackage("A") and then HasTag("x"), package B passes
            // whatever its tags, while A passes only if it is tagged x.
            return !_condition.IsSatisfiedBy(package) || _thenConstraint.IsSatisfiedBy(package);
        }

        public string CacheKey => "Conditional(" + _condition.CacheKey + " -> " + _thenConstraint.CacheKey + ")";
    }

    internal class PackageIdConstraint : IPackageConstraint
    {
        private readonly string[] _packageIds;

        public PackageIdConstraint(params string[] packageIds)
        {
            _packageIds = packageIds;
        }

        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            // The Ids are joined with spaces and padded on both sides so a query can test for
            // whole-word containment. For example, Ids A and B.C give " A B.C ", which contains "
            // B.C " but not " B ".
            var paddedPackageIds = " " + _packageIds.Join(" ") + " ";
            return packages.Where(p => paddedPackageIds.Contains(" " + p.Id + " "));
        }

        public bool IsSatisfiedBy(IPackage package)
        {
            // An exact, case-sensitive comparison with each listed Id.
            return _packageIds.Contains(package.Id);
        }

        public string CacheKey => "PackageId(" + _packageIds.Join(",") + ")";
    }

    internal class DependencyConstraint : IPackageConstraint
    {
        private readonly string _packageId;
        private readonly IVersionSpec _versionConstraint;

        public DependencyConstraint(string packageId, IVersionSpec versionConstraint)
        {
            _packageId = packageId;
            _versionConstraint = versionConstraint;
        }

        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            return packages;
        }

        /// <summary>
        /// Gathers the dependencies with exactly this Id across every dependency set. A package
        /// with none of them fails; otherwise the lower bound of each such dependency's range must
        /// fall inside the wanted spec.
        /// </summary>
        public bool IsSatisfiedBy(IPackage package)
        {
            var packageDependencies = package.DependencySets
                .SelectMany(d => d.Dependencies)
                .Where(p => p.Id == _packageId)
                .ToArray();

#pragma warning disable CS8604 // Possible null reference argument.
            return packageDependencies.Any() && packageDependencies.All(d => _versionConstraint.Satisfies(d.VersionSpec.MinVersion));
#pragma warning restore CS8604 // Possible null reference argument.
        }

        public string CacheKey => $"HasDependency({_packageId},{_versionConstraint})";
    }

    internal class TagConstraint : IPackageConstraint
    {
        private readonly string _tag;

        public TagConstraint(string tag)
        {
            _tag = tag;
        }

        public IQueryable<IPackage> Apply(IQueryable<IPackage> packages)
        {
            var paddedTag = " " + _tag + " ";
            // Tags are stored as one space-separated string. Padding both sides matches whole tags
            // only, so tag "plug" does not match "plugin core".
            return packages.Where(p => (" " + p.Tags + " ").Contains(paddedTag));
        }

        public bool IsSatisfiedBy(IPackage package)
        {
            // Missing tags count as an empty string, which has no matching entry. Splitting on
            // single spaces gives the same whole-tag rule as Apply.
            return (package.Tags ?? string.Empty).Split(' ').Contains(_tag);
        }

        public string CacheKey => "HasTag(" + _tag + ")";
    }
}
