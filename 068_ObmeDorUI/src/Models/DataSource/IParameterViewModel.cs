/*
 * Read-only parameter description: name, description, DataType, and whether it is a system
 * parameter.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.DataSource
{
    [UsedInTypeScript]
    public interface IParameterViewModel
    {
        string Description { get; }
        DataType DataType { get; }
        string Name { get; }
        bool IsSystemParameter { get; }
    }
}
