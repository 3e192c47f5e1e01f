using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Pelvazo.Collections;
using System.Web;
using System.Web.Caching;

namespace Pelvazo.Caching
{
    /// <summary>
    /// A cache key collection
    /// </summary>
    public sealed class PelvazoCacheDependency
    {
        /// <summary>
        /// An empty cache dependency that is never cleared.
        /// </summary>
        public static readonly PelvazoCacheDependency Empty = new PelvazoCacheDependency(new string[] {});

        /// <summary>
        /// Keys are held in an array that is never changed after construction, so instances can be
        /// shared, including Empty.
        /// </summary>
        private readonly string[] _keys;

        /// <summary>
        /// Gets the collection of cache keys.
        /// </summary>
        public ICollection<string> Keys
        {
            get { return _keys; }
        }

        internal PelvazoCacheDependency(string[] keys)
        {
            _keys = keys;
        }

        /// <summary>
        /// Creates a new dependency which is dependent on this dependency and all of the other specified dependencies.
        /// </summary>
        /// <param name="otherDependencies">
        /// The other dependencies.
        /// </param>
        /// <returns>
        /// The combined cache dependency.
        /// </returns>
        public PelvazoCacheDependency Or(params PelvazoCacheDependency[] otherDependencies)
        {
            // With no other dependencies, the same instance is returned rather than a copy.
            if (otherDependencies.None())
            {
                return this;
            }

            // Null dependencies in the argument list are dropped, and duplicate keys are merged.
            // The key order follows first occurrence.
            var allDependencies = this.ToEnumerable()
                .Concat(otherDependencies)
                .NotNull();
            var allKeys = allDependencies.SelectMany(d => d._keys)
                .Distinct()
                .ToArray();

            return new PelvazoCacheDependency(allKeys);
        }

        /// <summary>
        /// Converts this dependency into an ASP.NET cache dependency for use with <see cref="Cache"/>.
        /// </summary>
        /// <returns>
        /// A null cache dependency if there are no keys, a <see cref="CacheDependency"/> otherwise.
        /// </returns>
        public CacheDependency ToCacheDependency()
        {
            // An empty key set maps to null, which the ASP.NET cache treats as no dependency, so
            // the item is never invalidated by key.
            if(_keys.None())
            {
                return null;
            }

            // Depends only on cache keys, with no files. Each key must already exist in the cache
            // when this is created; otherwise the dependency starts out changed.
            return new CacheDependency(
                filenames: new string[] {},
                cachekeys: _keys);
        }



        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            
            var other = (PelvazoCacheDependency) obj;
            // Equality ignores order but not duplicates: {a,b} equals {b,a}, but {a,a} does not
            // equal {a}.
            return _keys.OrderBy(k => k).SequenceEqual(other._keys.OrderBy(k => k));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = 17;
                // Keys are sorted before hashing so that equal instances hash the same, matching
                // Equals. Overflow wraps harmlessly inside unchecked.
                foreach (var key in _keys.OrderBy(k => k))
                {
                    hash = hash * 31 + (key != null ? key.GetHashCode() : 0);
                }
                return hash;
            }
        }
    }
}
