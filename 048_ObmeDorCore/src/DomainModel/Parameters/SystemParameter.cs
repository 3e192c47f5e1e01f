using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// A parameter the system supplies (from a data source setting or the model's time zone) rather
/// than the user: read-only, with the setting it comes from.
/// </summary>
public class SystemParameter : IParameter
{
    public SystemParameter(string key, DataType dataType, string value, bool isList, string description, string settingsKey)
    {
        Name = new ParameterName(key);
        DataType = dataType;
        Value = value;
        IsList = isList;
        Description = description;
        SettingKey = settingsKey;
    }

    public ParameterName Name { get; }
    public DataType DataType { get; }
    public string Value { get; }
    public bool IsList { get; }
    public string Description { get; }
    public string SettingKey { get; }
}
