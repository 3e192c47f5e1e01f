/*
 * Converts filter settings by wrapping and unwrapping the single root clause group, which the
 * injected clause group converter translates in both directions; nothing else is stored.
 */
namespace ObmeDor.Serialization.Converters.TransformSettings;

using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Saves a step's filter as its root clause group (the clause tree is converted by <see cref="IClauseGroupConverter"/>).
/// </summary>
[SingleInstance(As = new[] { typeof(IFilterSettingsConverter) })]
public class FilterSettingsConverter : ReferenceTypeConverter<FilterSettings, SFilterSettings>, IFilterSettingsConverter
{
    private readonly IClauseGroupConverter clauseGroupConverter;

    public FilterSettingsConverter(IClauseGroupConverter clauseGroupConverter)
    {
        this.clauseGroupConverter = clauseGroupConverter;
    }

    protected override SFilterSettings ToSerializationModelWhenNotNull(FilterSettings domainModel) =>
        new() { RootClauseGroup = clauseGroupConverter.ToSerializationModel(domainModel.RootClauseGroup) };

    // Whatever the clause group converter returns for the saved root group, including null, goes
    // straight to the FilterSettings constructor.
    protected override FilterSettings ToDomainModelWhenNotNull(SFilterSettings serializationModel) =>
        new(clauseGroupConverter.ToDomainModel(serializationModel.RootClauseGroup));
}
