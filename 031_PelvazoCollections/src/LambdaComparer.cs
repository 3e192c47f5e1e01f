using System;

namespace Pelvazo.Collections
{
    /// <summary>
    /// A <see cref="GenericEqualityComparer{T}"/> whose hash function is optional: without one every item
    /// hashes alike, so hashing collections fall back to the equality function (the callers'
    /// Distinct/Contains/Except uses).
    /// </summary>
    public class LambdaComparer<T> : GenericEqualityComparer<T>
    {
        public LambdaComparer(Func<T, T, bool> equals, Func<T, int> hash = null)
            : base(equals, hash ?? (_ => 0))
        {
        }
    }
}
