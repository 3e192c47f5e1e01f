/*
 * View models that describe one setting each to the client. Type is a fixed discriminator string
 * per subclass. The base holds the shared descriptive fields, and each subclass adds a typed
 * Value. The integer kinds also carry Minimum and Maximum.
 */
using Pelvazo.Attributes;

namespace GarmeFen.Portal.Controllers;

[UsedInTypeScript]
public abstract class SettingViewModel
{
    /// <summary>
    /// Each subclass returns a constant matching its value kind, such as "Integer" or
    /// "SecureString".
    /// </summary>
    public abstract string Type { get; }
    public string Key { get; set; }
    public string Caption { get; set; }
    public string Description { get; set; }
    public string Category { get; set; }
    public string HelpUrl { get; set; }
}

class StringSettingViewModel : SettingViewModel
{
    public override string Type => "String";
    public string Value { get; set; }
}

class SecureStringSettingViewModel : SettingViewModel
{
    public override string Type => "SecureString";
    public string Value { get; set; }
}

[UsedInTypeScript]
public class IntegerSettingViewModel : SettingViewModel
{
    public override string Type => "Integer";
    public int Value { get; set; }
    public int Minimum { get; set; }
    public int Maximum { get; set; }
}

[UsedInTypeScript]
public class UnsignedIntegerSettingViewModel : SettingViewModel
{
    public override string Type => "UnsignedInteger";
    public uint Value { get; set; }
    public uint Minimum { get; set; }
    public uint Maximum { get; set; }
}

class BooleanSettingViewModel : SettingViewModel
{
    public override string Type => "Boolean";
    public bool Value { get; set; }
}
