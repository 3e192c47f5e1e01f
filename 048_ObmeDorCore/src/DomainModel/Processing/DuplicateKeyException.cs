/*
 * Warehouse exception for a duplicate key that carries the duplicate value. It picks its failure
 * context by origin: Warehouse gives a warehouse-keys context, and every other origin a
 * source-keys context.
 */
using System;
using GarmeFen.Core.BackgroundTasks;
using ObmeDor.Core.DomainModel.Pipelines;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;
using ObmeDor.Core.Exceptions;
using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.DomainModel.Processing;

public partial class DuplicateKeyException : WarehouseException
{
    public string DuplicateValue { get; }

    public override ITaskFailureContext GetContext(IPipeline pipeline, OriginOfFailure originOfFailure)
    {
        return originOfFailure switch
        {
            OriginOfFailure.Warehouse => new DuplicateWarehouseKeysFailureContext(pipeline.Name.Display.DefaultCultureValue, DuplicateValue),
            _ => new DuplicateSourceKeysFailureContext(pipeline.Name.Display.DefaultCultureValue, DuplicateValue)
        };
    }

    /// <summary>
    /// Pulls the value from the message's trailing parenthesised text. A message ending "(42)."
    /// gives "The duplicate key value is (42).", and with no match the original message is returned
    /// unchanged.
    /// </summary>
    private static string FriendlyErrorMessage(Exception exception)
    {
        var duplicateValue = DuplicateKeyExceptionExtension.GetDuplicateValue(exception.Message);
        return duplicateValue == null
                   ? exception.Message
                   : $"The duplicate key value is ({duplicateValue}).";
    }
}
