/*
 * A common pipeline definition resource exposing its state, a localizable name and a Guid id.
 */
using ObmeDor.Core.DomainModel.CommonDataModel;

namespace ObmeDor.UI.Resources;

public interface ICommonPipelineDefinitionResource
{
    ICommonPipelineDefinitionState Data { get; }

    GarmeFen.Core.Localization.LocalizableString Name { get; }

    Guid Id { get; }
}
