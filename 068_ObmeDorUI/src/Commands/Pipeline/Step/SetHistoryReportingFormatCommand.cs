/*
 * Switches a history step between reporting formats by dispatching on ReportingFormat to one of
 * three configuration methods of the reporting-format setter. Each call receives both the pipeline
 * and the step, and runs inside the validation runner.
 */
using System;
using Pelvazo.Attributes;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Pipelines.Steps;
using ObmeDor.Core.DomainModel.Pipelines.Transforms.Helpers;
using ObmeDor.Core.DomainModel.Pipelines.Updaters;
using ObmeDor.UICommon.Validation;
using Pelvazo.Web.Core.Commands;

namespace ObmeDor.UI.Commands.Pipeline.Step
{
    [UsedInTypeScript]
    public class SetHistoryReportingFormatCommand : ICommand
    {
        private readonly IValidationRunner _validationRunner;
        private readonly IHistoryReportingFormatSetter _reportingFormatSetter;
        private readonly IPipeline _pipeline;

        public SetHistoryReportingFormatCommand(IValidationRunner validationRunner, 
            IHistoryReportingFormatSetter reportingFormatSetter, 
            IPipeline pipeline)
        {
            _validationRunner = validationRunner;
            _reportingFormatSetter = reportingFormatSetter;
            _pipeline = pipeline;
        }

        public Guid StepId { get; set; }
        public HistoryReportingFormat ReportingFormat { get; set; }

        public void Execute()
        {
            _validationRunner.RunAndValidate(InnerExecute);
        }

        private void InnerExecute()
        {
            switch (ReportingFormat)
            {
                // None is handled by ConfigureScd, not by skipping the call, so choosing no
                // reporting format still reconfigures the step.
                case HistoryReportingFormat.None:
                    _reportingFormatSetter.ConfigureScd(_pipeline, HistoryStep);
                    break;
                case HistoryReportingFormat.Snapshotting:
                    _reportingFormatSetter.ConfigureSnapshotting(_pipeline, HistoryStep);
                    break;
                case HistoryReportingFormat.Compensating:
                    _reportingFormatSetter.ConfigureCompensating(_pipeline, HistoryStep);
                    break;
                // Any value outside the three handled ones, such as an arbitrary integer cast to
                // HistoryReportingFormat, throws ArgumentOutOfRangeException.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Casts to the IHistoryStep interface, so a step of another kind throws
        /// InvalidCastException, unlike the as-cast used by the column tracking command.
        /// </summary>
        private IHistoryStep HistoryStep => (IHistoryStep)_pipeline[StepId];

        public void Revert()
        {
            throw new NotImplementedException();
        }
    }
}
