/*
 * Builds the root of the job tree for a change of column selection. It takes its state from a
 * JobStateProvider over the whole job. ChildJobs always lists the selection update first. Only
 * when the job carries a step for new selected columns does it add that step's sub-jobs, in a
 * fixed order. Messages turns the validation job's errors into error messages.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ObmeDor.Core.Jobs;
using ObmeDor.Core.Relational.Profiling;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class ChangeColumnSelectionJobViewModel : JobViewModelTreeNode, IJobViewModelTreeRootNode
    {
        private IChangeColumnSelectionJob _job;
        private ITimeFormatter _timeFormatter;
        /// <summary>
        /// Used only for the root's own validation messages; each validating child node is given a
        /// new ValidationMessageProvider instead.
        /// </summary>
        private IValidationMessageProvider _validationMessageProvider;

        public ChangeColumnSelectionJobViewModel(IChangeColumnSelectionJob job, ITimeFormatter timeFormatter, IValidationMessageProvider validationMessageProvider)
            : base(new JobStateProvider(job))
        {
            _job = job;
            _timeFormatter = timeFormatter;
            _validationMessageProvider = validationMessageProvider;
        }

        /// <inheritdoc />
        public override IEnumerable<IJobViewModelTreeNode> ChildJobs
        {
            get
            {
                // Yielded unconditionally, so the update node is always the first child.
                yield return new UpdateColumnSelectionViewModel(_job.UpdateColumnSelectionJob, _timeFormatter);

                // A null ProcessNewSelectedColumnsJob means there is no follow-up step, and the
                // tree then shows only the update node.
                if (_job.ProcessNewSelectedColumnsJob != null)
                {
                    yield return new ImportSourceLookupsForsNewSelectedColumnsJobViewModel(_job.ProcessNewSelectedColumnsJob.ImportSourceLookupsForNewSelectedColumnsJob, _timeFormatter);
                    // Three steps are optional and each is shown only when present: source
                    // relationships, data-source configuration and data-detected relationships.
                    // Four steps are always yielded once this branch is taken: the lookup import,
                    // truncated date columns, date relationships and analytics.
                    if (_job.ProcessNewSelectedColumnsJob.SourceRelationshipsJob != null)
                    {
                        yield return new ValidatingSourceRelationshipDetectionJobViewModel(_job.ProcessNewSelectedColumnsJob.SourceRelationshipsJob, _timeFormatter, new ValidationMessageProvider());
                    }

                    if (_job.ProcessNewSelectedColumnsJob.ConfigureForDataSourceJob != null)
                    {
                        yield return new DataSourceSpecificConfigurationForNewSelectedColumnsJobViewModel(_job.ProcessNewSelectedColumnsJob.ConfigureForDataSourceJob, _timeFormatter);
                    }

                    if (_job.ProcessNewSelectedColumnsJob.DataDetectedRelationshipsJob != null)
                    {
                        yield return new ValidatingDataDetectedRelationshipDetectionJobViewModel(_job.ProcessNewSelectedColumnsJob.DataDetectedRelationshipsJob, _timeFormatter, new ValidationMessageProvider());
                    }

                    yield return new AddTruncatedDateColumnsForNewSelectedColumnsJobViewModel(_job.ProcessNewSelectedColumnsJob.TruncatedDateColumnsForNewSelectedColumnsJob, _timeFormatter);
                    yield return new ValidatingDateRelationshipDetectionJobViewModel(_job.ProcessNewSelectedColumnsJob.DateRelationshipsJob, _timeFormatter, new ValidationMessageProvider());
                    yield return new PopulateAnalyticsForNewSelectedColumnsJobViewModel(_job.ProcessNewSelectedColumnsJob.PopulateAnalyticsJob, _timeFormatter);
                }
            }
        }

        /// <inheritdoc />
        public override IEnumerable<IJobMessageViewModelTreeNode> Messages
        {
            get
            {
                // Without a validation job there is nothing to report, so an empty sequence is
                // returned rather than null.
                if (_job.ValidationJob == null)
                {
                    return Enumerable.Empty<IJobMessageViewModelTreeNode>();
                }

                // Each error becomes an Error message whose Id ends in its zero-based position;
                // for example, the second error gets the full type name followed by
                // ValidationErrors1. The message text comes from the injected message provider.
                return _job.ValidationJob.Errors.Select((error, pos) => new JobMessageViewModel($"{GetType()}ValidationErrors{pos}", new JobMessage(JobMessageType.Error, _validationMessageProvider.GetMessage(error))));
            }
        }
    }
}
