/*
 * Dispatches on calculation status and turns it into an optional error, where only an invalid
 * status yields a value.
 */
namespace ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation
{
    using System;
    using Pelvazo.Attributes;
    using Pelvazo.Collections;

    public static class CalculationStatusExtensions
    {
        public static Maybe<ICalculationError> AsErrorOrNone(this CalculationStatus status)
        {
            // The cast on the first null fixes T as ICalculationError for type inference; valid
            // and untested both give null, so MaybeEx.Maybe gets a non-null value only for an
            // invalid status.
            return MaybeEx.Maybe(status.Match(
                    valid: _ => (ICalculationError)null,
                    untested: _ => null,
                    invalid: invalid => invalid));
        }

        [PureAttribute]
        public static T Match<T>(
            this CalculationStatus status,
            [InstantHandleAttribute] Func<CalculationStatus.ValidStatus, T> valid,
            [InstantHandleAttribute] Func<CalculationStatus.UntestedStatus, T> untested,
            [InstantHandleAttribute] Func<CalculationError, T> invalid)
        {
            // A null status or any other status type throws ArgumentOutOfRangeException.
            switch (status)
            {
                case CalculationStatus.ValidStatus validStatus:
                    return valid(validStatus);
                case CalculationStatus.UntestedStatus untestedStatus:
                    return untested(untestedStatus);
                case CalculationError error:
                    return invalid(error);
                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }
    }
}
