/*
 * Read-only summary of a model parameter: the name and value pass straight through, and the data
 * type is mapped to the view's data type on each read.
 */
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models
{
    [UsedInTypeScript]
    public class ParameterSummaryViewModel
    {
        private readonly IParameter parameter;

        public ParameterSummaryViewModel(IParameter parameter)
        {
            this.parameter = parameter;
        }

        public string Name => this.parameter.Name;

        public DataType DataType => this.parameter.DataType.ToViewDataType();

        public string Value => this.parameter.Value;
    }
}
