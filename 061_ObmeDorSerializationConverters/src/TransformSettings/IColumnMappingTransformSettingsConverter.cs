namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a mapping step's column mappings to and from SColumnMapping; implemented by
/// <see cref="ColumnMappingTransformSettingsConverter"/>.
/// </summary>
public interface IColumnMappingTransformSettingsConverter : ISerializationConverter<ColumnMappingTransformSettings, SColumnMapping>
{
}
