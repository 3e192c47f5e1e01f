/*
 * Passes an ICalculationError to one of three handler delegates, chosen by its runtime type, and
 * returns whatever that handler produces.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    public static class CalculationErrorExtensions
    {
        public static T Match<T>(this ICalculationError error,
            [InstantHandle] Func<CalculationError.WarehouseError, T> warehouseError,
            [InstantHandle] Func<CalculationError.DependencyError, T> dependencyError,
            [InstantHandle] Func<CalculationError.UnexpectedError, T> unexpectedError)
        {
            switch (error)
            {
                case CalculationError.WarehouseError warehouseError_:
                    return warehouseError(warehouseError_);
                case CalculationError.DependencyError dependencyError_:
                    return dependencyError(dependencyError_);
                case CalculationError.UnexpectedError unexpectedError_:
                    return unexpectedError(unexpectedError_);
                default:
                    // Any error that is none of the three nested CalculationError types ends up
                    // here and throws, with its full type name as the reported actual value.
                    throw new ArgumentOutOfRangeException(nameof(error), error.GetType().FullName, "Unexpected type");
            }
        }
    }
}
