/*
 * Replaces a SQL expression calculation's expression and dependency list in place and marks it
 * Untested. Autofac registers it as a single instance.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;

namespace ObmeDor.Core.DomainModel.Pipelines.Updaters
{
  [SingleInstance(As = new[] { typeof(ISetCalculatedColumnExpressionUpdater) })]
  public class SetCalculatedColumnExpressionUpdater : ISetCalculatedColumnExpressionUpdater
  {
    /// <summary>
    /// Sets the expression and dependency for a calculation.
    /// </summary>
    public void Update(SqlExpressionCalculationSettings calculation, string expression,
                       IEnumerable<IPipelineReferenceState> dependencies)
    {
      calculation.Expression = expression;
      // ToList enumerates the sequence now and stores a snapshot, so later changes to the caller's
      // sequence do not reach the calculation.
      calculation.Dependencies = dependencies.ToList();
      // Any earlier status, such as Valid, is dropped because the new expression has not been
      // tested.
      calculation.Status = CalculationStatus.Untested;
    }
  }
}
