/*
 * Groups three warehouse jobs into one aggregate job: drop the warehouse, initialize it again,
 * then clear the stored warehouse info.
 */
namespace ObmeDor.UI.Jobs
{
    #region Using Directives

    using System.Collections.Generic;

    using Pelvazo.Attributes;
    using ObmeDor.Core.DomainModel.Processing.Jobs;
    using ObmeDor.Core.Jobs;
    using ObmeDor.UI.Helper.Warehouse;

    #endregion

    [NoAutomaticRegistration]
    public class ApplyCollationJob : AggregateJob
    {
        public ApplyCollationJob(
            DropWarehouseJob dropWarehouseJob,
            IInitializeWarehouseJob initializeWarehouseJob,
            ClearWarehouseInfoJob clearWarehouseInfoJob)
        {
            DropWarehouseJob = dropWarehouseJob;
            InitializeWarehouseJob = initializeWarehouseJob;
            ClearWarehouseInfoJob = clearWarehouseInfoJob;
        }

        public DropWarehouseJob DropWarehouseJob { get; }

        public IInitializeWarehouseJob InitializeWarehouseJob { get; }

        /// <summary>
        /// Unlike the other two children this one is private, so callers reach it only through
        /// Children.
        /// </summary>
        private ClearWarehouseInfoJob ClearWarehouseInfoJob { get; }

        public override JobErrorBehavior ErrorBehavior => JobErrorBehavior.TerminateAndBubbleException;

        /// <summary>
        /// Each enumeration yields the same three constructor-supplied instances in drop,
        /// initialize, clear order, so initialization is listed after the drop it follows.
        /// </summary>
        protected override IEnumerable<IJob> Children
        {
            get
            {
                yield return DropWarehouseJob;
                yield return InitializeWarehouseJob;
                yield return ClearWarehouseInfoJob;
            }
        }
    }
}
