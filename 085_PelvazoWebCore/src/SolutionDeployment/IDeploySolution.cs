/*
 * Declares an asynchronous solution deployment that reports a boolean result.
 */
using System.Threading.Tasks;

namespace Pelvazo.Web.Core.SolutionDeployment
{
    public interface IDeploySolution
    {
        Task<bool> Deploy();
    }
}
