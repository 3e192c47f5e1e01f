/*
 * Enters a solution folder's deployment and exposes the id of any running deployment as Maybe.
 */
using System.Threading.Tasks;
using GarmeFen.Core.Resources;
using Pelvazo.Collections;
using ObmeDor.UI.Resources;

namespace ObmeDor.UI.Controllers.SolutionUpgrade
{
    public interface ISolutionDeployment
    {
        /// <summary>
        /// The deploy and timedOut callbacks both yield the same T as the call itself, and a
        /// timeout is passed alongside.
        /// </summary>
        Task<T> EnterDeployment<T>(Folder solutionFolder,
            System.Func<Task<T>> deploy,
            System.Func<Task<T>> timedOut,
            System.TimeSpan timeout);
        Maybe<SolutionDeploymentId> RunningDeploymentId { get; }
    }
}
