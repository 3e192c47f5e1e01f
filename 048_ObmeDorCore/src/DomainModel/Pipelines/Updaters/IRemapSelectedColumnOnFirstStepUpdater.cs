/*
 * Declares remapping the given columns on a pipeline's first step, with the columns passed as
 * IColumn objects rather than ids.
 */
using System.Collections.Generic;
using ObmeDor.Core.Relational;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface IRemapSelectedColumnOnFirstStepUpdater
{
    void RemapColumnsOnFirstStep(IPipeline pipeline, IEnumerable<IColumn> columns);
}
