/*
 * Extends the base data type view model with the length taken from a variable-length data type at
 * construction.
 */
using Pelvazo.Attributes;
using ObmeDor.SqlGraph.DataTypes;

namespace ObmeDor.UI.Models.Shared
{
    [UsedInTypeScript]
    public class VariableLengthDataTypeViewModel : DataTypeViewModel
    {
        public VariableLengthDataTypeViewModel(VariableLengthDataType dataType) : base(dataType)
        {
            Length = dataType.Length;
        }

        public int Length { get; private set; }
    }
}
