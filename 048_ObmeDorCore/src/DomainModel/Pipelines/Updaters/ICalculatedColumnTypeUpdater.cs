/*
 * Declares an asynchronous, cancellable update of a calculated column's data type. The step is
 * given by Guid and the column by its hydrated calculation settings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters;

public interface ICalculatedColumnTypeUpdater
{
    Task UpdateCalculatedColumnDataType(
        IPipeline pipeline,
        Guid stepId,
        IHydratedCalculationSettings settings,
        CancellationToken cancellationToken);
}
