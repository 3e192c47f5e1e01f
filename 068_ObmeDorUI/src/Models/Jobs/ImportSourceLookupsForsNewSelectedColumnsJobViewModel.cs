/*
 * Wraps the source lookup import for newly selected columns as a tree node with the
 * ImportSourceLookups code. It stores nothing itself, and its Id, the type name alone, is the same
 * for every instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ObmeDor.UI.Jobs;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.UI.Models.Jobs
{
    [ExcludeFromCodeCoverage]
    internal class ImportSourceLookupsForsNewSelectedColumnsJobViewModel : JobViewModel
    {
        public ImportSourceLookupsForsNewSelectedColumnsJobViewModel(IImportSourceLookupsForNewSelectedColumnsJob job, ITimeFormatter timeFormatter)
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
            get { return ChangeColumnSelectionJobCode.ImportSourceLookups; }
        }
    }
}
