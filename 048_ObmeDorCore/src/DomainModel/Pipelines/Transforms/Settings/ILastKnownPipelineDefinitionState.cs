/*
 * Last known definition of a common pipeline, kept as a read-only list of its columns.
 */
using ObmeDor.Core.DomainModel.CommonDataModel;
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings
{
    public interface ILastKnownPipelineDefinitionState
    {
        IReadOnlyList<CommonPipelineColumn> Columns { get; }
    }
}
