/*
 * Exposes a common pipeline definition resource to the UI, pairing the base resource view with the
 * definition state taken from the resource's Data at construction.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.CommonDataModel;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Models.CommonPipelineDefinition;

[UsedInTypeScript]
public class CommonPipelineDefinitionViewModel(CommonPipelineDefinitionResource resource) : ResourceViewModel<CommonPipelineDefinitionResource>(resource)
{
    private readonly ICommonPipelineDefinitionState _cpd = resource.Data;

    public Guid Id => Resource.Id;

    /// <summary>
    /// Tags become modules, sorted with the default string comparer into a new list on each read,
    /// so ["b","a"] comes out as ["a","b"].
    /// </summary>
    public IReadOnlyList<string> Modules => Resource.Properties.TagList.OrderBy(a => a).ToList();

    /// <summary>
    /// Each read wraps every column in a fresh view model that writes through to that column.
    /// </summary>
    public IReadOnlyList<CommonPipelineColumnViewModel> Columns =>
        _cpd.Columns.Select(c => new CommonPipelineColumnViewModel(c)).ToList();
}
