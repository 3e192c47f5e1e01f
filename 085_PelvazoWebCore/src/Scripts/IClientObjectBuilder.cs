using Pelvazo.Attributes;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core.Scripts
{
    /// <remarks>Doesn't support use in the Api because of <see cref="CacheDependency" />.</remarks>
    [RegisterAllImplementations]
    public interface IClientObjectBuilder
    {
        /// <summary>
        /// Id, cache dependency, expiry type and key together decide how the built object is
        /// cached.
        /// </summary>
        string Id { get; }
        PelvazoCacheDependency CacheDependency { get; }
        CacheExpireType CacheExpireType { get; }
        string CacheKey { get; }

        /// <remarks>When this value returns null the serializer will be used to serialize this object by default.</remarks>
        object Build();

        /// <summary>
        /// When true, this builder's object replaces an existing one with the same Id.
        /// </summary>
        bool OverridesExisting { get; }
    }
}
