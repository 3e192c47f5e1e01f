using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Steps.Rest
{
    /// <summary>
    /// The constructor the callers use: the output column's id and name.
    /// </summary>
    public partial class RestOutputColumnConfiguration
    {
        public RestOutputColumnConfiguration(ColumnId outputColumnId, IDatabaseObjectName name)
        {
            OutputColumnId = outputColumnId;
            Name = name;
        }
    }
}
