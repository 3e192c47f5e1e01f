/*
 * Warehouse exception for a null written into a non-nullable key column; its failure context
 * carries the column name, which may be null, and the pipeline's display name.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing;

public partial class NullValueInWarehouseKeyColumnException : WarehouseException
{
    public string? ColumnName { get; }
    
    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        return new NullValueInNonNullColumnFailureContext(ColumnName, pipeline.Name.Display.DefaultCultureValue);
    }

    /// <summary>
    /// Replaces the raw database text with a fixed message only when a column name can be parsed
    /// from it; otherwise the original message passes through unchanged.
    /// </summary>
    private static string FriendlyErrorMessage(Exception exception)
    {
        return NullValueInNonNullColumnExceptionExtension.GetColumnName(exception.Message) != null ? "A null value was inserted into a warehouse key column" : exception.Message;
    }
}
