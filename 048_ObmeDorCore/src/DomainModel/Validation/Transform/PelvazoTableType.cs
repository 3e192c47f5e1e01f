/*
 * An internal table kind with two values; Warehouse is 0 and therefore the default.
 */
namespace ObmeDor.Core.DomainModel.Validation.Transform
{
    internal enum PelvazoTableType
    {
        Warehouse,
        Staging,
    }
}
