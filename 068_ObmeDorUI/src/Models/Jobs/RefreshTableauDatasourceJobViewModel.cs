/*
 * Presents a single Tableau datasource refresh job: the caption and Id come from the datasource
 * name, and Messages reports the job's failure states. It yields, in this order, an error for a
 * datasource that could not be parsed, another for one that could not be located, and one
 * exception node per item in FailedException.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.DomainModel.Pipelines.Jobs;
using ObmeDor.Core.DomainModel.Processing;
using ObmeDor.Core.DomainModel.Validation;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Text;
using Pelvazo.Time.Formatting.TimeFormatter;
using StringFormatArguments = ObmeDor.Core.DomainModel.Validation.StringFormatArguments;
using JobMessage = ObmeDor.UICore.JobViewModels.JobMessage;
using JobMessageType = ObmeDor.Core.Jobs.JobMessageType;

namespace ObmeDor.UI.Models.Jobs
{
    public class RefreshTableauDatasourceJobViewModel : JobViewModel
    {
        private readonly IRefreshTableauDatasourceJob _refreshJob;

        public RefreshTableauDatasourceJobViewModel(IRefreshTableauDatasourceJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
            _refreshJob = job;
        }

        public override Enum Code => ProcessModelJobCode.RefreshTableauDatasource;
        public override IStringFormatArguments CaptionArguments => new StringFormatArguments(_refreshJob.DatasourceName);

        public override string Id => GetType()?.ToString() + _refreshJob.DatasourceName;

        /// <summary>
        /// Calls the iterator method on every access, so each read reflects the job's flags at that
        /// moment.
        /// </summary>
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages => JobMessageViewModelTreeNodes();

        /// <summary>
        /// Each message id extends Id with a suffix; for a datasource named Sales that failed to
        /// parse, the id is the full type name, then Sales, then _CouldNotParse.
        /// </summary>
        private IEnumerable<IJobMessageViewModelTreeNode> JobMessageViewModelTreeNodes()
        {
            if (_refreshJob.CouldNotParseDatasource)
            {
                yield return new JobMessageViewModel
                (
                    $"{Id}_CouldNotParse",
                    new JobMessage(JobMessageType.Error, ProcessingJobText.TableauPublishedDatasourceCouldNotBeParsed.FormatWith(_refreshJob.DatasourceName))
                );
            }

            if (_refreshJob.CouldNotLocateDatasource)
            {
                yield return new JobMessageViewModel
                (
                    $"{Id}_CouldNotLocateDatasource",
                    new JobMessage(JobMessageType.Error, ProcessingJobText.TableauPublishDatasourceCouldNotBeFound.FormatWith(_refreshJob.DatasourceName))
                );
            }

            // FailedException is enumerated, so it can hold zero or more exceptions, and each one
            // produces its own node.
            foreach (var exception in _refreshJob.FailedException)
            {
                yield return new JobExceptionViewModel(exception, $"{Id}_UnexpectedException");
            }
        }
    }
}
