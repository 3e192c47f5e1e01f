/*
 * Answers whether a cube supports query processing, and caches the answer. The cache key combines
 * server, database and cube name, and each entry lasts eight hours.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Caching;
using NodaTime;

namespace ObmeDor.UI.ExcelAddIn
{
    [SingleInstance(As = new[] {typeof(ISupportsQueryProcessingService)})]
    public class SupportsQueryProcessingService : ISupportsQueryProcessingService
    {
        private readonly IDecayingCache cache;

        public SupportsQueryProcessingService(IDecayingCache cache)
        {
            this.cache = cache;
        }

        public bool SupportsQueryProcessing(ICubeConnectionInfo cubeConnectionInfo)
        {
            // Two connection infos that share server, database and cube name get the same cached
            // answer for up to eight hours. Manual dependencies mean nothing else evicts the entry
            // early.
            return cache.GetOrAdd(
                $"SupportsQueryProcessingService;{cubeConnectionInfo.Server};{cubeConnectionInfo.DatabaseName};{cubeConnectionInfo.CubeName}",
                CacheDependencies.Manual,
                () => { return InnerSupportsQueryProcessing(cubeConnectionInfo); },
                Duration.FromHours(8));
        }

        private bool InnerSupportsQueryProcessing(ICubeConnectionInfo cubeConnectionInfo)
        {
            return false;
        }
    }
}
