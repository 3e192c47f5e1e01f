/*
 * Builds the client's progress tree for a validating add-dimensions job. The factory passes its
 * time formatter to a root node, whose ChildJobs yields one node per sub-job of the wrapped add
 * job, in run order. New node objects are created on every enumeration of ChildJobs.
 */
using System;
using System.Collections.Generic;
using ObmeDor.Core.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.FinancialDimensionsUI
{
    /// <summary>
    /// The progress tree the client shows for an add-dimensions run: one node per step of the add job
    /// (the pipeline updates with one node per updated pipeline once they are known).
    /// </summary>
    public class AddDimensionsJobViewModelFactory : IJobViewModelFactory<ValidatingAddDimensionsJob>
    {
        private readonly ITimeFormatter _timeFormatter;

        public AddDimensionsJobViewModelFactory(ITimeFormatter timeFormatter)
        {
            _timeFormatter = timeFormatter;
        }

        public IJobViewModelTreeNode CreateJobViewModel(ValidatingAddDimensionsJob job) => new AddDimensionsJobViewModel(job, _timeFormatter);

        private class AddDimensionsJobViewModel : JobViewModel
        {
            private readonly ValidatingAddDimensionsJob _job;
            /// <summary>
            /// Kept for the child nodes; the base constructor receives it too.
            /// </summary>
            private readonly ITimeFormatter _timeFormatter;

            public AddDimensionsJobViewModel(ValidatingAddDimensionsJob job, ITimeFormatter timeFormatter) : base(job, timeFormatter)
            {
                _job = job;
                _timeFormatter = timeFormatter;
            }

            /// <summary>
            /// The full runtime type name, e.g.
            /// ObmeDor.FinancialDimensionsUI.AddDimensionsJobViewModelFactory+AddDimensionsJobViewModel,
            /// so every root of this kind has the same Id.
            /// </summary>
            public override string Id => GetType().ToString();

            public override Enum Code => AddDimensionsJobCode.CreateDimensionPipelines;

            public override IEnumerable<IJobViewModelTreeNode> ChildJobs
            {
                get
                {
                    var add = _job.AddDimensionsJob;
                    yield return new StepJobViewModel(add.RefreshDataSourceSchemaJob, AddDimensionsJobCode.RefreshDataSourceSchema, _timeFormatter);
                    yield return new StepJobViewModel(add.ModelInitializationJob, AddDimensionsJobCode.InitializeModel, _timeFormatter);
                    yield return new StepJobViewModel(add.InitializeDimensionsJob, AddDimensionsJobCode.InitializeDimension, _timeFormatter);
                    // Added only when the add job has a supporting-pipelines job; otherwise the
                    // tree has one node fewer.
                    if (add.RefreshSupportingPipelinesJob != null)
                    {
                        yield return new StepJobViewModel(add.RefreshSupportingPipelinesJob, AddDimensionsJobCode.UpdateSupportingPipelines, _timeFormatter);
                    }
                    // Decided at each enumeration: while the inner update job is null, a single
                    // UpdatePipelines step stands in for it; once it is set, an
                    // UpdatePipelinesJobViewModel over it takes its place.
                    yield return add.UpdatePipelinesJob.UpdatePipelinesJob is { } updatePipelinesJob
                        ? new UpdatePipelinesJobViewModel(updatePipelinesJob, _timeFormatter)
                        : new StepJobViewModel(add.UpdatePipelinesJob, AddDimensionsJobCode.UpdatePipelines, _timeFormatter);
                }
            }
        }

        private class StepJobViewModel : JobViewModel
        {
            private readonly AddDimensionsJobCode _code;

            public StepJobViewModel(IJob job, AddDimensionsJobCode code, ITimeFormatter timeFormatter) : base(job, timeFormatter)
            {
                _code = code;
            }

            /// <summary>
            /// Appending the code name keeps sibling steps apart, e.g. the type name followed by
            /// InitializeModel, and a step rebuilt on a later enumeration gets the same Id again.
            /// </summary>
            public override string Id => GetType().ToString() + _code;

            public override Enum Code => _code;
        }
    }
}
