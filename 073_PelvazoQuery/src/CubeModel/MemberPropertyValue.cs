/*
 * Holds a property name, a display caption and an optional value. Built either from a name alone,
 * which also serves as caption, from both strings, or from an IPelvazoMemberProperty.
 */
namespace Pelvazo.Query.CubeModel;

public struct MemberPropertyValue
{
    public string PropertyName;
    public string Caption;
    public string? Value;

    public MemberPropertyValue(string propertyName, string? value)
    {
        // With no caption given, Caption is set to the property name.
        PropertyName = Caption = propertyName;
        Value = value;
    }

    public MemberPropertyValue(string propertyName, string caption, string? value)
    {
        PropertyName = propertyName;
        Caption      = caption;
        Value        = value;
    }

    public MemberPropertyValue(IPelvazoMemberProperty memberProperty, string? value) : this(memberProperty.PropertyName,
        memberProperty.Caption, value)
    {
    }
}
