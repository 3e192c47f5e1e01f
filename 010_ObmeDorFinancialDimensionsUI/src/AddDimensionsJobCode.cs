using Pelvazo.Localization;
using Pelvazo.Attributes;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// AddDimensionsJobCode provides an enumeration used to identify the jobs that may arise during
    /// add dimensions updating processes
    /// </summary>
    [LocalizableEnum(typeof(AddDimensionsJobCodeText))]
    [JavaScriptEnum("ObmeDor.FinancialDimensionsUI")]
    public enum AddDimensionsJobCode
    {
        /// <summary>
        /// Refresh Data Source Schema where the source dimension data is stored.
        /// </summary>
        RefreshDataSourceSchema,

        /// <summary>
        /// Initialize model.
        /// </summary>
        InitializeModel,

        /// <summary>
        /// Create pipelines to support selected dimensions.
        /// </summary>
        CreatePipeline,

        /// <summary>
        /// Initializing dimension.
        /// </summary>
        InitializeDimension,

        /// <summary>
        /// Update related pipelines of all pipelines newly added.
        /// </summary>
        UpdateSupportingPipelines,

        /// <summary>
        /// Update related pipelines of the added pipeline.
        /// </summary>
        UpdateSupportingPipeline,

        /// <summary>
        /// Update all pipelines.
        /// </summary>
        UpdatePipelines,

        /// <summary>
        /// Update a single pipeline.
        /// </summary>
        UpdatePipeline,

        /// <summary>
        /// Create dimension pipelines for selected dimension.
        /// </summary>
        CreateDimensionPipelines
    }
}
