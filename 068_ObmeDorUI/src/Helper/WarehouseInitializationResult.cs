/*
 * Derives the outcome of warehouse initialization from an initialize-warehouse job's sub-jobs,
 * recomputing it every time a property is read.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using ObmeDor.UI.Helper.Warehouse;

namespace ObmeDor.UI.Helper {
    public class WarehouseInitializationResult
        : IWarehouseInitializationResult
    {
        private IInitializeWarehouseJob _job;

        public WarehouseInitializationResult(IInitializeWarehouseJob job)
        {
            _job = job;
        }

        /// <summary>
        /// Checks run in order. An exception from creating the warehouse means not initialized,
        /// whatever the scripts did. Otherwise, any failed script statement means initialized with
        /// script failures. Otherwise the result is success.
        /// </summary>
        public WarehouseInitializationResultType ResultType
        {
            get
            {
                if (InitializeException != null)
                {
                    return WarehouseInitializationResultType
                                .WarehouseNotInitialized;
                }

                if (ProcessScriptExecutionErrorMessages.Any())
                {
                    return WarehouseInitializationResultType
                                .WarehouseInitializedButProcessScriptsFailed;
                }

                return WarehouseInitializationResultType
                            .WarehouseSuccessfullyInitialized;
            }
        }

        /// <summary>
        /// If there is no structure scripts job, this counts as no scripts run and yields an empty
        /// sequence. Otherwise the statement jobs of all process script jobs are flattened, and the
        /// message of each one whose warehouse exception is set is yielded.
        /// </summary>
        public IEnumerable<string> ProcessScriptExecutionErrorMessages
            => (_job.StructureScriptsJob?.ProcessScriptJobs ?? Enumerable.Empty<Core.DomainModel.Pipelines.Jobs.IProcessScriptJob<Core.DomainModel.Processing.Scripts.IStructureScript>>())
                              .SelectMany(j => j.ProcessScriptStatementJobs)
                              .Where(j => j.WarehouseException != null)
                              .Select(j => j.WarehouseException.Message);


        /// <summary>
        /// This is the only source for the not-initialized case in ResultType, so any non-null
        /// exception here wins over script errors.
        /// </summary>
        public Exception InitializeException =>
            _job.CreateWarehouseJob.WarehouseException;
    }
}
