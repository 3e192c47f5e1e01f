namespace ObmeDor.Core.DomainModel.Processing.FailureReasons
{
    /// <summary>
    /// A failure reason made from one kind of failure context.
    /// </summary>
    public interface IModellerTaskFailureReason<out TFailureContext> : IModellerTaskFailureReason
    {
    }
}
