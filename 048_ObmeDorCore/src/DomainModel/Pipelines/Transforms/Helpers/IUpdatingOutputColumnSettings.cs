/*
 * Adds a settable database name update option and a display name to the common settings of an
 * output column.
 */
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers
{
    public interface IUpdatingOutputColumnSettings : ICommonColumnSettings
    {
        public DatabaseNameUpdateOptions DatabaseOptions { get; set; }
        public DisplayName DisplayName { get; set; }
    }
}
