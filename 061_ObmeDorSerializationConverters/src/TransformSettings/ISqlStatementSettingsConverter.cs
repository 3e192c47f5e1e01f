namespace ObmeDor.Serialization.Converters.TransformSettings;

using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;
using ObmeDor.SerializationModel;

/// <summary>
/// Converts a SQL step's SqlStatementSettings to and from SSqlStatementSettings; implemented by
/// <see cref="SqlStatementSettingsConverter"/>.
/// </summary>
public interface ISqlStatementSettingsConverter : ISerializationConverter<SqlStatementSettings, SSqlStatementSettings>
{
}
