using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Parameters;

/// <summary>
/// A parameter the user defines on a model or data source: a name, a data type and a value that
/// queries, calculations and filters refer to by name. The id is fixed when it is created.
/// </summary>
public class UserParameter : IParameter
{
    public UserParameter(ParameterId id)
    {
        Id = id;
    }

    public ParameterId Id { get; }

    public ParameterName Name { get; set; }

    public DataType DataType { get; set; }

    public string Value { get; set; }

    public string Description { get; set; }
}
