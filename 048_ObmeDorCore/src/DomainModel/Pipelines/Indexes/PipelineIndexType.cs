/*
 * Index kinds Default as 0, Unique as 1 and ColumnStore as 2, tied by attributes to localized text
 * and a TypeScript enum.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using Pelvazo.Attributes;
    using Pelvazo.Localization;

    [LocalizableEnum(typeof(PipelineIndexTypeText))]
    [TypeScriptEnum("ObmeDor.UI")]
    public enum PipelineIndexType
    {
        Default,
        Unique,
        ColumnStore
    }
}
