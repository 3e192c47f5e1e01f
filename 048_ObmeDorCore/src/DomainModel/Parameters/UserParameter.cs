using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Parameters
{
    /// <summary>
    /// A parameter the user (or a data source) defines on the model: its fixed id, and a name, data
    /// type, description and value that can be changed.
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

        public string Description { get; set; }

        public string Value { get; set; }
    }
}
