/*
 * Holds a common pipeline definition's columns as settable state; the definition interface itself
 * only exposes them read-only.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.DomainModel.CommonDataModel;

public interface ICommonPipelineDefinitionState
{
    IReadOnlyList<CommonPipelineColumn> Columns { get; set; }
}
