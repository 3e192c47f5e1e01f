/*
 * Describes a named parameter with a data type, its value always held as a string.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Parameters;

public interface IParameter
{
    ParameterName Name { get; }
    DataType DataType { get; }
    string Value { get; }
}
