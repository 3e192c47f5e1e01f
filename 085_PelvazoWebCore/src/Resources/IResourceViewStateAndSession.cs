/*
 * Bundles a resource view state with the current user and that user's HTTP session.
 */
using System.Web;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Resources
{
    public interface IResourceViewStateAndSession
    {
        IResourceViewState ResourceViewState { get; }
        User User { get; }
        HttpSessionStateBase Session { get; }
    }
}
