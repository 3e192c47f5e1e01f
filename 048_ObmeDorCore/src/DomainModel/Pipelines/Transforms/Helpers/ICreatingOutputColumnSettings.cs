/*
 * Column settings that create an output column and let its name be set.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface ICreatingOutputColumnSettings : ICommonColumnSettings
    {
        IDatabaseObjectName Name { get; set; }
    }
}
