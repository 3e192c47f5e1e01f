namespace ObmeDor.UICommon.Commands;

/// <summary>
/// Applies one data-source setting by name from the value the client sends.
/// </summary>
public interface ISettingsPropertySetter
{
    Task UpdateProperty(string propertyName, string propertyValue);
}
