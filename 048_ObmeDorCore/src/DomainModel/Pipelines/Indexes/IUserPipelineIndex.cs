/*
 * User index that can be enabled or disabled. Its columns are set through SetColumns because the
 * inherited column list is read-only.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Indexes
{
    using System.Collections.Generic;

    public interface IUserPipelineIndex : IPipelineIndex
    {
        bool Enabled { get; set; }
        void SetColumns(IEnumerable<IPipelineIndexColumn> columns);
    }
}
