/*
 * Yields localizable strings for one common pipeline definition state.
 */
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.UI.Resources;

public interface ICommonPipelineDefinitionLocalizationProvider
{
    IEnumerable<GarmeFen.Core.Localization.LocalizableString> LocalizableStrings(ICommonPipelineDefinitionState commonPipelineDefinition);
}
