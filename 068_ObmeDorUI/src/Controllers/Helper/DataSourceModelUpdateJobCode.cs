/*
 * Localizable job codes for a data source model update: initializing, and saving the data source
 * and pipelines; text comes from DataSourceModelUpdateJobCodeText.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;
using ObmeDor.UI.Localization;

namespace ObmeDor.UI.Controllers.Helper {
    [LocalizableEnum(typeof(DataSourceModelUpdateJobCodeText))]
    [JavaScriptEnum("ObmeDor.UI.Controllers.Helper")]
    public enum DataSourceModelUpdateJobCode {
        Initializing,
        SaveDataSourceAndPipelines        
    }
}
