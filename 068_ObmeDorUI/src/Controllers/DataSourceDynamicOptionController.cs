/*
 * Serves dynamic option lists for data source settings and lets the client drop the cached entries
 * behind them. Reads run under the class's read lock, while cache invalidation overrides it with a
 * write lock.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Mvc;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using ObmeDor.Core.Source;
using ObmeDor.UI.DataSource;
using ObmeDor.UI.Models.DataSource;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Controllers;
using Pelvazo.Web.Core.Mvc;

namespace ObmeDor.UI.Controllers
{
    [TypeScriptService]
    [ResourceController]
    [Lock(LockType.Read)]
    public class DataSourceDynamicOptionController : Controller
    {
        private readonly DynamicOptionsResultViewModelFactory dynamicOptionsResultViewModelFactory;
        private readonly ICacheInvalidator cacheInvalidator;
        private readonly IDataSourceProvider dataSourceProvider;

        public DataSourceDynamicOptionController(DynamicOptionsResultViewModelFactory dynamicOptionsResultViewModelFactory, ICacheInvalidator cacheInvalidator, IDataSourceProvider dataSourceProvider)
        {
            this.dynamicOptionsResultViewModelFactory = dynamicOptionsResultViewModelFactory;
            this.cacheInvalidator = cacheInvalidator;
            this.dataSourceProvider = dataSourceProvider;
        }

        /// <summary>
        /// The setting key goes to the factory unchanged, and the result the factory builds is
        /// serialized with the TypeScript settings.
        /// </summary>
        public async Task<JsonNetResult<IDynamicOptionsResultViewModel>> GetDynamicOptions(string settingKey)
        {
            var edmFilterResult =
                await dynamicOptionsResultViewModelFactory.BuildForSetting(settingKey, CancellationToken.None);

            return JsonNetResult.CreateForTypeScript(edmFilterResult);
        }
        
        [Lock(LockType.Write)]
        public void InvalidateCacheKeys(IEnumerable<string> cacheKeys)
        {
            // Each key is invalidated as a global key tied to the current data source, with one
            // call per key in input order; an empty list does nothing.
            cacheKeys.ForEach(k => cacheInvalidator.InvalidateGlobalKey(dataSourceProvider.DataSource, k));
        }
    }
}
