/*
 * Common base for job and job group view models: a leaf with no children unless overridden,
 * carrying an id, a code, caption arguments and elapsed time as text and as minutes.
 */
using System;
using System.Collections.Generic;
using Pelvazo.Collections;
using ObmeDor.Core.DomainModel.Validation;

namespace ObmeDor.UICore.JobViewModels
{
    public abstract class BaseJobViewModel : JobViewModelTreeNode, IIdentifiedJobViewModelTreeNode, IJobViewModelTreeNode
    {
        protected BaseJobViewModel(IJobStateProvider jobStateProvider)
            : base(jobStateProvider)
        {
        }

        public override IEnumerable<IJobViewModelTreeNode> ChildJobs => new IJobViewModelTreeNode[0];

        public abstract Enum Code { get; }

        public virtual IStringFormatArguments CaptionArguments => new StringFormatArguments();

        public abstract string ElapsedTime { get; }

        /// <summary>
        /// Minutes come from the subclass's span, e.g. 90 seconds gives 1.5.
        /// </summary>
        public double? ElapsedTimeMinutes => ElapsedTimeSpan.TotalMinutes;

        protected abstract TimeSpan ElapsedTimeSpan { get; }

        public abstract string Id { get; }
    }
}
