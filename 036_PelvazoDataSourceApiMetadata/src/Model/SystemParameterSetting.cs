/*
 * Positional record with value equality describing one system parameter, its data type, list flag
 * and settings key.
 */
using Pelvazo.DataSource.Api.Metadata.Model.DataTypes;

namespace Pelvazo.DataSource.Api.Metadata.Model;

public record SystemParameterSetting(string Name, IDataType DataType, bool IsList, string Description,
    string SettingsKey) : ISystemParameterSetting;
