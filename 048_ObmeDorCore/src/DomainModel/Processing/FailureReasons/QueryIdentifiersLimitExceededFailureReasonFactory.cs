/*
 * Creates the failure reason from its context; the attribute registers one shared instance under
 * the generic factory interface, so callers reach it by context type.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<QueryIdentifiersLimitExceededFailureContext>)])]
public class QueryIdentifiersLimitExceededFailureReasonFactory : IModellerTaskFailureReasonFactory<QueryIdentifiersLimitExceededFailureContext>
{
    public IModellerTaskFailureReason Create(QueryIdentifiersLimitExceededFailureContext context)
    {
        return new QueryIdentifiersLimitExceededFailureReason(context);
    }
}
