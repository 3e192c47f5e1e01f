using System;
using System.Collections.Generic;
using Moq;
using NodaTime;
using Pelvazo.Caching;
using Xunit;

namespace GarmeFen.Core.Tests
{
    public class DecayingCacheTests
    {
        [Fact]
        public void AValueIsKeptUntilItIsOlderThanTheDecayDurationThenMadeAgain()
        {
            var store = new Dictionary<string, object>();
            var cache = new Mock<ICacheManager>();
            cache.Setup(c => c[It.IsAny<string>()]).Returns((string key) => store.TryGetValue(key, out var value) ? value : null);
            cache.Setup(c => c.Insert(It.IsAny<string>(), It.IsAny<object>(), It.IsAny<PelvazoCacheDependency>(), It.IsAny<CacheExpireType>()))
                 .Callback((string key, object value, PelvazoCacheDependency _, CacheExpireType _) => store[key] = value);
            var now = Instant.FromUnixTimeSeconds(0);
            var clock = new Mock<IClock>();
            clock.Setup(c => c.GetCurrentInstant()).Returns(() => now);
            var decaying = new DecayingCache(cache.Object, null, clock.Object);
            int made = 0;
            Func<int> create = () => ++made;

            Assert.Equal(1, decaying.GetOrAdd("key", null, create, Duration.FromMinutes(5)));
            now += Duration.FromMinutes(4);
            Assert.Equal(1, decaying.GetOrAdd("key", null, create, Duration.FromMinutes(5)));
            now += Duration.FromMinutes(1);
            Assert.Equal(2, decaying.GetOrAdd("key", null, create, Duration.FromMinutes(5)));
        }
    }
}
