/*
 * Copies auto-load settings between the domain and serialized forms. The two date column names and
 * the deletes flag pass through unchanged, and the active data range enum is carried across with
 * ConvertByName in each direction.
 */
namespace ObmeDor.Serialization.Converters.Core;

using Autofac.AttributeExtensions;
using ObmeDor.Core.IncrementalLoad.Auto;
using ObmeDor.SerializationModel;
using Pelvazo.Text;

/// <summary>
/// Field by field; the active data range by name.
/// </summary>
[SingleInstance(As = new[] { typeof(IAutoLoadSettingsConverter) })]
public class AutoLoadSettingsConverter : ReferenceTypeConverter<AutoLoadSettings, SAutoLoadSettings>, IAutoLoadSettingsConverter
{
    protected override SAutoLoadSettings ToSerializationModelWhenNotNull(AutoLoadSettings domainModel) =>
        new()
        {
            CreatedDateColumnName = domainModel.CreatedDateColumnName,
            ModifiedDateColumnName = domainModel.ModifiedDateColumnName,
            HasDeletes = domainModel.HasDeletes,
            ActiveDataRange = domainModel.ActiveDataRange.ConvertByName<SActiveDataRange>()
        };

    // Arguments are positional: created-date name, modified-date name, deletes flag, then range.
    // Any reordering of the constructor's parameters must be mirrored here.
    protected override AutoLoadSettings ToDomainModelWhenNotNull(SAutoLoadSettings serializationModel) =>
        new(serializationModel.CreatedDateColumnName,
            serializationModel.ModifiedDateColumnName,
            serializationModel.HasDeletes,
            serializationModel.ActiveDataRange.ConvertByName<ActiveDataRange>());
}
