using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

/// <summary>
/// One change a settings page sends: the setting's key and its new value, in the form of the setting's kind. A
/// null value (or empty text) clears the setting.
/// </summary>
[UsedInTypeScript]
public abstract class SettingsMutation
{
    public string Key { get; set; }

    public class String : SettingsMutation
    {
        public string Value { get; set; }
    }

    public class SecureString : SettingsMutation
    {
        public string Value { get; set; }
    }

    public class Integer : SettingsMutation
    {
        public int Value { get; set; }
    }

    public class UnsignedInteger : SettingsMutation
    {
        public uint? Value { get; set; }
    }

    public class Boolean : SettingsMutation
    {
        public bool? Value { get; set; }
    }

    /// <summary>The enum member's name.</summary>
    public class Enum : SettingsMutation
    {
        public string Value { get; set; }
    }
}
