/*
 * Codes for model initialization job steps: creating, saving and importing the model, refreshing
 * sources and pipeline configuration, importing analytics, and creating the warehouse, cube and
 * default roles.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Models.Jobs.ModelCreation
{
    [JavaScriptEnum("ObmeDor.UI.Models.Jobs.ModelCreation")]
    [LocalizableEnum(typeof(InitializeModelJobCodeText))]
    public enum InitializeModelJobCode
    {
        /// <summary>
        /// Implicit values run 0 to 14 in declared order.
        /// </summary>
        CreateModel,
        SaveModel,
        ImportModel,
        RefreshDataSource,
        ImportSourceLookups,
        RefreshPipelinesConfiguration,
        RefreshPipelineConfiguration,
        SaveChanges,
        ImportAnalytics,
        SaveModelAndDataSource,
        CubeAndWarehouseCreationValidation,
        CreateWarehouse,
        InitializeWarehouse,
        CreateCube,
        CreateDefaultRoles
    }

}
