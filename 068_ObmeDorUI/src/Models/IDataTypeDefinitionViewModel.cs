/*
 * Exposes a data type to TypeScript, together with a flag for variable length.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public interface IDataTypeDefinitionViewModel
    {
        DataType Type { get; }
        bool IsVariableLength { get; }
    }
}
