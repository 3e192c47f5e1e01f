/*
 * Describes a data type definition that takes a length: IsVariableLength is always true, and
 * DefaultLength holds the value given at construction.
 */
using Pelvazo.Attributes;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class VariableLengthDataTypeDefinitionViewModel : IDataTypeDefinitionViewModel
    {
        public VariableLengthDataTypeDefinitionViewModel(DataType type, int defaultLength)
        {
            Type = type;
            DefaultLength = defaultLength;
        }

        public DataType Type { get; private set; }
        public bool IsVariableLength => true;
        public int DefaultLength { get; private set; }
    }
}
