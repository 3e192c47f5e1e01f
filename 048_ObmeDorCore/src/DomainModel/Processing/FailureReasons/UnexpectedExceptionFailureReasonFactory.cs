/*
 * Turns the empty unexpected exception context into its failure reason; the context carries no
 * data, so it is ignored and each call builds a new reason.
 */
using Autofac.AttributeExtensions;
using ObmeDor.Core.DomainModel.Processing.FailureReasons;

namespace ObmeDor.Core.DomainModel.Processing.FailureReasons;

[SingleInstance(As = [typeof(IModellerTaskFailureReasonFactory<UnexpectedExceptionFailureReasonContext>)])]
public class UnexpectedExceptionFailureReasonFactory : IModellerTaskFailureReasonFactory<UnexpectedExceptionFailureReasonContext>
{
    public IModellerTaskFailureReason Create(UnexpectedExceptionFailureReasonContext context)
    {
        return new UnexpectedExceptionFailureReason();
    }
}
