/*
 * Builds a snapshot of storage use across all models from the injected limit-info manager. Each
 * Get call reads the manager's properties again, so the result shows their values at that moment.
 */
using ObmeDor.UI.DataLimits;
using GarmeFen.Core.Licensing;
using IAllModelsLimitInfoManager = GarmeFen.Core.Licensing.IAllModelsLimitInfoManager;

namespace ObmeDor.UI.Controllers.Helper
{
    public class AllModelsStorageProvider : IAllModelsStorageProvider
    {
        private readonly IAllModelsLimitInfoManager allModelsLimitInfoManager;
        
        public AllModelsStorageProvider(IAllModelsLimitInfoManager allModelsLimitInfoManager)
        {
            this.allModelsLimitInfoManager = allModelsLimitInfoManager;
        }

        public AllModelsStorageViewModel Get()
        {
            // The arguments are positional, so their order must match the record's parameters:
            // consumed total, licensed limit, process count, process limit, day count, then day
            // limit.
            return new AllModelsStorageViewModel(allModelsLimitInfoManager.TotalConsumedKb, 
                allModelsLimitInfoManager.TotalLicensedKb,
                allModelsLimitInfoManager.BreachingProcessesCount,
                allModelsLimitInfoManager.BreachingProcessesLimit,
                allModelsLimitInfoManager.BreachingDaysCount,
                allModelsLimitInfoManager.BreachingDaysLimit);
        }
    }
}
