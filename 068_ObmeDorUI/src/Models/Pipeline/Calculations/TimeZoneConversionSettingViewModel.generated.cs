/*
 * Flattens hydrated time zone conversion settings into a read-only view model for one calculation
 * of a step. The constructor copies the output column id, the input column id and the input column
 * name. It then maps the source and target time zone choices onto TimeZoneIdSource pairs. Nothing
 * is read from the settings after construction.
 */
using System;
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
    public class TimeZoneConversionSettingViewModel : ICalculationSettingViewModel
    {
        public TimeZoneConversionSettingViewModel(
            Guid stepId,
            IHydratedTimeZoneConversionSettings settings)
        {
            StepId = stepId;
            ColumnId = settings.OutputColumnId.Value;
            // Null-propagation gives null when either the input column or its ColumnId is missing,
            // which is why these properties are nullable.
            InputColumn = settings.InputColumn?.ColumnId?.Value;
            InputColumnName = settings.InputColumn?.Name;
            // When the time zone comes from the input column itself, no stored value is needed, so
            // that case carries a null Value.
            SourceTimeZoneId = settings.SourceTimeZoneId.Match<TimeZoneIdSource>(
                inputColumn => new(CalculationTimeZoneSource.InputColumn, null),
                parameter => new(CalculationTimeZoneSource.Parameter, parameter),
                timeZoneId => new(CalculationTimeZoneSource.TimeZoneId, timeZoneId));
            // The target can only be a parameter or a fixed time zone id, and there is no
            // input-column option.
            TargetTimeZoneId = settings.TargetTimeZoneId.Match<TimeZoneIdSource>(
                parameter => new(CalculationTimeZoneSource.Parameter, parameter),
                timeZoneId => new(CalculationTimeZoneSource.TimeZoneId, timeZoneId));
        }

        public CalculationType Type => CalculationType.TimeZoneConversion;

        public string ColumnId { get; }

        public Guid StepId { get; }

        public string? InputColumn { get; }

        public string? InputColumnName { get; }

        public TimeZoneIdSource SourceTimeZoneId { get; }

        public TimeZoneIdSource TargetTimeZoneId { get; }
    }
}
