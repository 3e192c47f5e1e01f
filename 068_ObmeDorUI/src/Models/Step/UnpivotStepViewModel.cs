/*
 * Presents an unpivot step by wrapping each of its unpivot column settings in a view model, and
 * lets callers find one of them by input column id.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Settings;

namespace ObmeDor.UI.Models.Step
{
    [UsedInTypeScript]
    public class UnpivotStepViewModel : StepViewModel
    {
        private readonly UnpivotSettings _settings;

        public UnpivotStepViewModel(IUnpivotStep step) : base(step) => _settings = step.UnpivotSettings;

        /// <summary>
        /// Each enumeration builds new wrapper objects, so two reads give different instances over
        /// the same settings.
        /// </summary>
        public IEnumerable<UnpivotSettingsViewModel> Unpivots => _settings.UnpivotColumnSettings.Select(s => new UnpivotSettingsViewModel(s));

        /// <summary>
        /// Re-enumerates Unpivots and returns the first entry whose InputColumnId is equal to
        /// columnId by ordinal comparison, or null when none matches.
        /// </summary>
        public UnpivotSettingsViewModel this[string columnId] => Unpivots.FirstOrDefault(u => u.InputColumnId == columnId);

        public override StepType Kind => StepType.Unpivot;
    }
}
