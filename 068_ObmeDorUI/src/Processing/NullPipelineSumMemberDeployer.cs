using System.Threading;
using ObmeDor.Core.DomainModel.Pipelines;

namespace ObmeDor.UI.Processing
{
    /// <summary>
    /// An <see cref="IPipelineSumMemberDeployer"/> that does nothing.
    /// </summary>
    public class NullPipelineSumMemberDeployer : IPipelineSumMemberDeployer
    {
        #region IPipelineSumMemberDeployer Members
        /// <summary>
        /// Ensures a member for the specified <paramref name="pipeline"/>\'s row count column exists,
        /// and queues processing of the result.
        /// </summary>
        /// <param name="pipeline">The pipeline.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        public void Deploy(IPipeline pipeline, CancellationToken cancellationToken)
        {
            // do nothing
        }
        #endregion
    }
}
