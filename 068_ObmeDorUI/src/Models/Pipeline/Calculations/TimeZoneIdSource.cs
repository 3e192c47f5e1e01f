/*
 * Pairs the source of a calculation's time zone with the value that source needs, such as a null
 * value for the input-column source.
 */
using Pelvazo.Attributes;
using GarmeFen.Core;
using ObmeDor.Core.DomainModel;
using ObmeDor.Core.DomainModel.Parameters;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Calculation;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.Relational;
using ObmeDor.UI.Models;
using ObmeDor.UI.Models.Shared;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public record TimeZoneIdSource(CalculationTimeZoneSource Type, string? Value);
}
