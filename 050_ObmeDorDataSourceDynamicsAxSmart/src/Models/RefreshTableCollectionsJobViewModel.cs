/*
 * View model for the table-collection refresh step, reporting its job code and an id.
 */
using System;
using ObmeDor.Core.Jobs;
using ObmeDor.DataSource.DynamicsAx.Smart.VirtualCompanies;
using ObmeDor.UICore.JobViewModels;
using Pelvazo.Time.Formatting.TimeFormatter;

namespace ObmeDor.DataSource.DynamicsAx.Smart.Models
{
    public class RefreshTableCollectionsJobViewModel : JobViewModel
    {
        public RefreshTableCollectionsJobViewModel(RefreshTableCollectionsJob refreshTableCollectionsJob, ITimeFormatter timeFormatter)
            : base(refreshTableCollectionsJob, timeFormatter)
        {
        }

        public override Enum Code => RefreshVirtualCompaniesJobCode.RefreshTableCollections;
        /// <summary>
        /// GetType().ToString() gives the runtime type's full name, so a subclass would get a
        /// different id.
        /// </summary>
        public override string Id => GetType().ToString();
    }
}
