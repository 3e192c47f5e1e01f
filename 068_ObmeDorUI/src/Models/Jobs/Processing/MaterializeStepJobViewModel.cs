/*
 * Shows a step materialization job, which comes in history, REST and forecasting kinds, as a
 * job-tree node captioned with the step name. Each member that depends on the kind dispatches
 * through the job's Match, with one lambda per kind. Messages collects, in a fixed order, a
 * warehouse error, a kind-specific response error and a rows-copied performance message. Slots
 * that a kind does not fill are null before NotNull is applied.
 */
using GarmeFen.Core.Localization;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Forecasting;
using ObmeDor.Core.DomainModel.Pipelines.Steps.Rest.Client;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Processing.Jobs;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Warehouse;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Utilities;
using System;
using System.Collections.Generic;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs.Processing
{
    public class MaterializeStepJobViewModel : JobViewModel
    {
        private readonly IMaterializeStepJob _job;

        public MaterializeStepJobViewModel(IMaterializeStepJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _job = job;
        }

        public override string Id => this.GetType().ToString() + this._job.Pipeline.Id;


        public override Enum Code => this._job.Match(
            history => ProcessModelJobCode.MaterializeStepHistory,
            rest => ProcessModelJobCode.MaterializeStepRest,
            forecasting => ProcessModelJobCode.MaterializeStepForecasting
        );

        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_job.Step.Name);


        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => this.GetMessages().NotNull();

        private IEnumerable<IJobMessageViewModelTreeNode> GetMessages()
        {
            // The order is fixed: warehouse error, then step error, then performance. The suffixes
            // _Warehouse, _Error and _Performance keep the three apart under one job Id.
            return new[]
            {
                GetWarehouseError(),
                GetStepJobError(),
                GetPerformanceMessage(),
            };
        }

        private IJobMessageViewModelTreeNode GetWarehouseError()
        {
            return this._job.WarehouseException.Safe(exception => new JobExceptionViewModel(exception, this.Id + "_Warehouse"));
        }

        private IJobMessageViewModelTreeNode GetStepJobError()
        {
            // The cast gives the history lambda a type, since a bare null cannot be used to infer
            // Match's result type; history jobs yield no step error here.
            return this._job.Match(
                history => (IJobMessageViewModelTreeNode)null,
                rest => rest.RestResponseException.Safe(exception => new JobExceptionViewModel(exception, this.Id + "_Error")),
                forecasting => forecasting.ForecastingResponseException.Safe(exception => new JobExceptionViewModel(exception, this.Id + "_Error"))
            );
        }

        private IJobMessageViewModelTreeNode GetPerformanceMessage()
        {
            // The type argument is spelled out because the history lambda returns a bare null. The
            // rest and forecasting lambdas both report RowsCopied from their own materialize info,
            // formatted with FormatLocal.
            return this._job.Match<IJobMessageViewModelTreeNode>(
                history => null,
                rest => new JobMessageViewModel(
                    this.Id + "_Performance",
                    new JobMessage(JobMessageType.Information,
                        ProcessingJobText.RowsCopied.FormatLocal(rest.MaterializeInfo.RowsCopied)
                    )
                ),
                forecasting => new JobMessageViewModel(
                    this.Id + "_Performance",
                    new JobMessage(JobMessageType.Information,
                        ProcessingJobText.RowsCopied.FormatLocal(forecasting.MaterializeInfo.RowsCopied)
                    )
                )
            );
        }
    }
}
