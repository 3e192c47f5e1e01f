/*
 * Adds shared-cache storage to the client object registration script. Rendered content is stored
 * under a key built from the builder's id and cache key, using the builder's dependency and expiry
 * type. Builders without a cache dependency skip the cache for both content and hash.
 */
using GarmeFen.Core;
using Pelvazo.Caching;
using Serilog;

namespace Pelvazo.Web.Core.Scripts
{
  public class CachingClientObjectRegistrationScript : ClientObjectRegistrationScript
  {
    private ICacheProvider _cache;
    private ILogger _logger;

    public CachingClientObjectRegistrationScript(IClientObjectBuilder clientObjectBuilder, ICacheProvider cache, ILogger logger) : base(clientObjectBuilder)
    {
      _cache = cache;
      _logger = logger;
    }

    public override string Content
    {
      get
      {
        if (ClientObjectBuilder.CacheDependency == null)
        {
          return base.Content;
        }

        // For the enum builder under culture "de-DE" the key is
        // "ClientObjectRegistrationScript:EnumDefinitions:de-DE".
        var cacheKey = "ClientObjectRegistrationScript:" + ClientObjectBuilder.Id + ":" + ClientObjectBuilder.CacheKey;
        var result = _cache.Shared[cacheKey] as string;
        if (result == null)
        {
          // On a cache miss the content is rendered, then logged and inserted, so later reads with
          // the same key return the stored string.
          result = base.Content;
          _logger
            .ForContext("CacheKey", cacheKey)
            .ForContext("Id", ClientObjectBuilder.Id)
            .Debug("Caching client object registration script");
          _cache.Shared.Insert(cacheKey, result, ClientObjectBuilder.CacheDependency, ClientObjectBuilder.CacheExpireType);
        }
        return result;
      }
    }

    /// <summary>
    /// With a cache dependency, the hash is built from the id, the cache key and the product build
    /// version without rendering any content, so a new build gives a new hash.
    /// </summary>
    public override string Hash() => ClientObjectBuilder.CacheDependency == null
      ? base.Hash() : $"{ClientObjectBuilder.Id}:{ClientObjectBuilder.CacheKey}:{ProductInformation.Current.BuildVersionNumber}";
  }
}
