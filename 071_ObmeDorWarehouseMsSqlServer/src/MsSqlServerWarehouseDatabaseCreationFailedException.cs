/*
 * A warehouse exception raised when a SQL Server warehouse database cannot be created. Its message
 * includes the inner error text, and it reports a database creation failure context.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;
using Pelvazo.Text;

namespace ObmeDor.Warehouse.MsSqlServer
{
    public class MsSqlServerWarehouseDatabaseCreationFailedException : WarehouseException
    {
        /// <summary>
        /// The inner exception's message is placed into the no-create-database-permission text and
        /// is also kept as the inner exception.
        /// </summary>
        public MsSqlServerWarehouseDatabaseCreationFailedException(Exception exception) :
            base(MsSqlServerWarehouseText.NoCreateDatabasePermission.FormatWith(exception.Message), exception)
        {
        }

        /// <summary>
        /// The pipeline and the origin of failure are ignored, and the same kind of context is
        /// returned every time.
        /// </summary>
        public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure) =>
            new WarehouseDatabaseCreationFailureContext();
    }
}
