/*
 * Wraps the column-selection update step as a tree node with
 * ChangeColumnSelectionJobCode.UpdateColumnSelection. ChangeColumnSelectionJobViewModel lists it
 * as its first child, and its Id is the type name alone.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class UpdateColumnSelectionViewModel : JobViewModel
    {
        public UpdateColumnSelectionViewModel(IUpdateColumnSelectionJob job, ITimeFormatter timeFormatter)
            : base(job, timeFormatter)
        {
        }

        /// <inheritdoc />
        public override string Id
        {
            get { return GetType().ToString(); }
        }

        /// <inheritdoc />
        public override Enum Code
        {
            get { return ChangeColumnSelectionJobCode.UpdateColumnSelection; }
        }
    }
}
