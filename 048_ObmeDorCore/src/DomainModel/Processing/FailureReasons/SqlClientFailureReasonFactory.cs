/*
 * Registered as a single shared instance, it wraps each SqlClientFailureContext it receives in a
 * new SqlClientFailureReason.
 */
using Autofac.AttributeExtensions;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<SqlClientFailureContext>)])]
public class SqlClientFailureReasonFactory : IModellerTaskFailureReasonFactory<SqlClientFailureContext>
{
    public IModellerTaskFailureReason Create(SqlClientFailureContext context)
    {
        return new SqlClientFailureReason(context);
    }
}
