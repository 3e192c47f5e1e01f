/*
 * Holds an assembly-qualified type name and a list of key/value properties. The list starts empty
 * through its backing field, but the setter stores any value it is given, including null.
 */
namespace ObmeDor.SerializationModel;

public class STypeProperties
{
    private List<STypeProperty> _properties = new List<STypeProperty>();

    public string? AssemblyQualifiedName { get; set; }

    public List<STypeProperty> Properties
    {
        get => this._properties;
        set => this._properties = value;
    }
}

public class STypeProperty
{
    public string? Key { get; set; }
    
    public object? Value { get; set; }
}
