/*
 * Settings for a created output column that is based on a date relationship, together with the
 * pipeline references these settings depend on.
 */
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.History
{
    public interface IHistorySnapshotDateColumnSettings : ICreatingOutputColumnSettings
    {
        public IRelationshipReference DateRelationship { get; }

        IEnumerable<IPipelineReference> Dependencies { get; }
    }
}
