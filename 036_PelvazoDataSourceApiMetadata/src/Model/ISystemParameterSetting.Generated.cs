/*
 * Describes a system parameter by its name, data type, list flag, settings key and description.
 */
namespace Pelvazo.DataSource.Api.Metadata.Model
{
    public partial interface ISystemParameterSetting
    {
        string Name { get; }
        DataTypes.IDataType DataType { get; }
        bool IsList { get; }
        string SettingsKey { get; }
        string Description { get; }
    }
}
