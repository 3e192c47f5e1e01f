/*
 * Represents which modules a solution upgrade deploys as one of two cases: an explicit list of
 * module names, or every module. Both cases define value equality, so they can be compared or used
 * as keys. The Match extension lets callers branch on the case with one function per case instead
 * of testing types themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    /// <summary>
    /// Equality ignores order but not duplicates, because the sorted sequences are compared: [b, a]
    /// equals [a, b], while [a, a, b] does not equal [a, b].
    /// </summary>
    public sealed class SpecifiedModules : IModulesToDeploy, IEquatable<SpecifiedModules>
    {
        public IReadOnlyList<string> Modules { get; }

        public SpecifiedModules(IReadOnlyList<string> modules)
        {
            Modules = modules;
        }

        public bool Equals(SpecifiedModules other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Modules
                       .OrderBy(m => m)
                       .SequenceEqual(other.Modules.OrderBy(m => m));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is SpecifiedModules b && this.Equals(b);
        }

        /// <summary>
        /// Hashes the names in sorted order to match Equals, so lists holding the same names in a
        /// different order get the same hash; a null list hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return Modules == null
                       ? 0
                       : GetSequenceHashCode(Modules.OrderBy(m => m));
        }

        private static int GetSequenceHashCode<TItem>(IEnumerable<TItem> list)
        {
            if (list == null)
            {
                return 0;
            }

            // Starts from a fixed seed and, for each item, multiplies the running value by 397 and
            // adds the item's hash, with null items adding 0, so the result depends on item order.
            return list.Aggregate(757602046,
                                  (current, item) =>
                                      current * 397 + (Equals(item, default
                                                                         (TItem))
                                                           ? 0
                                                           : item.GetHashCode()));
        }
    }

    /// <summary>
    /// Carries no data, so every instance equals every other and all share hash 0.
    /// </summary>
    public sealed class AllModules : IModulesToDeploy, IEquatable<AllModules>
    {
        public bool Equals(AllModules other)
        {
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is AllModules b && this.Equals(b);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }

    public static class ModulesToDeployExtenions
    {
        /// <summary>
        /// Dispatches on the runtime type; null or any other IModulesToDeploy implementation falls
        /// to the default case and throws ArgumentOutOfRangeException.
        /// </summary>
        public static T Match<T>(this IModulesToDeploy modulesToDeploy, [InstantHandle] Func<SpecifiedModules, T> specifiedModules, [InstantHandle] Func<AllModules, T> allModules)
        {
            switch (modulesToDeploy)
            {
                case AllModules all:
                    return allModules(all);

                case SpecifiedModules specified:
                    return specifiedModules(specified);

                default:
                    throw new ArgumentOutOfRangeException(nameof(modulesToDeploy));
            }
        }
    }
}
