/*
 * Describes a data type definition without a length setting; the type is fixed at construction and
 * IsVariableLength is always false.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class NonVariableLengthDataTypeDefinitionViewModel : IDataTypeDefinitionViewModel
    {
        public NonVariableLengthDataTypeDefinitionViewModel(DataType type)
        {
            Type = type;
        }

        public DataType Type { get; private set; }
        public bool IsVariableLength => false;
    }
}
