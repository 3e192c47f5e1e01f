/*
 * Calculation setting view model exposing its calculation type, a column id as a string, and a
 * step Guid.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.UI.Models.Pipeline.Calculations
{
    [UsedInTypeScript]
    public interface ICalculationSettingViewModel
    {
        CalculationType Type { get; }

        string ColumnId { get; }

        Guid StepId { get; }
    }
}
