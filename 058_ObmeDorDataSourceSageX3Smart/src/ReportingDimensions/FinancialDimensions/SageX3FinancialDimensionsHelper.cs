/*
 * Holds one fixed GUID that is readable only inside this assembly and serves as a shared constant
 * marker value.
 */
namespace ObmeDor.DataSource.SageX3.Smart.ReportingDimensions.FinancialDimensions
{
    using System;

    public static class SageX3FinancialDimensionsHelper
    {
        internal static readonly Guid CalculationIdMarker = new Guid("abbe8089-4da4-49aa-a4a0-9c52a2c225e6");
    }
}
