/*
 * Codes for the refresh job view models: the plural value marks a whole refresh pass and the
 * singular one marks each pipeline's group.
 */
using Pelvazo.Attributes;
using Pelvazo.Localization;

namespace ObmeDor.UICore.JobViewModels;

[JavaScriptEnum("ObmeDor.UICore.JobViewModels")]
[LocalizableEnum(typeof(CoreJobCodeText))]
public enum CoreJobCode
{
    RefreshDependentPipelinesSchemas,
    RefreshDependentPipelineSchemas
}
